/*
 * Drives the player model's legacy Animation component from game state, menu actions and hit or
 * attack events. animate maps a player state to a barrel idle, fly or kickstart clip, and ignores
 * repeats of the current state. The play* methods start one-off clips and reset the remembered
 * state to init, so the next animate call is always applied. A shared m_coroWait carries timed
 * follow-ups: a special idle after a random 3–4 s wait, or a return to shop idle after a clip. A
 * second CoroWait handles only re-enabling taps.
 */
using UnityEngine;

public class PlayerAnim : MiBehaviour
{
	/// <summary>
	/// Added to the running special-fly chance after each plain fly clip, so after five plain
	/// flights the chance reaches 1.0.
	/// </summary>
	private const float		c_fSpecialFlyAnimChance	= 0.2f;

	private PlayerSounds	m_playerSounds;

	public Animation		m_anim;
	public AnimationClip	m_acBarrelIdel;
	public AnimationClip[]	m_arBarrelSpecial;
	public AnimationClip	m_acFly;
	public AnimationClip[]	m_arFlySpecial;
	public AnimationClip	m_acAttack;
	public AnimationClip	m_acAttackStart;
	public AnimationClip	m_acShopIdle;
	public AnimationClip	m_acScoreFail;
	public AnimationClip	m_acScoreWin;
	public AnimationClip[]  m_acMinigameHappy;
	public AnimationClip	m_acHit;
	public AnimationClip	m_acHitByGriffin;
	public AnimationClip	m_acKickStart;

	public AnimationClip[]	m_arShopIdleSpecial;
	public AnimationClip[]	m_arShopTap;
	public AnimationClip	m_acTrade;
	public AnimationClip	m_acHighscoreIdle;

	/// <summary>
	/// Last state passed to animate; init means the next animate call is never skipped as a repeat.
	/// </summary>
	private NoahPlayer.State	m_eCurrentState	= NoahPlayer.State.init;

	private CoroWait			m_coroWaitTapReset;

	private CoroWait.delegateCall
								m_coroWaitTapResetDelegate;

	private bool				m_bTapAble = true;

	/// <summary>
	/// Index of the last tap clip, used to avoid playing it twice in a row; int.MaxValue never
	/// matches a real index.
	/// </summary>
	private int					m_iLastTap = int.MaxValue;

	private CoroWait			m_coroWait;

	/// <summary>
	/// Min and max seconds to wait before a special shop idle, used as a Random.Range range.
	/// </summary>
	public Vector2				m_v2WaitForSpecialShopIdle = new Vector2( 3.0f, 4.0f );
	private CoroWait.delegateCall
								m_coroWaitSpecialBarrelIdleDelegate;
	private CoroWait.delegateCall
								m_coroWaitSetToInitDelegate;
	private CoroWait.delegateCall
								m_coroWaitPlayShopIdleDelegate;
	private CoroWait.delegateCall
								m_coroWaitPlayShopIdleSpecialDelegate;
	private CoroWait.delegateCall	
								m_coroWaitTapFinished;
	private int					m_iLastSpecialShoplIdle = int.MaxValue;

	private UnityEngine.Vector2	m_v2WaitForSpecialIdle = new Vector2( 3.0f, 4.0f );

	private int					m_iLastSpecialBarrelIdle = int.MaxValue;

	private float				m_fSpecialFlyAnimCurrentChance = 0.0f;

	public PlayerSounds playerSounds
	{
		set
		{
			m_playerSounds	= value;
		}
	}

	protected override void Awake()
	{
		base.Awake();

		// Two CoroWait objects: m_coroWait carries animation follow-ups and is stopped on each
		// state change, while m_coroWaitTapReset only re-enables taps and is never stopped here.
		m_coroWait = new CoroWait();
		m_coroWaitTapReset = new CoroWait();
		// Delegates are built once here and reused by every start call afterwards.
		m_coroWaitSpecialBarrelIdleDelegate = new CoroWait.delegateCall( this.playSpecialBarrelIdle );
		m_coroWaitSetToInitDelegate = new CoroWait.delegateCall( this.setStateToInit );
		m_coroWaitPlayShopIdleDelegate = new CoroWait.delegateCall( () => this.playShopIdleAnim() );
		m_coroWaitPlayShopIdleSpecialDelegate = new CoroWait.delegateCall( this.playSpecialShopIdle );
		m_coroWaitTapFinished = new CoroWait.delegateCall( this.tapFinished );
		m_coroWaitTapResetDelegate = new CoroWait.delegateCall( this.tapReset );

		// The attack clip runs on layer 10 so it blends over lower-layer clips, at three times
		// speed, and holds its last frame with ClampForever.
		m_anim[m_acAttack.name].layer		= 10;
		m_anim[m_acAttack.name].speed		= 3.0f;
		m_anim[m_acAttack.name].wrapMode	= WrapMode.ClampForever;

		// Keeps animating even when the renderer is not visible.
		m_anim.cullingType					= AnimationCullingType.AlwaysAnimate;
	}

