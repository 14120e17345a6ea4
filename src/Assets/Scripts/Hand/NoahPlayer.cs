/*
 * Moves one player between barrels: it waits in a barrel, is shot along a direction for a set
 * distance, and then hovers, drops or flies free under gravity and drag, with the State value
 * choosing each frame's movement in calcMovement. Update turns a left click into handleInput. That
 * either fires the current barrel, first charges a kickstart, or punches while airborne. setBarrel
 * handles landing: it raises the time scale, makes the barrel the respawn point and moves the
 * segment chain forward. Damage ends in kill, which leads to game over or a continue, or in a
 * delayed reset to the respawn barrel. Awake stores a static instance so other code can reach the
 * player.
 */
using System.Collections;
using UnityEngine;

public class NoahPlayer : MiBehaviour
{



    /// <summary>
    /// The numeric value of each member is used as a bit index in c_flagIgnoreOffscreenDeath, so
    /// reordering members changes which states skip offscreen death.
    /// </summary>
    public enum State
    {
		start,
		barrel,
		shot,
		air,
		freefly,
		drop,
		init,
        die,
        kickstart,
        prepareKickstart,
        pause,
    }

    public bool m_bAutoPlay = false;
    public bool m_bNoGUI = false;
    public bool m_bKickStart = false;
    public bool m_bPerfectColBarScale = true;
    /// <summary>
    /// Fraction added to the special bar through increaseBarDelayed when a shot lands inside the
    /// perfect window.
    /// </summary>
    public float m_fSpecialBarFill = 0.1f;
    /// <summary>
    /// Health that revive gives the player when a continue is used.
    /// </summary>
    public int m_iContinueHealth = 2;  
    /// <summary>
    /// Units per second along the shot direction in the shot state; it is also the base forward
    /// speed in free flight and the base for kickstart speed.
    /// </summary>
    public float m_fSpeed = 1.0f;
    /// <summary>
    /// Gravity is added to m_fDropSpeed each second, and drag to m_fCurrentDrag, while flying free
    /// or dropping.
    /// </summary>
    public float m_fGravity = 20.0f;
    public float m_fDrag = 15.0f;
    /// <summary>
    /// Seconds the player hovers in the air state before switching to drop.
    /// </summary>
    public float m_fAirTimeMax = 1.0f;
    public float m_fStartTimeScale = 1.0f;
    /// <summary>
    /// Grows by m_fIncreaseTimeScalePerShot on every setBarrel and is capped at m_fMaxTimeScale;
    /// for example, 1.0 plus 0.1 per landing reaches the 1.4 cap after four landings.
    /// </summary>
    private float m_fTimeScaleCurrent = 1.0f;
    /// <summary>
    /// Cleared by revive, so a second death goes to gameOver instead of offering another continue.
    /// </summary>
    private bool m_bCanContinue = true;
    public float m_fGodModeTime = 15.0f;

    public float m_fOffscreenY = -10.0f;
    /// <summary>
    /// calcMovement calls damageOffscreen once the player's y falls below this value.
    /// </summary>
    private const float c_fDieY = -14.0f;
    /// <summary>
    /// True from the start and after each reset until the next barrel fire, so falling below
    /// c_fDieY in that time does no damage.
    /// </summary>
    private bool m_bDidRespawn = true;

    private static NoahPlayer m_instance = null;
	public static NoahPlayer instance{get{return m_instance;}}

    public PlayerVis m_playerVis = null;
	public PlayerCombat m_playerCombat = null;
	public PlayerParticle m_playerParticle = null;
	public PlayerHealth m_playerHealth = null;
    public CollectableDetection m_collectableDetection = null;

    public ParticleSystem m_psPerfectVis = null;
	
	public Transform m_transPlayerCutsceneModel = null;

    public Transform m_transCamPos = null;
    private Vector3 m_v3CamOffset;
	public Vector3 v3CamOffset{get{return m_v3CamOffset;}}

	public Collider[] m_arCollider = null;
	
	public CapsuleCollider m_capsuleCollider = null;
	public float m_fCapsuleColliderScale = 20f;
    /// <summary>
    /// Stays -1 until Awake reads the capsule radius; setBarrel restores this value on each
    /// landing.
    /// </summary>
    private float m_fCapsuleColliderScaleStart = -1;
	
	/// <summary>
	/// First barrel ever passed to setBarrel; later calls leave it unchanged.
	/// </summary>
	private Barrel m_barrelStart = null;
	private Barrel m_barrelCurrent = null;
	public Barrel barrelCurrent{get{return m_barrelCurrent;}}
	/// <summary>
	/// Barrel the player returns to after damage: the last barrel landed in, or the one passed to
	/// damage.
	/// </summary>
	private Barrel m_barrelRespawn = null;
	
	private Vector3 m_v3CurrentForceDir = Vector3.up;
	/// <summary>
	/// Origin of the current shot; bounceWall measures the new shot distance from here.
	/// </summary>
	private Vector3 m_v3ForceStartPos = Vector3.zero;
    
    /// <summary>
    /// Distance still to travel in the shot state; setBarrel sets it to 0.
    /// </summary>
    private float m_fForceDistance = 100f;
    private float m_fForceDistanceLast;
	
	public EnemyDetection m_enemyDetection = null;
    public UseDetection m_useDetection = null;
	
	private float m_fDropSpeed = 0f;
	private float m_fCurrentDrag = 0f;
	private float m_fAirTimeCurrent = 0f;
	
	public float m_fIncreaseTimeScalePerShot = 0f;
	public float m_fMaxTimeScale = 1.4f;

	/// <summary>
	/// Euler rotation applied every drop frame so the player faces downward.
	/// </summary>
	public Vector3 m_v3LookDown = new Vector3(0f, 0f, 90f);
	
