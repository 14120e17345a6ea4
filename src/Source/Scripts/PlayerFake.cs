/*
 * Simulates a player flight launched from a barrel and reports the first other barrel it touches
 * to a CheckPerfectRun. shotFake records that context and calls shot, which sets direction and
 * distance and enters the shot state. Update then moves the object each frame: straight along the
 * shot, then either a hover in air followed by a falling drop or a freefly arc with gravity and
 * drag. The object destroys itself once it falls below y = -10. PlayerFakeTrigger feeds collisions
 * into hitBarrel.
 */
using UnityEngine;

public class PlayerFake : MiBehaviour
{
	public enum State
	{
		start = 0,
		barrel,
		shot,
		air,
		freefly,
		drop,
		init,
		die,
		kickstart,
		prepareKickstart,
		pause
	}

	/// <summary>
	/// Tolerance in degrees around upright (z rotation near 0 or 360) that decides between air and
	/// freefly when a shot ends.
	/// </summary>
	private const float 		c_fEpsilonRot = 1.0f;

	private Vector3				m_v3CurrentForceDir;
	private Vector3				m_v3ForceStartPos;
	private float				m_fForceDistance;
	private float				m_fForceDistanceLast;

	public	PlayerFakeTrigger	m_PlayerFakeTrigger;

	public float				m_fSpeed = 1.0f;
	private float				m_fDropSpeed;
	public float				m_fGravity = 20.0f;

	private float				m_fCurrentDrag;
	public float				m_fDrag = 15.0f;

	private float				m_fAirTimeCurrent;
	public float				m_fAirTimeMax = 1.0f;

	private float				m_fTimeScaleCurrent	= 1.0f;
	public float				m_fStartTimeScale = 1.0f;
	public float				m_fIncreaseTimeScalePerShot;
	public float				m_fMaxTimeScale;
	
	private bool				m_bCanContinue = true;

	public float				m_fGodModeTime = 15.0f; 

	public Vector3				m_v3LookDown;

	private bool				m_bKilled;

	private Barrel.Feature		m_eFeature;

	private PlayerFake.State	m_eLastState;
	private PlayerFake.State	m_eState;

	/// <summary>
	/// m_iAreaCurrent starts at int.MaxValue.
	/// </summary>
	private int					m_iAreaCurrent = int.MaxValue;

	private float				m_fStartX;

	private float				m_fFinalDis;

	private bool				m_bGodModeFeature;

	private Segment				m_segCurrent;

	private bool				m_bShowFlightPath;

	private bool				m_bFirstShot;

	public float				m_fOffscreenY = -10f;

	public AnimationCurve 		m_acKickStartZ;
	public AnimationCurve		m_acKickStartY;
	public AnimationCurve		m_acKickStartSpeedMulti;
	public float 				m_fKickstartDelay;
	private Vector3 			m_v3KickStartStart;
	private Vector3				m_v3KickStartTarget;
	private bool				m_bKickstartDeltaStart;
	private bool				m_bKickstartDeltaEnd;
	private GameObject			m_goParticleKickStart;
	
	private CoroWait			m_wcWait;

	private float				m_fShotTime;


	public float fTimeScaleCurrent
	{
		get
		{
			return m_fTimeScaleCurrent;
		}
	}

	public Segment segCurrent
	{
		get
		{
			return m_segCurrent;
		}
	}

	public float m_fRespawnFreeze = 0.5f;

	public float fFinalDis
	{
		get
		{
			return m_fFinalDis;
		}
	}
	protected override void Awake()
	{
		base.Awake();
	}
	
	private void Update()
	{
		calcMovement();
	}
	
