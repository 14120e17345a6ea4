/*
 * Tracks one run's collectable score, collectable count and dog multiplier, shows them on the
 * in-game menu labels, and moves GameState.Instance.m_iPearls up or down by the same amount as
 * each score change. Registered collectables are kept in a list so setSpecialMode can switch them,
 * and the shared material, between normal and power mode. At run end calcFinalScore adds the
 * distance and multiplier bonus, records highscores and awards XP, replacing m_iScore with the
 * final total. preCalcScore computes that same total without changing any state.
 */
using UnityEngine;
using System.Collections.Generic;

public class Score : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the last Score to wake is the one instance returns.
	/// </summary>
	private static Score m_instance;
	private float m_fCurrentMulti;
	public CollectableValues m_collectableValues;
	public Material m_matCollectable;
	public Texture2D m_texPowerMode;
	public Texture2D m_texNormal;
	/// <summary>
	/// This file only adds to the list, so setSpecialMode reaches every collectable registered so
	/// far.
	/// </summary>
	private List<Collectable> m_listCollectable = new List<Collectable>( 60 );
	private int m_iCollectablesTotal;
	private int m_iCollectables;
	private int m_iScore;
	private int m_iPearls;
	public int m_iScoreDeathPenalty = 25;
	public int m_iXPMin = 100;
	public AnimationCurve m_acXPMultiplier;
	public float m_fXPBoostMultiplier = 2f;
	private int m_iScoreWithoutDailyBarrelMultiplier;

	public float m_fDailyBarrelMultiplier = 1.5f;

	public static Score instance
	{
		get
		{
			return m_instance;
		}
	}

	public float fCurrentMulti
    {
        get
        {
            return this.m_fCurrentMulti;
        }
    }

	protected void Awake()
	{
		m_instance = this;
	}

	private void Start()
	{
		if( MenuHandler.instance != null )
		{
			MenuHandler.instance.m_menuInGame.m_uiLabelPearls.text = "0";
		}

		if( MenuHandler.instance != null )
		{
			MenuHandler.instance.m_menuInGame.m_uiLabelMultiplier.text = "x" + m_fCurrentMulti;
		}
	}

	public int iCollectables
	{
		get
		{
			return m_iCollectables;
		}
	}

	public int iScore
	{
		get
		{
			return m_iScore;
		}
	}

	public int iPearls
	{
		get
		{
			return m_iPearls;
		}
	}

	public void registerCollectable( Collectable _collectable )
	{
		m_iCollectablesTotal ++;
		// A collectable created while special mode is already on starts in power mode, matching
		// the ones setSpecialMode has switched.
		if( SpecialBar.bSepcialMode )
		{
			_collectable.startPowerMode( true );
		}
		m_listCollectable.Add( _collectable );
	}

	public void setSpecialMode( bool _bOn )
	{
		if( _bOn )
		{
			m_matCollectable.mainTexture = m_texPowerMode;
		}
		else
		{
			m_matCollectable.mainTexture = m_texNormal;
		}
		for( int i = 0; i < m_listCollectable.Count; i ++ )
		{
			if( _bOn )
			{
				m_listCollectable[ i ].startPowerMode( true );
			}
			else
			{
				m_listCollectable[ i ].startPowerMode( false );
			}
		}
	}

	public void setCollectableValues()
    {

    }

	public void collectCollectable( int _iValue, int _iAmount, bool _bFillSpecialBar)
	{
		m_iCollectables ++;
		// Values past the end of m_arIValue use the last entry: with 3 entries, _iValue 5 reads
		// index 2.
		int iValueIndex = _iValue < m_collectableValues.m_arIValue.Length ? _iValue : m_collectableValues.m_arIValue.Length - 1;
		int iScoreToAdd = m_collectableValues.m_arIValue[ iValueIndex ] * _iAmount;
		// Special mode doubles the gain: an entry of 10 times amount 2 gives 20, or 40 in special
		// mode.
		if( SpecialBar.bSepcialMode )
		{
			iScoreToAdd *= 2;
		}
        GameState.Instance.m_iPearls += iScoreToAdd;
        m_iScore += iScoreToAdd;
		if( MenuHandler.instance != null )
		{
			MenuHandler.instance.m_menuInGame.m_uiLabelPearls.text = m_iScore.ToString();
		}
    }

	public void removeScore()
	{
		int iRemoveScore = m_iScoreDeathPenalty;
		// The penalty is capped at the current score, so a score of 10 with a penalty of 25 loses
		// only 10 and stops at zero.
		if( m_iScore < iRemoveScore )
		{
			iRemoveScore = m_iScore;
		}
		GameState.Instance.m_iPearls -= iRemoveScore;
		m_iScore -= iRemoveScore;
		if( MenuHandler.instance != null )
		{
			MenuHandler.instance.m_menuInGame.m_uiLabelPearls.text = m_iScore.ToString();
		}
	}

	public void freeDog()
	{
		// The multiplier starts at zero, so the first call shows "x1".
		m_fCurrentMulti ++;
		if( MenuHandler.instance != null )
		{
			MenuHandler.instance.m_menuInGame.m_uiLabelMultiplier.text = "x" + m_fCurrentMulti;
		}
	}

    /// <summary>
    /// Returns the total calcFinalScore would reach, without touching any state. Example: score
    /// 300, distance 1234.6 rounding to 1235, and multiplier 2 adding 1000 give 2535; with the
    /// daily barrel factor of 1.5 the result is 3802 after truncation.
    /// </summary>
    public int preCalcScore()
    {
        // add running to the score
        int iScore = m_iScore;
        float fDis = NoahPlayer.instance.fFinalDis;
        iScore += Mathf.RoundToInt(fDis);
        iScore += (int)(this.m_iPrarieDogValue * this.m_fCurrentMulti);

        if (GameState.Instance.m_bXPBoostDailyBarrel)
        {
            iScore = (int)(m_fDailyBarrelMultiplier * iScore);
        }
        return iScore;
    }

    public int m_iPrarieDogValue = 500;

	public int iScoreWithoutDailyBarrelMultiplier
	{
		get
		{
			return m_iScoreWithoutDailyBarrelMultiplier;
		}
	}

	public void calcFinalScore()
	{
		Debug.Log("Score: calcFinalScore()");
		// seperate the values for the barn
		int iScoreCollectables = m_iScore;
		// Pearls keep only the collectable part, taken before the distance and multiplier bonus
		// are added.
		m_iPearls = iScoreCollectables;
		
		if( m_iPearls > GameState.Instance.m_iHighscorePearls )
		{
			GameState.Instance.m_iHighscorePearls = m_iPearls;
		}
		
		// add running to the score
		float fDis = NoahPlayer.instance.fFinalDis;
		if(fDis > GameState.Instance.m_fHighscoreDistance )
		{
			GameState.Instance.m_fHighscoreDistance = fDis;
		}
		m_iScore = iScoreCollectables + Mathf.RoundToInt(fDis);
		m_iScore += (int)(this.m_iPrarieDogValue * this.m_fCurrentMulti);
		// The total is stored before the daily barrel factor, so the unboosted value stays
		// readable through iScoreWithoutDailyBarrelMultiplier.
		m_iScoreWithoutDailyBarrelMultiplier = m_iScore;

		if( GameState.Instance.m_bXPBoostDailyBarrel ) //DailyBarrel multiplier
		{
			m_iScore = (int) (m_fDailyBarrelMultiplier * m_iScore);
		}

		// Compares against the logged-in user's best when a UserHandler exists, otherwise against
		// the locally stored highscore.
		if( m_iScore > ( UserHandler.instance != null ? UserHandler.instance.playerUser.m_iScore : GameState.Instance.m_iHighscore ) )
		{
			GameState.Instance.m_iHighscore = m_iScore;
            Debug.Log("local highscore");
            if (FB.IsLoggedIn)
            {
                FBHandler.instance.action(FBHandler.FBAction.SCORESUBMIT, null, string.Empty, m_iScore, null, ShopItem.ItemID.COUNT, null);
            }

            if (UserHandler.instance != null)
            {
                UserHandler.instance.playerUser.m_iScore = m_iScore;
                Debug.Log("userhandler highscore");
            }

            if (FriendScores.instance != null)
            {
                FriendScores.instance.recreateHighscore();
            }
		}
	
		if( UserHandler.instance != null )
		{
			float fXP;

			// Below m_iXPMin collectables, each collectable earns m_fXPMinMultiplier XP. At or
			// above it, XP is m_iXPMin plus the collectable count divided by a divisor lerped from
			// 10 toward 5 by the curve at count/1000. Example: 400 collectables with the curve at
			// 0.5 divide by 7.5, adding 53 for 153 XP.
			if( m_iCollectables < m_iXPMin )
			{
				fXP = m_iCollectables * m_fXPMinMultiplier;
			}
			else
			{
				fXP = m_iXPMin + ( (int)(m_iCollectables / Mathf.Lerp( m_iXPMaxRangedMultiplier, m_iXPMinRangedMultipleir, m_acXPMultiplier.Evaluate( m_iCollectables / m_fXPMax ) ) ) );
			}
			if( GameState.Instance.m_bXPBoosterActive )
			{
				fXP *= m_fXPBoostMultiplier;

			}

            // The first run replaces any computed or boosted XP with m_fFirstRunXP, though the
            // skin bonus below still applies to it.
            if (GameState.Instance.m_bFirstRun)
            {
                fXP = m_fFirstRunXP;
            }

            // The skin index that earns m_fXPBoostHippo is 6 in the regular app and 5 in the
            // premium app.
            if (!GameState.Instance.m_bPremiumApp)
            {
                if (GameState.Instance.m_iPlayerSkin == 6)
                {
                    fXP *= this.m_fXPBoostHippo;
                }
            }
            else
            {
                if (GameState.Instance.m_iPlayerSkin == 5)
                {
                    fXP *= this.m_fXPBoostHippo;
                }
            }

		    UserHandler.instance.playerUser.addXP( fXP );
		    Communicator.Instance.addXPTracking( fXP, GameState.Instance.m_bXPBoosterActive ); 
		}
        // Cleared whether or not XP was awarded.
        GameState.Instance.m_bFirstRun = false;
	}

    public int m_iXPMaxRangedMultiplier = 10;
    public int m_iXPMinRangedMultipleir = 5;
    public float m_fXPMinMultiplier = 1f;
    public float m_fXPMax = 1000f;
    
    public float m_fXPBoostHippo = 1.05f; // 5% bonus for hippo players
    
    public float m_fFirstRunXP = 200f;
    
	private void OnDestroy()
	{
		// Restores the normal texture so the shared material is not left in power mode once this
		// component is gone.
		m_matCollectable.mainTexture = m_texNormal;
	}
}