	/// <summary>
	/// Blocks input and further damage from a death until startAfterReset or a new run clears it.
	/// </summary>
	private bool m_bKilled = false;
	
	/// <summary>
	/// Copied from the last barrel landed in; chooses what a click does while no barrel is current.
	/// </summary>
	private Barrel.Feature m_eFeature = Barrel.Feature.none;
	
	public float fTimeScaleCurrent{get{return m_fTimeScaleCurrent;}}
	
	private State m_eLastState;
	private State m_eState = State.init;
	
	/// <summary>
	/// Set in startLevel; m_fFinalDis is the furthest x reached minus this value.
	/// </summary>
	private float m_fStartX = 0f;
    private float m_fFinalDis = 0f;
    public float fFinalDis { get { return m_fFinalDis; } }
	
	private bool m_bGodModeFeature = false;
	
	/// <summary>
	/// Landing in a barrel: resets flight values, pins the player to the barrel, reports on and
	/// advances the segment chain, and plays the land sound.
	/// </summary>
	public void setBarrel(Barrel _Barrel)
	{
        m_capsuleCollider.radius = m_fCapsuleColliderScaleStart;
		// Example: a current scale of 1.3 with a step of 0.2 gives 1.5, which Min cuts to a cap of
		// 1.4.
		m_fTimeScaleCurrent += m_fIncreaseTimeScalePerShot;
		m_fTimeScaleCurrent = Mathf.Min(m_fTimeScaleCurrent, m_fMaxTimeScale);
		
		setTimeScale();
		
		m_barrelCurrent = _Barrel;
		// Landing makes this barrel the respawn point for later damage.
		m_barrelRespawn = m_barrelCurrent;
		m_fForceDistance = 0f;
		m_eState = State.barrel;

		// Cleared here as well as in shot, so no fall speed or drag from the last flight carries
		// over.
		m_fDropSpeed = 0f;
		m_fCurrentDrag = 0f;

		if(m_barrelStart == null)
		{
			m_barrelStart = _Barrel;
		}
		
		m_eFeature = _Barrel.m_eFeature;
        // God mode that lasts until the next barrel ends when the player lands.
        m_playerHealth.bGodModeTillNextBarrel = false;
        if (_Barrel.segParent != null)
        {
            m_segCurrent = _Barrel.segParent;

            // Adds only one entry, which covers an area index exactly one past the list end; for
            // example, a count of 2 and iArea 2 gives 2 > 1, so the count becomes 3.
            if(_Barrel.segParent.iArea > GameState.Instance.m_listIAreas.Count-1)
            {
                GameState.Instance.m_listIAreas.Add(0);
            }

            //--Parse
            if (_Barrel.eSegmentPos == Barrel.SegmentPos.start && m_segCurrent.segLast != null)
            {
                Segment lastSegment = m_segCurrent.segLast;

                if (ParseCommunicator.instance)
                    ParseCommunicator.instance.segmentEvent(
                        lastSegment.name,
                        lastSegment.iDiedInSegment > 0 ? true : false,
                        lastSegment.iDiedInSegment);

                Communicator.Instance.segmentDataSet(lastSegment.name,lastSegment.iCollectedCollectables(), lastSegment.iDiedInSegment);
            }
            
            if (m_iAreaCurrent != _Barrel.segParent.iArea)
            {
                m_iAreaCurrent = _Barrel.segParent.iArea;
                
            }

            if (SpecialBar.instance)
            {
                SpecialBar.instance.pauseDecrease(false);
            }

            //instantiate next area
            if (GraphicSegmentsGenerator.instance != null)
            {
                GraphicSegmentsGenerator.instance.updateSegments(_Barrel.trans.position.x);
            }
            
            // Keeps the next two segments active ahead of the player; the bActivated checks stop a
            // segment from being activated twice.
            if(_Barrel.segParent.segNext != null && !_Barrel.segParent.segNext.bActivated)
            {
                _Barrel.segParent.segNext.activate();
                if(_Barrel.segParent.segNext.segNext != null && !_Barrel.segParent.segNext.segNext.bActivated)
                {
                    _Barrel.segParent.segNext.segNext.activate();
                }
            }

            // The previous segment keeps its object but its barrels are deactivated, while the
            // segment two back is destroyed.
            if (_Barrel.segParent.segLast != null)
            {
                _Barrel.segParent.segLast.deactivateBarrels();
                // destroy the segment two before the current one
                if (_Barrel.segParent.segLast.segLast != null)
                {
                    Destroy(_Barrel.segParent.segLast.segLast.gameObject);
                }
            }
        }
        
        // Before the first shot, and only when kickstart is active, an idle particle marks the
        // barrel; v3kickstartMovement destroys it near the end of the kickstart.
        if(!m_bFirstShot && m_goParticleKickStart == null && GameState.Instance.m_bKickstartActive)
        {
            m_goParticleKickStart = Instantiate(Resources.Load("psKickstartBarrelIdle", typeof(GameObject))
                                          ,m_barrelCurrent.trans.position
                                          ,Quaternion.Euler(0f,180f,0f)) as GameObject;
        }

		// Snaps position and rotation to the barrel's player transform at once instead of waiting
		// for LateUpdate.
		updatePlayerPos();
		
		m_playerVis.playerSounds.land();
	}
	
	public void setTimeScale()
	{
		MiTime.instance.setTime(m_fTimeScaleCurrent);
	}
	
	private int m_iAreaCurrent = 0;
	public int iAreaCurrent{get{return m_iAreaCurrent;}}
	private Segment m_segCurrent = null;
	public Segment segCurrent{get{return m_segCurrent;}}
    /// <summary>
    /// Segment that was current when kickStart ran.
    /// </summary>
    private Segment m_segToDestroyAfterKickstart = null;
    public Segment segToDestroyAfterKickstart { get { return m_segToDestroyAfterKickstart; } }
	