	/// <summary>
	/// Builds this frame's movement from the current state and adds it to the position. Only shot,
	/// air, drop and freefly move the object.
	/// </summary>
	private void calcMovement()
	{
		Vector3 v3Forward = Vector3.zero;

		switch( m_eState )
		{
			case State.start:
			break;
			
			case State.barrel:
			break;
			
			case State.shot:
				if( m_fForceDistance > 0.0f )
				{
					// Clamps the last step to the distance left so the shot never overshoots: with
					// speed 1, a 0.02 s frame and 0.01 remaining, it moves 0.01 and ends the shot.
					float fDeltaToTravel	= m_fSpeed * Time.deltaTime;
					
					if( (m_fForceDistance - fDeltaToTravel) > 0.0f )
					{
						v3Forward += (m_v3CurrentForceDir * fDeltaToTravel);
						
						m_fForceDistance -= fDeltaToTravel;
					}
					else
					{
						v3Forward += (m_v3CurrentForceDir * m_fForceDistance);
						
						m_fForceDistance = 0.0f;
						
						Vector3 v3Rot = m_transThis.rotation.eulerAngles;
						
						// eulerAngles.z lies in [0, 360), so this tests for being within one
						// degree of upright.
						if( v3Rot.z < c_fEpsilonRot || v3Rot.z > 359.0f )
						{
							m_eState		= State.air;
							
							// Air time starts at one frame, counting the frame in which the shot
							// ended.
							m_fAirTimeCurrent	= Time.deltaTime;
						}
						else
						{
							m_eState = State.freefly;
						}
					}
				}
			break;
			
			case State.air:
				if( m_fAirTimeCurrent < m_fAirTimeMax )
				{
					m_fAirTimeCurrent	+= Time.deltaTime;
				}
				else
				{	
					m_eState		= State.drop;
					
					// Passes on the time past the hover limit so the fall starts without losing
					// it: current 1.01 against a max of 1.0 drops for 0.01 s.
					float fDeltaDropTime	= m_fAirTimeCurrent - m_fAirTimeMax;

					v3Forward	= v3Drop( fDeltaDropTime );
				}
			break;
		
			case State.drop:
				v3Forward	= v3Drop( Time.deltaTime );
			break;
			
			case State.freefly:
				v3Forward	= v3FreeFly( Time.deltaTime );
			break;
			
			default:
			break;
		}
			
		m_transThis.position += v3Forward;

		// The start state is exempt, so an unlaunched object is never destroyed.
		if( m_eState != State.start )
		{
			if( m_transThis.position.y < -10f )
			{
				Destroy( gameObject );
			}
		}
	}

	
	/// <summary>
	/// Combines a growing fall with forward motion slowed by accumulated drag and clamped at zero,
	/// then faces the object along the step. Fall speed and drag rise after the step is computed,
	/// so the first frame has no downward part.
	/// </summary>
	private Vector3 v3FreeFly( float _fDeltaTime )
	{
		Vector3 v3Forward = Vector3.down * m_fDropSpeed * _fDeltaTime;
		
		v3Forward += m_v3CurrentForceDir * Mathf.Max( m_fSpeed - ( m_fCurrentDrag * _fDeltaTime), 0.0f ) * _fDeltaTime;
		
		m_fDropSpeed		+= m_fGravity * _fDeltaTime;
		m_fCurrentDrag		+= m_fDrag * _fDeltaTime;
		
		setPlayerLookRot( v3Forward );

		return v3Forward;
	}

	/// <summary>
	/// Unlike freefly, gravity is added before moving, and the rotation is fixed to m_v3LookDown.
	/// </summary>
	private Vector3 v3Drop( float _fDeltaTime )
	{
		m_fDropSpeed				+= m_fGravity * _fDeltaTime;
		
		Vector3 v3Forward = Vector3.down * m_fDropSpeed * _fDeltaTime;
		
		m_transThis.rotation = Quaternion.Euler( m_v3LookDown );
		
		return v3Forward;
	}

	private CheckPerfectRun m_CheckPerfectRun;
	private Collider m_colBarrelShotFrom;
	private Vector3 m_v3PerefectPos;

