/*
 * One entry in the Facebook friend picker, showing a user's name and picture and sending to that
 * user through the friend selector popup on click. objectSetActive and objectSetInactive switch
 * the entry and report whether anything changed. Activating also starts a loop that polls for the
 * profile picture. The before/next properties chain entries together.
 */
using UnityEngine;
using System.Collections;


public class FriendUserObject : MiBehaviour
{
public enum State
{
	set,
	loading,
	empty
}

public UITexture m_uiTexture;
public UILabel m_uiLabelName;
MenuPopupFBFriendSelector m_menuPopupFBFriendSelector;
NoahUser		m_NoahUser;
FriendUserObject	m_friendUserObjectBefore;
FriendUserObject	m_friendUserObjectNext;
float			m_fRefreshRate = 1f;
State			m_eCurrState = State.empty;
	
public NoahUser noahUser{ get { return m_NoahUser; } }
public FriendUserObject friendUserObjectBefore{ get { return m_friendUserObjectBefore; } set { m_friendUserObjectBefore = value; } }
public FriendUserObject friendUserObjectNext{ get { return m_friendUserObjectNext; } set { m_friendUserObjectNext = value; } }

public void updateUser(NoahUser _noahUser)
{
	m_NoahUser = _noahUser;
	if(m_NoahUser.tProfilePicture != null)
	{
		m_uiTexture.mainTexture = m_NoahUser.tProfilePicture;
	}
	m_uiLabelName.text = m_NoahUser.m_strName;
}

public void onClickOk()
{
	if(m_menuPopupFBFriendSelector == null)
		m_menuPopupFBFriendSelector = MenuHandler.instance.m_menuPopupFBFriendSelector;
	m_menuPopupFBFriendSelector.sendToFriend(m_NoahUser);
}

void OnEnable()
{
	// Each enable resets the state to empty, allowing a fresh picture request.
	m_eCurrState = State.empty;
}

public bool objectSetActive()
{
	if(gameObject.activeInHierarchy)
		return false;
	else
	{
		gameObject.SetActive(true);
		StartCoroutine(refresh());
		return true;
	}
}

public bool objectSetInactive()
{
	if(!gameObject.activeInHierarchy)
		return false;
	else
	{
		gameObject.SetActive(false);
		return true;
	}
}

/// <summary>
/// Polls each second, asks for a Facebook picture once from the empty state, and stops as soon as a
/// picture is present; other users are only polled.
/// </summary>
System.Collections.IEnumerator refresh()
{
	while(true)
	{
		yield return new WaitForSeconds(m_fRefreshRate);
		if(m_NoahUser != null)
		{
			if(m_NoahUser.tProfilePicture)
			{
				m_uiTexture.mainTexture = m_NoahUser.tProfilePicture;
				m_eCurrState = State.set;
				break;
			}
			else if(m_eCurrState == State.empty)
			{
				switch(m_NoahUser.m_eUserType)
				{
				case NoahUser.eType.facebook:
				case NoahUser.eType.facebookPlayer:
					if(FB.IsLoggedIn)
					{
						m_eCurrState = State.loading;
						FBHandler.instance.action(FBHandler.FBAction.PICTURE, null, m_NoahUser.m_strUserID, 0, m_NoahUser);
					}
					break;
				}
			}
		}
		
	}
}
}
