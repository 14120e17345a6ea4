/*
 * Tracks player health and god-mode flags, and turns damage events into heart UI updates, time
 * freezes and calls back into NoahPlayer. damage returns true only when health was lost. Cheat,
 * feature and two kinds of temporary protection make it return false. The last life triggers the
 * kill or fatal-damage path.
 */
using UnityEngine;

public class PlayerHealth : MonoBehaviour
{
	public GameObject	m_goVis;
	
	public int			m_iHealth = 5;
	
	/// <summary>
	/// Cleared only through the bGodModeTillNextBarrel setter in this class.
	/// </summary>
	private bool		m_bGodModeTillNextBarrel = false;
	/// <summary>
	/// Set on a survived hit and cleared by m_cwGodMode after m_fGodModeAfterHitDuration.
	/// </summary>
	private bool		m_bGodModeAfterHit = false;
	private bool		m_bGodModeCheat	= false;
	private bool		m_bGodModeFeature;
	public float		m_fGodModeAfterHitDuration = 1.5f;
	public float		m_fGodModeFeaturetDuration = 10.0f;
	
	public float 		m_fHitTimeFreeze = 0.75f;
	
	private CoroWait	m_cwGodMode;

	public int iHealth
	{
		get
		{
			return m_iHealth;
		}

		set
		{
			// Updates the hearts only when the value is assigned through this property. damage
			// decrements the field directly and refreshes by hand.
			m_iHealth	= value;

			if(MenuHandler.instance != null)
			{
				MenuHandler.instance.m_menuInGame.refreshHearts( m_iHealth );
			}
		}
	}

	public bool bGodModeTillNextBarrel
	{
		get
		{
			return m_bGodModeTillNextBarrel;
		}
		set
		{
			m_bGodModeTillNextBarrel	= value;
		}
	}

	public bool bGodModeFeature
	{
		get
		{
			return m_bGodModeFeature;
		}
	}

	public bool bGodModeCheat
	{
		get
		{
			return m_bGodModeCheat;
		}
		set
		{
			m_bGodModeCheat	= value;
		}
	}
	
	private void Awake()
	{	
		m_cwGodMode			= new CoroWait();

		// m_goVis is destroyed on wake.
		Destroy( m_goVis );
		
		// The cheat flag is seeded from GlobalData.s_bGodMode.
		m_bGodModeCheat	= GlobalData.s_bGodMode;
	}
	
	void Start()
	{
		if(MenuHandler.instance != null)
		{
			// The health at start becomes the heart count shown.
			MenuHandler.instance.m_menuInGame.setHealthCount( m_iHealth );
			MenuHandler.instance.m_menuInGame.refreshHearts( m_iHealth );
		}
	}
	
	public bool damage( DeathZone.Type _eType, NoahPlayer _player )
	{
		switch( _eType )
		{
			case DeathZone.Type.hit:
			{
				// Hit damage is blocked by after-hit protection. The other types check
				// till-next-barrel protection instead.
				if( m_bGodModeCheat || m_bGodModeFeature ||  m_bGodModeAfterHit )
				{
					return false;
				}

				Debug.LogError( "hit death zones are not supported anymore " + NoahPlayer.instance.segCurrent );

				// With more than one life left, the player loses one and survives: 2 becomes 1,
				// with a freeze and temporary protection. At 1 the count goes to 0 and kill runs
				// as the freeze callback.
				if( m_iHealth > 1 )
				{
					MiTime.instance.freezeGame( m_fHitTimeFreeze, null );
					
					m_iHealth--;
					
					if(MenuHandler.instance != null)
					{
						MenuHandler.instance.m_menuInGame.refreshHearts( m_iHealth );
					}

					m_bGodModeAfterHit = true;
					m_bGodModeTillNextBarrel = true;
					
					// Ignores time scale, so the freeze or slow motion does not stretch the
					// protection window.
					m_cwGodMode.start( this, new CoroWait.delegateCall( this.endGodModeAfterHit ), m_fGodModeAfterHitDuration, MiTime.TimeMode.deltaTimeIgnoreTimeScale );
					
					_player.m_playerParticle.showHitEffect();

					_player.trackDeath();

					return true;
				}
				else
				{
					m_iHealth--;
					
					if(MenuHandler.instance != null)
					{
						MenuHandler.instance.m_menuInGame.refreshHearts( m_iHealth );
					}

					_player.trackDeath();

					MiTime.instance.freezeGame( m_fHitTimeFreeze, _player.kill );
					
					_player.m_playerParticle.showHitEffect();

					return true;
				}
			}
				
			case DeathZone.Type.die:
			case DeathZone.Type.griffin:
			{
				// Protected deaths are still tracked and animated as non-fatal, but no health is
				// lost.
				if( m_bGodModeCheat || m_bGodModeFeature || m_bGodModeTillNextBarrel )
				{
					_player.trackDeath();
					
					_player.animateDamage( false, _eType );

					return false;
				}

				if( m_iHealth > 1 )
				{
					m_iHealth--;
					
					if(MenuHandler.instance != null)
					{
						MenuHandler.instance.m_menuInGame.refreshHearts( m_iHealth );
					}
					
					_player.trackDeath();
					
					_player.animateDamage( false, _eType );

					return true;
				}
				else
				{
					m_iHealth--;
					
					if( MenuHandler.instance != null )
					{
						MenuHandler.instance.m_menuInGame.refreshHearts( m_iHealth );
					}

					_player.trackDeath();
					
					// true marks the fatal animation on the last life.
					_player.animateDamage( true, _eType );

					return true;
				}
			}

			case DeathZone.Type.offscreen:
			{
				if( m_bGodModeCheat || m_bGodModeFeature || m_bGodModeTillNextBarrel )
				{
					_player.trackDeath();
					
					// Offscreen damage uses the same three outcomes as die, through the offscreen
					// animation.
					_player.animateOffscreenDamage( false );

					return false;
				}
				
				if( m_iHealth > 1 )
				{
					m_iHealth--;
					
					if(MenuHandler.instance != null)
					{
						MenuHandler.instance.m_menuInGame.refreshHearts( m_iHealth );
					}
					
					_player.trackDeath();
					
					_player.animateOffscreenDamage(false);

					return true;
				}
				else
				{
					m_iHealth--;
					
					if(MenuHandler.instance != null)
					{
						MenuHandler.instance.m_menuInGame.refreshHearts( m_iHealth );
					}
					
					_player.trackDeath();
					
					_player.animateOffscreenDamage(true);

					return true;
				}
			}
				
			default:
				break;
				
		}

		return false;
	}
	
	private void endGodModeAfterHit()
	{
		m_bGodModeAfterHit = false;
	}
	
	/// <summary>
	/// Resets the heart count and display to the current health.
	/// </summary>
	public void revive()
	{
		if(MenuHandler.instance != null)
		{
			MenuHandler.instance.m_menuInGame.setHealthCount( m_iHealth );
			MenuHandler.instance.m_menuInGame.refreshHearts( m_iHealth );
		}
	}
}