	private bool m_bShowFlightPath = false;
	
	/// <summary>
	/// Stays false until the first click in a barrel; until then a click starts the kickstart
	/// charge when kickstart is active.
	/// </summary>
	private bool m_bFirstShot = false;


    /// <summary>
    /// Curves evaluated with kickstart progress 0 to 1 along x: Z is subtracted from the start
    /// position, Y is added, and the speed multiplier scales m_fSpeed.
    /// </summary>
    public AnimationCurve m_acKickStartZ;
    public AnimationCurve m_acKickStartY;
    public AnimationCurve m_acKickStartSpeedMulti;
    /// <summary>
    /// Seconds between prepareKickstart and the kickStart call.
    /// </summary>
    public float m_fKickstartDelay = 0.4f;
    private Vector3 m_v3KickStartStart = Vector3.zero;
    private Vector3 m_v3KickStartTarget = Vector3.zero;
    /// <summary>
    /// One-time flags for the 0.05 and 0.97 progress effects; both are reset when progress reaches
    /// 1.
    /// </summary>
    private bool m_bKickstartDeltaStart = false;
    private bool m_bKickstartDeltaEnd = false;
    private GameObject m_goParticleKickStart;
    private CoroWait m_wcWait;

	/// <summary>
	/// Sets the static instance, keeps input off until startLevel's coroutine turns it on, and
	/// gives one extra health for one character skin.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		
		m_instance = this;
		
		MiInput.init();
		MiInput.bAllowInput = false;
		
		m_v3CamOffset = m_transCamPos.localPosition;
        m_fCapsuleColliderScaleStart = m_capsuleCollider.radius;
        
