/*
 * Catches the player when it enters the trigger, aims, and shoots it out again, driving the camera
 * and optional commands along the way. On entry, triggerEnter registers the barrel with NoahPlayer
 * and plays the enter animation. On the first entry it may first rotate from its start rotation to
 * its placed rotation before calling the entered hook. It can start a self-destruct countdown and
 * moves the camera according to m_eMode. Firing is deferred while that rotation runs. A shot
 * launches the player from m_transPlayerPos toward m_transTargetPos, then leave() runs the leave
 * commands, clears the drawn path and plays the shot animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Barrel
	: MiCommand
{
	/// <summary>
	/// Multiplies deltaTime in rotateBarrel, so the blend factor goes from 0 to 1 in about 1/8
	/// second.
	/// </summary>
	const float				c_fRotStartSpeed		= 8f;
	/// <summary>
	/// Used by changeColliderRadius(true); the false case restores m_fColRadius, which Awake
	/// captures before any change.
	/// </summary>
	const float				c_fColRadiusPerfect		= 1.5f;

	public enum Feature
	{
		none				= 0,
		doubleJump			= 1,
		drop				= 2,
		dash				= 3
	};

	public enum SegmentPos
	{
		none				= 0,
		start				= 1,
		end					= 2
	};

	public	bool			m_bActive				= true;
	bool					m_bRotatingStart		= false;
	/// <summary>
	/// Set when a fire request arrives while rotateBarrel is running; rotateBarrel clears it and
	/// fires once when the rotation ends.
	/// </summary>
	bool					m_bFireAfterRotate		= false;

	bool					m_bFirstEnter			= true;
	bool					m_bFirstLeave			= true;
	
	bool					m_bEndBarrel			= false;
	
	public CameraGame.Mode	m_eMode					= CameraGame.Mode.moveToPos;
	
	public	MiCommand		m_cmdOnEnter			= null;
	public	MiCommand		m_cmdOnLeave			= null;
	public	MiCommand		m_cmdFirstEnter			= null;
	public	MiCommand		m_cmdFirstLeave			= null;
	
	public	SphereCollider	m_sphereCol				= null;
			float			m_fColRadius;
	
	public	BarrelVis		m_barrelVis				= null;
	public	BarrelFlightPath m_barrelFlightPath		= null;

	public  bool			m_bStartBarrel			= false;
	
	public	Transform		m_transPlayerPos		= null;
	public	Transform		m_transTargetPos		= null;

	public	Transform		m_transCamPos			= null;
	public	Transform		m_transStartRot			= null;
			/// <summary>
			/// The barrel's placed local rotation, captured in init before the barrel is turned to
			/// its start rotation; rotateBarrel slerps back to it.
			/// </summary>
			Quaternion		m_quatFinal;

	public	GameObject		m_gobjDoubleJump		= null;
	public	GameObject		m_gobjDash				= null;

			Vector3			m_v3CamTarget			= new Vector3();

	Segment					m_segParent				= null;
	Barrel					m_barNext				= null;
	public	Barrel.Feature	m_eFeature				= Barrel.Feature.none;
	Barrel.SegmentPos		m_eSegmentPos			= Barrel.SegmentPos.none;
	/// <summary>
	/// A value above zero shows the countdown text in init and starts destroyTimer on each entry;
	/// zero or less disables the timer.
	/// </summary>
	public	float			m_fDestoryTime			= -1f;
	
	public TextMesh			m_textMesh				= null;

	BarrelReset				m_barrelResetDeathZone	= null;

	
	public	bool bFirstEnter
	{
		get { return m_bFirstEnter; }
		set { m_bFirstEnter = value; }
	}
	public	bool			bFirstLeave
	{
		get { return m_bFirstLeave; }
		set { m_bFirstLeave = value; }
	}

	public	bool			bEndBarrel
	{
		get { return m_bEndBarrel; }
		set { m_bEndBarrel = value;}
	}
				

	public Vector3			v3CamTarget
	{
		get { return m_v3CamTarget; }
	}
	
	public Segment			segParent
	{
		get { return m_segParent; }
		set { m_segParent = value; }
	}
	
	public Barrel			barNext
	{
		get { return m_barNext; }
		set { m_barNext = value; }
	}
	
	public Barrel.SegmentPos eSegmentPos
	{
		get { return m_eSegmentPos; }
		set { m_eSegmentPos = value; }
	}

	public BarrelReset barrelResetDeathZone
	{
		get { return m_barrelResetDeathZone; }
		set { m_barrelResetDeathZone = value; }
	}
	
	protected override void Awake()
	{
		base.Awake();
		m_fColRadius = m_sphereCol.radius;
	}

	public override void Start()
	{
		base.Start();
		init();
	}
	
	public virtual void init()
	{
		m_v3CamTarget				= m_transCamPos.position;
		// Swaps rotations: the barrel takes m_transStartRot's world rotation, and m_transStartRot
		// keeps the barrel's placed world rotation so autoRot can compare against it later; start
		// barrels skip the swap and take the player and camera at once.
		Quaternion _quatStarRot		= m_transThis.rotation;
		m_quatFinal					= m_transThis.localRotation;
		
		if(m_bStartBarrel)
		{
			setStartBarrel();
		}
		else
		{
			m_transThis.rotation	= m_transStartRot.rotation;
			m_transStartRot.rotation	= _quatStarRot;
		}

		if(m_fDestoryTime > 0f)
		{
			// Shows the rounded time before any entry; destroyTimer later switches to rounding up.
			m_textMesh.text			= Mathf.RoundToInt(m_fDestoryTime).ToString();
			m_textMesh.gameObject.SetActive(true);
			m_textMesh.transform.rotation	= Quaternion.identity;
		}
		
		if(m_eFeature == Feature.doubleJump)
		{
			m_gobjDoubleJump.SetActive(true);
		}
		else if(m_eFeature == Feature.dash)
		{
			m_gobjDash.SetActive(true);
		}
	}
	
	public void setStartBarrel()
	{
		NoahPlayer.instance.setBarrel(this);
		// Uses the next barrel's segment when one is linked and this barrel's own segment
		// otherwise, the same choice triggerEnter makes.
		Segment seg				=  m_barNext != null ? m_barNext.segParent : m_segParent;
		CameraGame.instance.setNewPosInstant(m_v3CamTarget, seg);
	}
	
	public void showPath()
	{
		if(m_barrelFlightPath != null)
		{
			m_barrelFlightPath.greatePath(this);
		}
	}
	
	
	public void changeColliderRadius(bool _bPerfect)
	{
		if(m_sphereCol == null)
		{
			return;
		}
		
		if(_bPerfect)
		{
			m_sphereCol.radius			= c_fColRadiusPerfect;
		}
		else
		{
			m_sphereCol.radius			= m_fColRadius;
		}
	}
	
	
	public void triggerEnter(Collider _col)
	{
		// Reacts only while m_bActive is set and the collider belongs to the player layer.
		if(m_bActive && _col.gameObject.layer == MiLayerMask.iPlayer)
		{
			NoahPlayer.instance.setBarrel(this);
			m_barrelVis.playAni(BarrelVis.Anim.enter, true);
			
			// A first entry goes through autoRot, which can delay the entered hook until the
			// rotation finishes; later entries call the hook at once.
			if(m_bFirstEnter)
			{
				autoRot();
			}
			else
			{
				baseEntered();
			}
			
			autoDestroy();
			
			Segment seg				=  m_barNext != null ? m_barNext.segParent : m_segParent;
	
			switch(m_eMode)
			{
				case CameraGame.Mode.none:
					break;
				case CameraGame.Mode.moveToPos:
					CameraGame.instance.setNewPos(m_v3CamTarget, seg);
					break;
				case CameraGame.Mode.followPlayer:
					CameraGame.instance.setFollowPlayer(NoahPlayer.instance.trans, m_v3CamTarget.z, seg);
					break;
				case CameraGame.Mode.followTransform:
					CameraGame.instance.setFollowTarget(m_transCamPos, seg);
					break;
				case CameraGame.Mode.followPlayerIgnoreY:
					CameraGame.instance.setFollowPlayerIgnoreY(NoahPlayer.instance.trans, m_v3CamTarget.z, seg, m_v3CamTarget.y);
					break;
				case CameraGame.Mode.followPlayerIgnoreX:
					CameraGame.instance.setFollowPlayerIgnoreX(NoahPlayer.instance.trans, m_v3CamTarget.z, seg, m_v3CamTarget.x);
					break;
				default:
					break;
			}
			
			if(m_cmdOnEnter != null)
			{
				m_cmdOnEnter.trigger();
			}
			
			// m_cmdOnEnter runs on every entry, but the first-enter command runs once, because the
			// flag is cleared here; copyBarrelBehaviour reads the same flag.
			if(m_bFirstEnter)
			{
				m_bFirstEnter	= false;
				if(m_cmdFirstEnter != null)
				{
					m_cmdFirstEnter.trigger();
				}
			}
		}
	}
	
	void autoDestroy()
	{
		if(m_fDestoryTime > 0f)
		{
			StartCoroutine(destroyTimer());
		}
	}
	
	IEnumerator destroyTimer()
	{
		float _fTime		= m_fDestoryTime;
		
		while(_fTime > 0f)
		{
			_fTime			-= Time.deltaTime;
			// Example: with a time of 3, after 0.1 s the remainder is 2.9 and the text shows "3";
			// the loop ends once the remainder reaches zero or below.
			m_textMesh.text	= Mathf.CeilToInt(_fTime).ToString();
			yield return null;
		}
		
		// The player is damaged only if it still sits in this barrel, but the barrel object is
		// destroyed either way.
		if(NoahPlayer.instance.barrelCurrent == this)
		{
			NoahPlayer.instance.damage(DeathZone.Type.die);
		}
		Destroy(gameObject);
	}
	
	protected void baseEntered()
	{
		entered();
	}

	/// <summary>
	/// Empty hook for subclasses; it runs after the first-entry rotation, or immediately on later
	/// entries.
	/// </summary>
	protected virtual void entered()
	{
		
	}
	

	void autoRot()
	{
		// When the barrel already has its placed rotation, the rotation is skipped and the entered
		// hook runs at once.
		if(m_quatFinal != m_transThis.localRotation && m_transThis.rotation != m_transStartRot.rotation)
		{	
			StartCoroutine(rotateBarrel());
		}
		else
		{
			baseEntered();
		}
	}
	
	IEnumerator rotateBarrel()
	{
		m_bRotatingStart	= true;

		float fTime			= 0f;
		Quaternion quatStart  = m_transThis.localRotation;
		while(fTime < 1f)
		{
			fTime					+= Time.deltaTime * c_fRotStartSpeed;
			// Quaternion.Slerp clamps t to 1, so the last step, whose fTime may exceed 1, lands
			// exactly on m_quatFinal.
			m_transThis.localRotation	= Quaternion.Slerp(quatStart, m_quatFinal, fTime);
			yield return null;
		}
		
		m_bRotatingStart			= false;
		baseEntered();
		
		if(m_bFireAfterRotate)
		{
			m_bFireAfterRotate		= false;
			bFire(NoahPlayer.instance);
		}
	}
	
	public override void trigger(float _fOffset = 0)
	{
		NoahPlayer _player		= NoahPlayer.instance;
		// Ignores the trigger unless the player is currently in this barrel.
		if(_player.barrelCurrent == this)
		{
			
			bFire(_player);
		}
	}
	
	public virtual bool bFire(NoahPlayer _player)
	{
		if(!m_bRotatingStart)
		{
			return bFireInternal(_player);
		}
		
		// Returns false when the shot is deferred; rotateBarrel fires later through bFire.
		m_bFireAfterRotate			= true;
		return false;
	}

	public bool bFireAutoPlay(NoahPlayer _player)
	{
		if(!m_bRotatingStart)
		{
			return bFireOverridePos(_player);
		}
		
		m_bFireAfterRotate			= true;
		return false;
	}

	bool bFireOverridePos(NoahPlayer _player)
	{
		// The direction is measured from the barrel's origin to the target, while the distance
		// runs from the player position to the target; the last argument is false here and true in
		// bFireInternal.
		_player.shotFromBarrel(m_transPlayerPos.position, (m_transTargetPos.position - trans.position).normalized, Vector3.Distance(m_transPlayerPos.position, m_transTargetPos.position), false);
		leave();
		return true;
	}

	public virtual bool bFireInternal(NoahPlayer _player)
	{
		_player.shotFromBarrel(m_transPlayerPos.position, (m_transTargetPos.position - trans.position).normalized, Vector3.Distance(m_transPlayerPos.position, m_transTargetPos.position), true);
		leave();
		return true;
	}

	protected void leave()
	{
		if(m_cmdOnLeave != null)
		{
			m_cmdOnLeave.trigger();
		}
		
		if(m_bFirstLeave)
		{
			m_bFirstLeave	= false;
			if(m_cmdFirstLeave != null)
			{
				m_cmdFirstLeave.trigger();
			}
		}
		
		if(m_barrelFlightPath != null)
		{
			m_barrelFlightPath.clearPath();
		}
		
		m_barrelVis.playAni(BarrelVis.Anim.shot, true);
	}

	public void changeSkin(GameObject _goSkin)
	{
		m_barrelVis		= m_barrelVis.changeSkin(_goSkin, this);
	}

	/// <summary>
	/// The first-time commands are copied only while still unused here, so the replacement barrel
	/// does not run them again; the target's existing transforms are moved rather than replaced.
	/// </summary>
	public void copyBarrelBehaviour(ref Barrel _bar)
	{
		if(m_bFirstEnter)
		{
			_bar.m_cmdFirstEnter		= m_cmdFirstEnter;
		}
		
		if(m_bFirstLeave)
		{
			_bar.m_cmdFirstLeave		= m_cmdFirstLeave;
		}
		
		_bar.m_cmdOnEnter			= m_cmdOnEnter;
		_bar.m_cmdOnLeave			= m_cmdOnLeave;
		_bar.m_transCamPos.position	= m_transCamPos.position;
		_bar.m_transPlayerPos.localPosition	= m_transPlayerPos.localPosition;
		_bar.m_transTargetPos.localPosition	= m_transTargetPos.localPosition;
		_bar.m_v3CamTarget			= m_v3CamTarget;
		_bar.m_eMode				= m_eMode;
		_bar.m_segParent			= m_segParent;
	}
}