	public void animate( NoahPlayer.State _eState )
	{
		if( m_eCurrentState != _eState )
		{
			m_eCurrentState = _eState;

			// Stops whatever follow-up the previous state had queued, such as a pending special
			// barrel idle.
			m_coroWait.stop();

			switch( _eState )
			{ 
				case NoahPlayer.State.start:
				case NoahPlayer.State.barrel:
					m_anim.CrossFade( m_acBarrelIdel.name );
					
					// Queues a special barrel idle after a random wait between
					// m_v2WaitForSpecialIdle.x and .y seconds (3–4 s by default).
					m_coroWait.start( this, m_coroWaitSpecialBarrelIdleDelegate, UnityEngine.Random.Range( m_v2WaitForSpecialIdle.x, m_v2WaitForSpecialIdle.y ), MiTime.TimeMode.deltaTime );
				break;

				case NoahPlayer.State.shot:
				case NoahPlayer.State.air:
				case NoahPlayer.State.freefly:
				case NoahPlayer.State.drop:
					playFlyAnim();
				break;
				case NoahPlayer.State.kickstart:
					m_anim.CrossFade( m_acKickStart.name );
					break;
				case NoahPlayer.State.prepareKickstart:
					m_anim.CrossFade( m_acBarrelIdel.name );
					break;
				default:
				break;
			}
		}
	}

	public void playAttackAnim()
	{
		m_anim.Stop();

		m_anim.Play( m_acAttack.name );

		// Setting init makes the next animate call replay its state clip even if it equals the
		// state before the attack.
		m_eCurrentState = NoahPlayer.State.init;
	}
	
	public void playAttackStartAnim()
	{
		m_anim.Stop();

		m_anim.Play( m_acAttackStart.name );
		
		m_eCurrentState = NoahPlayer.State.init;
	}

	/// <summary>
	/// Plays a random clip from m_acMinigameHappy and returns its length less 0.1 s, e.g. 1.4 for a
	/// 1.5 s clip. The array must not be empty.
	/// </summary>
	public float fPlayFreeDogAnim()
	{
		AnimationClip acMinigameHappyActive = m_acMinigameHappy[ UnityEngine.Random.Range( 0, m_acMinigameHappy.Length ) ];

		m_anim.Stop();
		
		m_anim.Play(acMinigameHappyActive.name);

		m_eCurrentState = NoahPlayer.State.init;

		return m_anim[acMinigameHappyActive.name].length - 0.1f;
	}
	
	public void playHitAnim()
	{
		m_anim.Stop();

		m_anim.Play( m_acHit.name );
		
		m_eCurrentState = NoahPlayer.State.init;
	}

	public void playHitByGriffin()
	{
		m_anim.Stop();

		m_anim.Play( m_acHitByGriffin.name );
		
		m_eCurrentState = NoahPlayer.State.init;
	}

	public void stopAnis()
	{
		m_anim.Stop();
	}
	

	
	/// <summary>
	/// Plays a tap clip different from the last one, unless only one exists. It goes back to shop
	/// idle at 90% of the clip length and accepts taps again at 110%, e.g. 1.8 s and 2.2 s for a 2
	/// s clip.
	/// </summary>
	public void tap()
	{
		if( m_bTapAble )
		{
			int iRand = UnityEngine.Random.Range( 0, m_arShopTap.Length );

			if( iRand == m_iLastTap )
			{
				// On a repeat, steps to the next index and wraps: with 3 clips and a roll of 2, it
				// uses 0.
				iRand	= iRand + 1 < m_arShopTap.Length ? iRand + 1 : 0;
			}

			m_iLastTap	= iRand;

			// The tap sound is picked by the current skin and the same clip index.
			MenuHandler.instance.m_uiSounds.characterTap( (ShopItem.ItemID)GameState.Instance.m_iPlayerSkin, m_iLastTap );
			
			m_bTapAble	= false;

			AnimationClip	ac		= m_arShopTap[m_iLastTap];

			m_anim.CrossFade( ac.name );
			
			m_coroWait.start( this, m_coroWaitTapFinished, ac.length * 0.9f, MiTime.TimeMode.deltaTime );
			m_coroWaitTapReset.start( this, m_coroWaitTapResetDelegate, ac.length * 1.1f, MiTime.TimeMode.deltaTime );
		}
	}

	private void tapReset()
	{
		m_bTapAble	= true;
	}
	
	private void tapFinished()
	{
		// Returns to shop idle with the special-idle timer rearmed.
		playShopIdleAnim( true );
	}
	