        // Which skin earns the extra health point depends on whether the app is the premium build.
        if (GameState.Instance.m_bPremiumApp)
        {
            if (GameState.Instance.m_iPlayerSkin == (int)ShopItem.ItemID.CharacterHippo)
            {
                m_playerHealth.iHealth++;
            }
        }
        else
        {
            if (GameState.Instance.m_iPlayerSkin == (int)ShopItem.ItemID.CharacterLeah)
            {
                m_playerHealth.iHealth++;
            }
        }

	}
	
	protected void Start()
	{
		if(MenuHandler.instance != null)
		{
			// changeSkin returns a new PlayerVis, which replaces the reference that later code
			// uses.
			m_playerVis = m_playerVis.changeSkin(
			                                     Resources.Load(ShopItemHandler.instance.siGetShopItem((ShopItem.ItemID)GameState.Instance.m_iPlayerSkin, ShopItemHandler.Category.Characters).m_strModelPath) as GameObject);
		}
		
		if(m_transPlayerCutsceneModel != null)
		{
			// Clones the animated model under the cutscene transform and loops the fly clip on it,
			// separate from the playable model.
			GameObject goAnimation = Instantiate(m_playerVis.m_playerAnim.m_anim.gameObject
			                      ,m_transPlayerCutsceneModel.position
			                      ,m_transPlayerCutsceneModel.rotation) as GameObject;
			goAnimation.transform.parent = m_transPlayerCutsceneModel;
			
			goAnimation.GetComponent<Animation>().Play(m_playerVis.m_playerAnim.m_acFly.name);
		}

        if(SpecialBar.instance != null)
        {
            SpecialBar.instance.emptyBar();
        }

    }

    private bool m_bStarted = false;
	private float m_fTime = 0f;

	/// <summary>
	/// Records the real start time and the start x used for distance; input turns on one frame
	/// later.
	/// </summary>
	public void startLevel()
	{
		m_bStarted = true;
        m_fStartTime = Time.realtimeSinceStartup;
		
		m_fStartX = m_transThis.position.x;
		StartCoroutine(delayInputStart());
	}
	
	private IEnumerator delayInputStart()
	{
		// Waits one frame before allowing input; during the tutorial input stays off here.
		yield return null;

		if(!GameState.Instance.m_bTutorial)
		{
			MiInput.bAllowInput = true;
		}

		if (MenuHandler.instance != null && !m_bNoGUI)
        {
            MenuHandler.instance.showIngameMenu();
        }

    }
	
	private float m_fShotTime = 0f;

	/// <summary>
	/// Runs after Update so the player follows a moving barrel each frame; it does nothing in
	/// flight because shot sets m_barrelCurrent to null.
	/// </summary>
	private void LateUpdate()
	{
		updatePlayerPos();
	}
	
	public GameObject m_goPlayerFake = null;
	
	public void setPlayerPos(Vector3 _v3Pos)
	{
		m_transThis.position = _v3Pos; 
	}
	
	public void updatePlayerPos()
	{
		if(m_barrelCurrent != null)
		{
			setPalyerToBarrelPos(m_barrelCurrent);
		}
	}
	
	private void setPalyerToBarrelPos(Barrel _bar)
	{
		m_transThis.position = _bar.m_transPlayerPos.position; 
		m_transThis.rotation = _bar.m_transPlayerPos.rotation; 
	}
	
	/// <summary>
	/// Pausing saves the current state; unpausing restores it only while the state is pause, so an
	/// unpause without a pause changes nothing.
	/// </summary>
	public void pauseMovement(bool _bPause)
	{
		if(!_bPause && m_eState == State.pause)
		{
            m_eState = m_eLastState;
		}
		else if(_bPause)
		{
            m_eLastState = m_eState;
            m_eState = State.pause;
        }
	}
	
	/// <summary>
	/// Ignored while killed. In the tutorial, once the tutorial display is off, a click on a
	/// GUI-layer trigger is handled first; otherwise a click fires or charges the current barrel,
	/// or runs the feature action when airborne.
	/// </summary>
	public void handleInput()
	{
		if(m_bKilled)
		{
			return;
		}

		if(GameState.Instance.m_bTutorial && Tutorial.instance.eState == Tutorial.State.off)
		{
			RaycastHit hit;
			Ray ray = CameraGame.instance.m_cam.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 25)) // LayerMask.GetMask("GUI")
			{
				TriggerOnClick onClick = hit.transform.GetComponent<TriggerOnClick>();
				
				if(onClick != null)
				{
					onClick.trigger();
					return;
				}
			
			}
		}

        if (m_barrelCurrent != null)
        {
            // With kickstart active, the first click charges the kickstart instead of firing the
            // barrel.
            if (!m_bFirstShot && GameState.Instance.m_bKickstartActive)
            {
                prepareKickstart();
            }
            else
            {
                // Clearing this turns offscreen damage back on for this flight.
                m_bDidRespawn = false;
				m_bFirstShot = true;
				m_barrelCurrent.bFire(this);
			}
			
			m_bFirstShot = true;
        }
		else
		{
			// Only the none feature has an action, a punch that plays only when bPunsh returns
			// true; the other features do nothing on click.
			switch(m_eFeature)
			{
				case Barrel.Feature.none:
                if(m_playerCombat.bPunsh())
                {
				    m_playerParticle.createAttackParticle();
				    m_playerVis.m_playerAnim.playAttackAnim();

				    m_enemyDetection.combat();

				    m_playerVis.playerSounds.punch();
                }
				break;
				
				case Barrel.Feature.doubleJump:
				break;
				
				case Barrel.Feature.drop:
				break;
				
				case Barrel.Feature.dash:
				break;
			}
		}
	}
	
	/// <summary>
	/// Order each frame: animation, input, flight path preview, movement, then the distance record.
	/// </summary>
	private void Update()
	{
		m_fTime += Time.deltaTime;

        if (m_bStarted)
        {
            m_playerVis.m_playerAnim.animate(m_eState);
        }
			
		// Clicks that hit a UI collider are ignored, and so is input during the kickstart charge.
		if(UICamera.lastHit.collider == null && MiInput.getButtonDown(MiInput.Button.MouseLeft) && m_eState != State.prepareKickstart)
        {
            handleInput();
        }

        if (m_barrelCurrent != null && m_bShowFlightPath)
        {
            m_barrelCurrent.showPath();
        }

        calcMovement();

        // Max keeps the record from dropping when the player moves back left; with a start x of 10
        // and an x of 60 the distance is 50.
        m_fFinalDis = Mathf.Max(m_transThis.position.x - m_fStartX, m_fFinalDis);
    }

	/// <summary>
	/// World x at which the kickstart progress bar is full; progress is measured from x = 0, not
	/// from the kickstart start.
	/// </summary>
	private const float c_fKickstartSpecialFillMEters = 105f;

    /// <summary>
    /// Applies one frame of movement for the current state; start, barrel, init, die, pause and
    /// prepareKickstart add no movement.
    /// </summary>
    private void calcMovement()
    {
        Vector3 v3Move = Vector3.zero;
        switch (m_eState)
        {
		    //--start
		    case State.start:
		    break;
		
		    case State.barrel:
		    break;
		
		    case State.shot:
		    // Moves a fixed step each frame, and the last step is cut to what remains; for
		    // example, speed 30 and delta 0.02 give 0.6 per frame, so with 0.4 left the player
		    // moves 0.4 and the shot ends.
		    if(m_fForceDistance > 0f)
		    {
			    float fShot = m_fSpeed * Time.deltaTime;
			    if(m_fForceDistance - fShot > 0f)
			    {
				    //--body
				    v3Move += m_v3CurrentForceDir * fShot;

				    m_fForceDistance -= fShot;
			    }
			    else
			    {
				    //--body
				    v3Move += m_v3CurrentForceDir * m_fForceDistance;
				
				    m_fForceDistance = 0f;
				    
                    Vector3 v3Rot = m_transThis.rotation.eulerAngles;
                    // Euler z within 1 degree of 0, on either side of the 0/360 wrap, counts as
                    // upright: an upright shot hovers in air, any other angle goes into free
                    // flight.
                    if(v3Rot.z < c_fEpsilonRot || v3Rot.z > 359f)
				    {
					    m_eState = State.air;
                        // Air time starts at this frame's delta, since this frame already counts
                        // toward it.
                        m_fAirTimeCurrent = Time.deltaTime;
				    }
				    else
				    {
					    m_eState = State.freefly;
				    }
			    }
		    }
		    break;

            case State.kickstart:
            v3Move = v3kickstartMovement();

            break;

		    case State.air:
		    if(m_fAirTimeCurrent < m_fAirTimeMax)
		    {
			    m_fAirTimeCurrent += Time.deltaTime;
		    }
		    else
		    {
			    // The overshoot becomes the first drop step; for example, a max of 1 and a current
			    // of 1.02 give a drop delta of 0.02.
			    m_eState = State.drop;
                v3Move = v3Drop(m_fAirTimeCurrent - m_fAirTimeMax);
            }
            break;
		
		    case State.drop:
            v3Move = v3Drop(Time.deltaTime);
            break;
		
		    case State.freefly:
            v3Move = v3FreeFly(Time.deltaTime);
            break;
		
            default: 
            break;
        }

        m_transThis.position += v3Move;

        // Checked after the move, so it also catches a player pushed down by a reset or kickstart
        // position.
        if (m_transThis.position.y < c_fDieY)
        {
            damageOffscreen();
        }
    }

    /// <summary>
    /// Damage is applied only after the player has fired since the last respawn, and only if the
    /// current state's bit is not in the ignore mask.
    /// </summary>
    public void damageOffscreen()
    {
        if(!m_bDidRespawn && (c_flagIgnoreOffscreenDeath & (1 << (int)m_eState)) == 0)
        {
		    damage(DeathZone.Type.offscreen);
        }
    }

    /// <summary>
    /// With start = 0 and die = 7 this equals 1 + 128 = 129; air (3) gives 129 &amp; 8 = 0, so
    /// falling offscreen from the air deals damage.
    /// </summary>
    private const int c_flagIgnoreOffscreenDeath = (1 << (int)State.die) + (1 << (int)State.start);

    private const float c_fEpsilonRot = 1f; //--player rotation threshold to freefly
    
    /// <summary>
    /// The fall uses the drop speed from before this frame's increase. Forward speed is m_fSpeed
    /// minus accumulated drag times delta, held at 0 or more; for example, after 1 s at delta 0.02,
    /// drag is 15 and the speed is 10 - 0.3 = 9.7.
    /// </summary>
    private Vector3 v3FreeFly(float _fDeltaTime)
    {
	    Vector3 v3Move = Vector3.down * m_fDropSpeed * _fDeltaTime;
	    v3Move += m_v3CurrentForceDir * Mathf.Max(m_fSpeed - m_fCurrentDrag * _fDeltaTime, 0f) * _fDeltaTime;
	    
	    m_fDropSpeed += m_fGravity * _fDeltaTime;
	    m_fCurrentDrag += m_fDrag * _fDeltaTime;
	    
	    //--rotate player to fly direction
	    setPlayerLookRot(v3Move);
	    
	    return v3Move;
    }

    /// <summary>
    /// Unlike free flight, gravity is added before it is used, so even the first drop frame moves
    /// the player.
    /// </summary>
    private Vector3 v3Drop(float _fDeltaTime)
    {
	    m_fDropSpeed += m_fGravity * _fDeltaTime;
	    Vector3 v3Move = Vector3.down * m_fDropSpeed * _fDeltaTime;
	    
	    m_transThis.rotation = Quaternion.Euler(m_v3LookDown);
	    
	    return v3Move;
    }
    
    //player shot from Barrel
    public void shotFromBarrel(Vector3 _v3Pos, Vector3 _v3Dir, float _fDis, bool _bUpdatePlayerPos = true)
    {
    	shot(_v3Pos, _v3Dir, _fDis, _bUpdatePlayerPos);
    	
    	m_playerVis.playerSounds.barrelShot();
        m_playerVis.playerSounds.fly();

        checkPerfectRun();

        if (m_segCurrent != null)
        {
            if (m_segCurrent.m_cmdShotInSegment != null)
            {
                m_segCurrent.m_cmdShotInSegment.trigger(0f);
            }
            if (m_segCurrent.segNext != null && m_segCurrent.segNext.m_cmdShotInSegment != null)
            {
                m_segCurrent.segNext.m_cmdShotInSegment.trigger(0f);
            }
        }

        CameraGame.instance.shake();
    }
    
    //--basic player shot
    public void shot(Vector3 _v3Pos, Vector3 _v3Dir, float _fDis, bool _bUpdatePlayerPos = true)
    {
    	setPlayerLookRot(_v3Dir);

        // The position sync runs while m_barrelCurrent is still set, so the flight starts from the
        // barrel's player point.
        if (_bUpdatePlayerPos)
        {
            updatePlayerPos();
        }
        
        //--movement
        m_fDropSpeed = 0f;
	    m_fCurrentDrag = 0f;
	    m_v3ForceStartPos = _v3Pos;
	    m_v3CurrentForceDir = _v3Dir;

        m_fForceDistance = _fDis;
	    m_fForceDistanceLast = m_fForceDistance;

        m_fShotTime = Time.time;


		// With no current barrel, LateUpdate stops pinning the player, and a click triggers the
		// feature action instead of a fire.
		m_barrelCurrent = null;
	    m_eState = State.shot;

        m_playerVis.playerSounds.stopBreakClips();
    }
    
    /// <summary>
    /// The ray starts one unit behind the player along its up axis and hits the wall collider
    /// within 100 units. The player turns about the hit point, then shot restarts from there along
    /// the new up, with the distance from the old shot origin to the hit.
    /// </summary>
    public void bounceWall(Vector3 _v3Dir, Collider _col, SfxInfo _sfxInfo)
    {
    	m_playerVis.playerSounds.bounceWall(_sfxInfo);
    	
    	RaycastHit rchHit;
  		Ray rayRayCast = new Ray((m_transThis.position - m_transThis.up), m_transThis.up);
  		
  		//--cast down first as Up is maybe rotated wrong
  		_v3Dir.z = 0;
  		
  		// Example of the turn: a helper angle of 90 gives (180 - 90) * 2 + 180 = 360, no net turn,
  		// while an angle of 180 gives a 180 degree flip.
  		if(_col.Raycast(rayRayCast, out rchHit, 100f))
    	{
    		//--set Rotation
    		m_transThis.RotateAround(rchHit.point, Vector3.forward, (180 - MiMath.angleV2Deg180(MiMath.v2XY(m_transThis.up), MiMath.v2XY(_v3Dir))) * 2 + 180);
    		
    		//--set Position and movement
    		shot(rchHit.point, m_transThis.up, Vector3.Distance(m_v3ForceStartPos, rchHit.point), true);
    	}
    	else
    	{
    		Debug.LogError("coudn't cast bounce wall");
    	}
    }
    
    /// <summary>
    /// Sets only the Z rotation, to the negated helper angle between world up and the look vector;
    /// X and Y become 0.
    /// </summary>
    private void setPlayerLookRot(Vector3 _v3Look)
    {
	    m_transThis.rotation = Quaternion.Euler(new Vector3(0f, 0f, -MiMath.angleV2Deg180(Vector3.up, _v3Look)));
    }
    
    //--player damage effect
    public void damage(DeathZone.Type _eType, Barrel _barRest = null)
    {
        if (m_bKilled)
        {
            return;
        }

        changeColliderRadiusBarrels(false);

        if (_barRest != null)
        {
	        m_barrelRespawn = _barRest;
        }
	    
    	if(m_playerHealth.damage(_eType, this) && SpecialBar.instance != null)
        {
            SpecialBar.instance.emptyBar();
            Tutorial.instance.display(LocaText.Str.tut_damage);
	    }
    }

    //--destroy player
    public void kill()
    {
        disablePlayerCollision(true);
        m_bKilled = true;
        
        CameraGame.instance.stop();
        gameOver();
    }

    public void trackDeath()
    {
        m_segCurrent.iDiedInSegment++;
    }

    /// <summary>
    /// Works once per run, because m_bCanContinue turns false. It restores the time scale, sets
    /// health to m_iContinueHealth and resets to the respawn barrel.
    /// </summary>
    public void revive()
    {
        m_bCanContinue = false;
        MiTime.instance.setTime(m_fTimeScaleCurrent);
        m_playerHealth.iHealth = m_iContinueHealth;

        m_playerHealth.revive();
        m_playerVis.playerSounds.continueGame();

		delayResetToLastBarrel();
    }

    //--display dog ani and freezes player
    public float fPlayFreeDogAni(Transform _transPos)
    {
        MiInput.bAllowInput = false;
	    m_playerVis.trans.position = _transPos.position;
	    m_playerVis.trans.rotation = _transPos.rotation;
        m_playerVis.trans.localScale = _transPos.localScale;

        return m_playerVis.m_playerAnim.fPlayFreeDogAnim();
    }

    /// <summary>
    /// Puts the visual child back at its local origin, rotation and scale, and turns input back on.
    /// </summary>
    public void stopFreeDogAni()
    {
        m_playerVis.trans.localScale = Vector3.one;
        m_playerVis.trans.localRotation = Quaternion.identity;
	    m_playerVis.trans.localPosition = Vector3.zero;
    	m_playerVis.m_playerAnim.animate(m_eState);

        MiInput.bAllowInput = true;
    }
    
    //--player damage effect, then respawn
	public void animateDamage(bool _bDie, DeathZone.Type _eType = DeathZone.Type.die)
    {
        disablePlayerCollision(true);
        m_bKilled = true;
        
        m_transThis.rotation = Quaternion.identity;
        
        m_eState = State.die;
        
        MiInput.bAllowInput = false;
        
        if(!_bDie)
		CameraGame.instance.freezeScreen(2f, new GameObject[]{m_playerVis.m_renderSkin.gameObject}, new System.Action(delayResetToLastBarrel));
		else
		CameraGame.instance.freezeScreen(2f, new GameObject[]{m_playerVis.m_renderSkin.gameObject}, new System.Action(kill));
		
		m_playerVis.playerSounds.die(_eType);
		
		switch(_eType)
		{
			case DeathZone.Type.hit:
			case DeathZone.Type.die:
			case DeathZone.Type.offscreen:
            m_playerParticle.showHitEffect();

			m_playerVis.m_playerAnim.playHitAnim();
			
			MiTime.instance.freezeGame(1f, null);
			break;
			
			case DeathZone.Type.griffin:
			m_playerVis.m_playerAnim.playHitByGriffin();
			break;
		}
    }

    /// <summary>
    /// Same lockout as animateDamage, but it shakes the camera and spawns the offscreen particle,
    /// then waits fDelay before a reset or kill.
    /// </summary>
    public void animateOffscreenDamage(bool _bDie)
    {
        disablePlayerCollision(true);
        m_bKilled = true;
        m_eState = State.die;
        MiInput.bAllowInput = false;

        float fDelay = 0.5f;
        CameraGame.instance.shake(1f, fDelay);

        m_playerVis.playerSounds.die(DeathZone.Type.offscreen);

        m_playerParticle.createDieOffsceenParticle(CameraGame.instance.m_cam, m_transThis.position);

		StartCoroutine(delayAnimateOffscreenDamage(fDelay, _bDie));
    }

    private IEnumerator delayAnimateOffscreenDamage(float _fDelay, bool _bDie)
    {
        yield return new WaitForSeconds(_fDelay);

        if (_bDie)
        {
            kill();
        }
        else
        {
            delayResetToLastBarrel();
        }
    }
    
    public void disablePlayerCollision(bool _bDisable)
    {
	    for(int i = 0; i < m_arCollider.Length; i++)
	    {
		    m_arCollider[i].enabled = !_bDisable;
	    }
    }

	/// <summary>
	/// Respawn target: the respawn barrel, else the current segment's end barrel; a respawn barrel
	/// with a reset death zone spawns a replacement barrel instead.
	/// </summary>
	private void delayResetToLastBarrel()
	{
        m_bDidRespawn = true;

        Barrel barResetSpawn = m_barrelRespawn;
        if (m_barrelRespawn == null)
        {
            barResetSpawn = m_segCurrent.m_barEnd;
        }
        else if(barResetSpawn.barrelResetDeathZone != null)
        {
            barResetSpawn = barResetSpawn.barrelResetDeathZone.spawnResetBarrel();
        }

		setPalyerToBarrelPos(barResetSpawn);
		
		// The barrel state stops calcMovement from moving the player while it waits in
		// startAfterReset.
		m_eState = State.barrel;
		
        m_playerParticle.createReviveParticle();
        m_playerVis.playerSounds.respawn();

        StartCoroutine(startAfterReset(barResetSpawn));
	}

    /// <summary>
    /// After 0.3 s it turns collision and input back on, counts the death unless the god mode
    /// feature is on, and runs the full setBarrel landing, which also raises the time scale.
    /// </summary>
    private IEnumerator startAfterReset(Barrel _bar)
    {
        // after mat switch by camera
        yield return new WaitForSeconds(0.3f);

		disablePlayerCollision(false);
		m_bKilled = false;
        MiInput.bAllowInput = true;
        
        if (!m_playerHealth.bGodModeFeature)
        {
            m_segCurrent.iDiedInSegment++;
        }
		
		setBarrel(_bar);
    }

    private IEnumerator delayRespawnFreeze()
    {
        yield return null;

        MiTime.instance.freezeGame(m_fRespawnFreeze, null);
    }

    public float m_fRespawnFreeze = 0.5f;

    /// <summary>
    /// A continue is offered only outside the first run and only if revive has not been used yet;
    /// with no GameHandler the current scene reloads.
    /// </summary>
    private void gameOver()
    {
        if(GameHandler.instance != null)
	    {
	        if(!GameState.Instance.m_bFirstRun && m_bCanContinue)
	        {
                GameHandler.instance.waitContinue();
	        }
	        else
        	{
                GameHandler.instance.gameOver();
	        }
        }
        else
        {
            Application.LoadLevel(Application.loadedLevel);
        }
    }
    
	
	/// <summary>
	/// Debug keys: Backspace ends the run, F1 unlocks an area and saves, F3 toggles god mode, and Q
	/// pauses the editor.
	/// </summary>
	private void helperShortcuts()
	{
        if (Input.GetKeyDown(KeyCode.Backspace))
        {
            gameOver();
        }
        if (Input.GetKeyDown(KeyCode.F1))
        {
	        GameState.Instance.m_listIAreas.Add(0);
	        Debug.Log("CHEAT: Areas += 1; Total Areas Unlocked: "+GameState.Instance.m_listIAreas.Count);
			GameState.save(false);
        }
        if (Input.GetKeyDown(KeyCode.F3))
        {
		    m_playerHealth.bGodModeCheat = !m_playerHealth.bGodModeCheat;
        }
        if (Input.GetKeyDown(KeyCode.Q))
        {
            Debug.Break();
        }
	}

    public void perfectTimer(float _fExtraTime)
    {
        // Example: called at t = 5 with 0.3 plus 0.2 extra, the window ends at 5.5, so a shot at
        // 5.4 is perfect and one at 5.6 is not.
        m_fPrefectRunEnd = Time.time + m_fPrefectRunTime + _fExtraTime;
        m_psPerfectVis.Play();

        if(m_bAutoPlay)
        {
            m_barrelCurrent.bFireAutoPlay(this);
        }
    }
    public float m_fPrefectRunTime = 0.3f;
    public float m_fPrefectRunTimeGood = 0.3f;
    private float m_fPrefectRunEnd = -1f;
    private void checkPerfectRun()
    {
        // -1 marks no open window. Each check closes the window, so one timer allows at most one
        // perfect shot.
        if(m_fPrefectRunEnd != -1f)
        {
            if(Time.time < m_fPrefectRunEnd)
            {
                m_psPerfectVis.Stop();
                m_psPerfectVis.Clear();

                if(DisplayScore.instance != null)
                DisplayScore.instance.display( m_transThis, LocaText.getText(LocaText.Str.ing_perfect), true);
                m_playerVis.playerSounds.perfectShot();

                // A perfect shot enlarges the barrel colliders of the current and next segments;
                // any other shot resets them.
                changeColliderRadiusBarrels(true);

                if (SpecialBar.instance != null)
                {
                    SpecialBar.instance.increaseBarDelayed(m_fSpecialBarFill);
                }
            }
            else
            {
                changeColliderRadiusBarrels(false);
            }

            m_fPrefectRunEnd = -1f;
        }
        else
        {
            changeColliderRadiusBarrels(false);
        }
    }

    private void changeColliderRadiusBarrels(bool _bPerfect)
    {
        m_segCurrent.changeColliderRadiusBarrels(_bPerfect);

        if(m_segCurrent.segNext != null)
        {
            m_segCurrent.segNext.changeColliderRadiusBarrels(_bPerfect);
        }
    }

    /// <summary>
    /// Only slot 0 is handled; the slot is emptied after use even if the item had no effect, such
    /// as a kickstart after the first shot.
    /// </summary>
    public void useComsumable(int _iSlot)
    {
        if(_iSlot == 0)
        {
            chooseConsumable(GameState.Instance.m_iConsumableOne);
            GameState.Instance.m_iConsumableOne = -1;
        }
    }

    private void chooseConsumable(int _iIndex)
    {
        ShopItem.ItemID id = (ShopItem.ItemID)_iIndex;

        switch(id)
        {
            case ShopItem.ItemID.ConsumableShield:
            m_playerHealth.iHealth++;
            break;

            case ShopItem.ItemID.ConsumableKickstartSmall:
            // Kickstart works only before the first shot and only if the kickstart segment has a
            // start barrel.
            if(!m_bFirstShot && SegmentLoader.instance.m_segKickStart.m_barStart != null)
            {
                kickStart();
            }
            break;

            case ShopItem.ItemID.ConsumableHelper:
            setBarrel(m_segCurrent.segNext.m_barStart);
            break;
        }
    }

    /// <summary>
    /// Jumps to the next segment's start barrel or, when there is no next segment, to the current
    /// segment's end barrel.
    /// </summary>
    public void skipSegment()
    {
        // current segment ist first
        if (m_segCurrent.segNext != null)
        {
            setBarrel(m_segCurrent.segNext.m_barStart);
        }
        else // current seg ist second
        {
            setBarrel(m_segCurrent.m_barEnd);
        }
    }

	/// <summary>
	/// Progress is the player's x between the kickstart start and target. Y and Z come from the
	/// curves relative to the start, while x advances through the returned move; for example, start
	/// 0, target 100 and x 50 give a progress of 0.5.
	/// </summary>
	private Vector3 v3kickstartMovement()
	{		
		Vector3 v3Move = Vector3.zero;
		
		float fZPos = Mathf.InverseLerp(m_v3KickStartStart.x, m_v3KickStartTarget.x, m_transThis.position.x);
		float fSpeedMulti = m_acKickStartSpeedMulti.Evaluate(fZPos);
		v3Move.x = m_fSpeed * fSpeedMulti * Time.deltaTime;

		//--cap lerp value to end
		if(m_transThis.position.x + v3Move.x >= m_v3KickStartTarget.x)
		{
			fZPos = 1f;
			v3Move.x = m_v3KickStartTarget.x - m_transThis.position.x;
		}
		
		Vector3 v3Pos = m_v3KickStartStart;
		v3Pos.z -= m_acKickStartZ.Evaluate(fZPos);
		v3Pos.y += m_acKickStartY.Evaluate(fZPos);
		
			v3Pos.x = m_transThis.position.x;
		
		m_transThis.position = v3Pos;
		
		if(fZPos >= 0.05 && !m_bKickstartDeltaStart)
		{
            CameraGame.instance.overdrawObjects(new GameObject[] { m_playerVis.m_renderSkin.gameObject}, null);
            
			m_bKickstartDeltaStart = true;
		}
		
		if(fZPos >= 0.97 && !m_bKickstartDeltaEnd)
		{
            m_playerParticle.m_psKickstart.Stop();
            m_playerParticle.createKickstartLanding();

            CameraGame.instance.shake(4f, 1.5f);
			
			m_bKickstartDeltaEnd = true;

            Destroy(m_goParticleKickStart);
            m_goParticleKickStart = null;
		}
		
		//--end
		if(fZPos >= 1f)
		{
			m_playerVis.playerSounds.kickstartLoop(false);
			
			m_collectableDetection.kickStartMode(false);

			CameraGame.instance.stopOverdrawObjects();
			
			disablePlayerCollision(false);
			
			m_bKickstartDeltaStart = false;
			m_bKickstartDeltaEnd = false;
		}

        // Example: x = 52.5 gives 52.5 / 105 = 0.5 on the progress bar.
        float fProgress = Mathf.InverseLerp(0, c_fKickstartSpecialFillMEters, m_transThis.position.x);
        SpecialBar.instance.updateProgressBar(fProgress);

        if(fProgress >= 1f)
        {
          SpecialBar.instance.increaseBarDelayed(1f);
        }

		return v3Move;
	}
	
	private float m_fStartTime = 0f;
	
	/// <summary>
	/// Sends the end-of-run session, the current segment's death stats and run data; _bLeftGame
	/// marks a run that ended by leaving.
	/// </summary>
	public void trackingGameOver(bool _bLeftGame = false)
	{
		if(ParseCommunicator.instance)
            ParseCommunicator.instance.playSession(
            (ShopItem.ItemID)GameState.Instance.m_iPlayerSkin,
            (ShopItem.ItemID)GameState.Instance.m_iBarrelSkin,
            m_fFinalDis,
            Score.instance.iCollectables,
            (int)Score.instance.fCurrentMulti,
		    !m_bCanContinue, _bLeftGame);

        if (ParseCommunicator.instance)
            ParseCommunicator.instance.segmentEvent(
            m_segCurrent.name,
            m_segCurrent.iDiedInSegment > 0 ? true : false,
            m_segCurrent.iDiedInSegment);

		Communicator.Instance.runDataSet(iAreaCurrent, Score.instance.iCollectables, m_fFinalDis, !m_bCanContinue, false, Mathf.RoundToInt(m_fTime), _bLeftGame);
		
	}
	
	/// <summary>
	/// The prepareKickstart state blocks clicks in Update until the CoroWait calls kickStart after
	/// m_fKickstartDelay of scaled time.
	/// </summary>
	private void prepareKickstart()
	{
		m_eState = State.prepareKickstart;
		m_wcWait = new CoroWait();
		
		m_playerParticle.createKickstartCharge();
		
		m_wcWait.start(this, new CoroWait.delegateCall(kickStart), m_fKickstartDelay, MiTime.TimeMode.deltaTime);

        m_playerVis.playerSounds.kickstartStart();
	}

    private void kickStart()
    {
        // The camera follow reads m_barrelCurrent before shot sets it to null, so it has to run
        // first.
        m_segToDestroyAfterKickstart = m_segCurrent;
		
		//--shake
		CameraGame.instance.shake(4f, 1.5f);
        
        m_v3KickStartStart = m_transThis.position;
        m_v3KickStartTarget = SegmentLoader.instance.m_segKickStart.m_barStart.trans.position;
        CameraGame.instance.setFollowPlayerKickSart(m_transThis, m_barrelCurrent.v3CamTarget.z, null);

        disablePlayerCollision(true);

        // shot resets flight values and clears the barrel; the state is then overwritten to
        // kickstart, so curve movement replaces the straight shot.
        shot(m_transThis.position, Vector3.right, Vector3.Distance(m_transThis.position, m_v3KickStartTarget));

        //--set detectionradius
        m_collectableDetection.kickStartMode(true);

		m_eState = State.kickstart;

        m_playerParticle.playKickstart();

        m_playerVis.playerSounds.kickstartLoop(true);

	}
}
