/*
 * One row of the friend highscore list, showing a user's picture, name, score and rank and
 * animating itself with two CoroLerp tweens. scale grows or shrinks the row uniformly and, when
 * done, fires the matching MiCommand and then a one-shot callback. move shifts the row vertically
 * by a fixed distance. The lerp delegates are created in Start, so scale and move rely on Start
 * having run.
 */
using UnityEngine;
using System.Collections;

public class FriendScoreObject : MiBehaviour
{
public enum State
{
	set,
	loading,
	empty
}

public UITexture m_uiTextureProfilePic;
		Texture	m_texStandard;
public  UILabel m_uiLabelScore;
public UILabel m_uiLabelName;
public UILabel m_uiLabelPlace;
public float m_fRefreshRate = 1f;
		State	m_eCurrState = State.empty;
[HideInInspector]
public NoahUser		m_User;

public MiCommand m_cmdOnScaledDown;
public MiCommand m_cmdOnScaledUp;
CoroLerp			m_coroLerp = new CoroLerp();
public float m_fScaleTo = 1.5f;
public float m_fScaleSpeed = 1;
CoroLerp.delegateLerp m_delegateLerp;
CoroLerp.delegateEnd m_delegateLerpEnd;
bool m_bUp;
CoroLerp			m_coroMoveDown = new CoroLerp();
public float m_fMoveDistance = 250;
public float m_fMoveTime = 1;
CoroLerp.delegateLerp m_delegateMoveDownLerp;

void Start ()
{
	m_delegateLerp = new CoroLerp.delegateLerp(scaleObject);
	m_delegateMoveDownLerp = new CoroLerp.delegateLerp(moveObject);
}

protected override void Awake ()
{
	base.Awake();
	// Keeps the prefab's placeholder texture so non-Facebook users can be reset to it.
	m_texStandard = m_uiTextureProfilePic.mainTexture;
}

void OnEnable()
{
}

public void refreshPicture()
{
	m_eCurrState = State.empty;
}

/// <summary>
/// Polls every m_fRefreshRate seconds until the user has a picture. A Facebook picture request is
/// sent only from the empty state, which then becomes loading, so the request is not repeated each
/// tick.
/// </summary>
System.Collections.IEnumerator refresh()
{
	while(true)
	{
		yield return new WaitForSeconds(m_fRefreshRate);
		if(m_User != null)
		{
			if(m_User.tProfilePicture)
			{
				m_uiTextureProfilePic.mainTexture = m_User.tProfilePicture;
				m_eCurrState = State.set;
				break;
			}
			else if(m_eCurrState == State.empty)
			{
				switch(m_User.m_eUserType)
				{
				case NoahUser.eType.facebook:
				case NoahUser.eType.facebookPlayer:
					if(FB.IsLoggedIn)
					{
						m_eCurrState = State.loading;
						FBHandler.instance.action(FBHandler.FBAction.PICTURE, null, m_User.m_strUserID, 0, m_User);
					}
					break;
				default:
					m_uiTextureProfilePic.mainTexture = m_texStandard;
					break;
				}
			}
		}
		
	}
}

public void scale(CoroLerp.delegateEnd _delegateEnd, bool _bUp = true)
{
	m_coroLerp.stop(false);
	m_bUp = _bUp;
	m_delegateLerpEnd = _delegateEnd;
	// Reads only x, since scaleObject keeps all three axes equal.
	float fCurrScale = m_transThis.localScale.x;
	float fTargetScale;
	if(_bUp)
		fTargetScale = m_fScaleTo;
	else
		fTargetScale = 1;
	
	m_coroLerp.start(	this,
						AnimationCurve.EaseInOut(0,0,m_fScaleSpeed,1),
						fCurrScale,
						fTargetScale,
						m_delegateLerp,
						new CoroLerp.delegateEnd(scaleFinished));
}

void scaleFinished()
{
	if(m_bUp)
	{
		if(m_cmdOnScaledUp)
			m_cmdOnScaledUp.trigger();
	}
	else
	{
		if(m_cmdOnScaledDown)
			m_cmdOnScaledDown.trigger();
	}
	if(m_delegateLerpEnd != null)
	{
		// Cleared before the call so a callback that starts a new scale can set its own end
		// delegate.
		CoroLerp.delegateEnd delegateEnd = m_delegateLerpEnd;
		m_delegateLerpEnd = null;
		delegateEnd();
	}
}

void scaleObject(float _fValue)
{
	m_transThis.localScale = new Vector3(_fValue, _fValue, _fValue );
}

[ContextMenu("initMove")]
public void initMove()
{
	move(true);
}

public void move(bool _bDown = true)
{
	m_coroMoveDown.stop(false);
	// Starts from the current y so a move begun mid-tween continues from where the row is; at y 0
	// a down move ends at -250 with the default distance.
	float fPosFrom = m_transThis.localPosition.y;
	float fPosTo;
	if(_bDown)
		fPosTo = fPosFrom - m_fMoveDistance;
	else
		fPosTo = fPosFrom + m_fMoveDistance;

	m_coroMoveDown.start(	this,
							AnimationCurve.Linear(0,0,m_fMoveTime,1),
							fPosFrom,
							fPosTo,
							m_delegateMoveDownLerp);
}

void moveObject(float _fValue)
{
	Vector3 v3NewPos = m_transThis.localPosition;
	v3NewPos.y = _fValue;
	m_transThis.localPosition = v3NewPos;
}
}