	/// <summary>
	/// Ignores the barrel it was shot from and any hit after the first, because m_bFakePlayer is
	/// cleared on the first accepted hit. It logs the recorded perfect position and calls
	/// NoahPlayer.setTimeScale.
	/// </summary>
	public void hitBarrel( Collider _col )
	{
		if( m_colBarrelShotFrom == _col || m_CheckPerfectRun.m_bFakePlayer == false )
		{
			return;
		}

		Debug.Log( "hit: " + _col.name + "x: " + m_v3PerefectPos.x + "\ny: " + m_v3PerefectPos.y, m_CheckPerfectRun.trans );
		
		m_CheckPerfectRun.m_bFakePlayer = false;

		NoahPlayer.instance.setTimeScale();
	}

	
	public void shotFake( Barrel _bar, CheckPerfectRun _CheckPerfectRun, Vector3 _v3PerfectPos )
	{
		m_CheckPerfectRun	= _CheckPerfectRun;
		m_colBarrelShotFrom	= _bar.m_sphereCol;
		m_v3PerefectPos		= _v3PerfectPos;

		// The direction runs from this object's current position to the barrel target, and the
		// length is the barrel's player-to-target distance.
		shotFromBarrel( _bar.m_transPlayerPos.position, ( _bar.m_transTargetPos.position - trans.position ).normalized, Vector3.Distance( _bar.m_transPlayerPos.position, _bar.m_transTargetPos.position ), false );
	}

	public void shotFromBarrel( Vector3 _v3Pos, Vector3 _v3Dir, float _fDis, bool _bUpdatePlayerPos = true )
	{
		shot( _v3Pos, _v3Dir, _fDis, _bUpdatePlayerPos );
	}

	/// <summary>
	/// Resets fall speed and drag so each launch starts fresh, and records the start position that
	/// bounceWall later measures from.
	/// </summary>
	public void shot( Vector3 _v3Pos, Vector3 _v3Dir, float _fDis, bool _bUpdatePlayerPos = true )
	{
		setPlayerLookRot( _v3Dir );
		
		m_fDropSpeed		= 0.0f;
		m_fCurrentDrag		= 0.0f;

		m_v3ForceStartPos	= _v3Pos;
		m_v3CurrentForceDir	= _v3Dir;

		m_fForceDistance = _fDis;
		m_fForceDistanceLast = m_fForceDistance;

		m_fShotTime			= Time.time;

		m_eState			= State.shot;

	}

	/// <summary>
	/// Casts from one unit behind the object along its up axis to find the wall point. It turns the
	/// object about Z around that point by (180 − angle) × 2 + 180 degrees, then launches again
	/// from the hit point. The new shot covers the distance already travelled from the previous
	/// start.
	/// </summary>
	public void bounceWall( Vector3 _v3Dir, Collider _col, SfxInfo _sfxInfo )
	{
		RaycastHit hit;

		Ray ray		= new Ray( m_transThis.position - m_transThis.up, m_transThis.up );

		_v3Dir.z	= 0.0f;

		if( _col.Raycast( ray, out hit, 100.0f ) )
		{
			m_transThis.RotateAround( hit.point, Vector3.forward, ( 180.0f - MiMath.angleV2Deg180( MiMath.v2XY( m_transThis.up ), MiMath.v2XY( _v3Dir ) ) ) * 2.0f + 180.0f );
			shot( hit.point, m_transThis.up, Vector3.Distance( m_v3ForceStartPos, hit.point ), true );
		}
		else
		{
			Debug.LogError( "coudn't cast bounce wall" );
		}
	}

	private void setPlayerLookRot( Vector3 _v3Look )
	{
		// Rolls the object about Z by the negated signed angle from world up to the look
		// direction.
		m_transThis.rotation	= Quaternion.Euler( new Vector3( 0.0f, 0.0f, -MiMath.angleV2Deg180(Vector3.up, _v3Look)) );
	}

}