	public void playTradeAnim()
	{
		if( m_acTrade != null )
		{
			m_anim.Play( m_acTrade.name );
		}
	}

	/// <summary>
	/// Starts the shop idle loop. With _bSpecialIdle set, a special idle follows after 3–4 s and
	/// then calls this again, so idle and special idle keep alternating.
	/// </summary>
	public void playShopIdleAnim( bool _bSpecialIdle = true )
	{
		if( m_acShopIdle != null )
		{
			m_anim.CrossFade( m_acShopIdle.name );

			// The idle sound plays only while the main menu is shown.
			if( m_playerSounds != null && MenuHandler.CurrentState == MenuHandler.State.MenuMain )
			{
				m_playerSounds.idle();
			}

			if( _bSpecialIdle )
			{
				m_coroWait.start( this, m_coroWaitPlayShopIdleSpecialDelegate, 
				                  UnityEngine.Random.Range( m_v2WaitForSpecialShopIdle.x, m_v2WaitForSpecialShopIdle.y ), MiTime.TimeMode.deltaTime );
			}
		}
	}

	public void playHigscoreIdleAnim()
	{
		if( m_acHighscoreIdle != null )
		{
			m_anim.CrossFade( m_acHighscoreIdle.name );
		}
	}

	/// <summary>
	/// Picks a special shop idle unlike the last one, and queues a return to plain shop idle at 90%
	/// of its length.
	/// </summary>
	private void playSpecialShopIdle()
	{
		if( m_arShopIdleSpecial.Length > 0 )
		{
			int iRand = UnityEngine.Random.Range( 0, m_arShopIdleSpecial.Length );
			
			if( iRand == m_iLastSpecialShoplIdle )
			{
				iRand	= iRand + 1 < m_arShopIdleSpecial.Length ? iRand + 1 : 0;
			}
			
			m_iLastSpecialShoplIdle	= iRand;

			if( m_playerSounds != null && MenuHandler.CurrentState == MenuHandler.State.MenuMain )
			{
				m_playerSounds.specialIdle();
			}

			AnimationClip ac = m_arShopIdleSpecial[m_iLastSpecialShoplIdle];

			m_anim.CrossFade( ac.name );
			
			m_coroWait.start( this, m_coroWaitPlayShopIdleDelegate, ac.length * 0.9f, MiTime.TimeMode.deltaTime );
		}
	}

	public void playScoreAnimHighscore()
	{
		if( m_acScoreWin != null )
		{
			m_anim.CrossFade( m_acScoreWin.name );
		}
	}

	public void playScoreAnimFail()
	{
		if( m_acScoreFail != null )
		{
			m_anim.CrossFade( m_acScoreFail.name );
		}
	}
	
	/// <summary>
	/// Picks between the plain fly clip and a random special one. The chance starts at 0, grows by
	/// 0.2 with each plain pick and drops back to 0 after a special pick.
	/// </summary>
	public void playFlyAnim()
	{
		float fRand = UnityEngine.Random.value;

		if( fRand < m_fSpecialFlyAnimCurrentChance && m_arFlySpecial.Length > 0 )
		{
			int	iRand = UnityEngine.Random.Range( 0, m_arFlySpecial.Length );

			m_anim.CrossFade( m_arFlySpecial[iRand].name );
			
			m_fSpecialFlyAnimCurrentChance	= 0.0f;

			return;
		}

		m_anim.CrossFade( m_acFly.name );

		m_fSpecialFlyAnimCurrentChance += c_fSpecialFlyAnimChance;
	}
	
	private void playSpecialBarrelIdle()
	{
		if( m_arBarrelSpecial.Length > 0 )
		{
			int iRand = UnityEngine.Random.Range( 0, m_arBarrelSpecial.Length );
			
			if( iRand == m_iLastSpecialBarrelIdle )
			{
				iRand	= iRand + 1 < m_arBarrelSpecial.Length ? iRand + 1 : 0;
			}

			m_iLastSpecialBarrelIdle	= iRand;

		
			// The chosen index goes to the barrel idle sound so the sound matches the clip.
			NoahPlayer.instance.m_playerVis.playerSounds.barrelIdle( iRand );

			AnimationClip ac = m_arBarrelSpecial[m_iLastSpecialBarrelIdle];

			m_anim.CrossFade( ac.name );
			
			// At 90% of the clip the state is reset to init, so a later animate(barrel) call is no
			// longer skipped as a repeat.
			m_coroWait.start( this, m_coroWaitSetToInitDelegate, ac.length * 0.9f, MiTime.TimeMode.deltaTime );
		}
	}
	
	private void setStateToInit()
	{
		m_eCurrentState		= NoahPlayer.State.init;
	}

}
