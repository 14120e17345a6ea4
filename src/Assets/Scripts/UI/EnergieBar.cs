/*
 * Tracks the energy tokens held in GameState. Spending from full starts a refill clock, and Update
 * grants one token per elapsed interval. Sprites show the token count. A drop time equal to
 * GameState.s_dtRefTime means no refill is running, and it also hides the refill button.
 */
using System;
using UnityEngine;

public class EnergieBar : MiSingleton<EnergieBar>
{
public UISprite[] 	m_arEnergie;
public TriggerGroup[] m_arTGEnergyLost;
public UIButton m_uiButtonEnergieBar;
public UISprite m_uiSpriteAddEnergie;
public int m_iTimeToRefillInSeconds		= 5;	// how long takes one energy to refill in secondss
	TimeSpan m_tsTimeToNextEnergy;
static
	TimeSpan s_tsTimeToRefill;
public TimeSpan tsTimeToNextEnergy{ get { return m_tsTimeToNextEnergy;} }

void Start()
{
	updateEnergie();
}

protected override void Awake ()
{
	base.Awake();
	m_uiButtonEnergieBar.isEnabled = false;
	m_uiSpriteAddEnergie.enabled = false;
	// Built once from the inspector value; with the default 5 this is a 5 second interval.
	s_tsTimeToRefill = new TimeSpan(0,0,m_iTimeToRefillInSeconds);
}

public void updateEnergie()
{
	for(int i = 0; i < m_arEnergie.Length; i++)
	{
		// With energy 3 and five sprites, indices 0 to 2 are shown and 3 and 4 hidden.
		if(GameState.Instance.m_iEnergy > i)
			m_arEnergie[i].gameObject.SetActive(true);
		else
			m_arEnergie[i].gameObject.SetActive(false);
	}
}

public void completeRefill(bool _bSave = true)
{
	if(!GameState.Instance.m_bPremiumApp)
	{
		GameState.Instance.m_iEnergy = GameState.c_iMaxEnergy;	// full energy
		GameState.Instance.m_dtEnergieDropTime = GameState.s_dtRefTime;			// no time
		updateEnergie();
		if(_bSave)
			GameState.save(false);
	}
}

public void addEnergie(int _iEnergie = 1, bool _bSave = true)
{
	// Clamped at the maximum; reaching it stops the refill clock by resetting the drop time.
	GameState.Instance.m_iEnergy = Mathf.Min(GameState.Instance.m_iEnergy + _iEnergie, GameState.c_iMaxEnergy);
	if(GameState.Instance.m_iEnergy == GameState.c_iMaxEnergy)
		GameState.Instance.m_dtEnergieDropTime = GameState.s_dtRefTime;
	updateEnergie();
	if(_bSave)
		GameState.save(false);
}

public void reduceEnergie(int _iEnergie = 1)
{
	if(GameState.Instance.m_iEnergy == GameState.c_iMaxEnergy)						// if its the first energy token lost, start refill timer
		GameState.Instance.m_dtEnergieDropTime = DateTime.UtcNow;
	int iEnergy = GameState.Instance.m_iEnergy;						// store energy for sound
	GameState.Instance.m_iEnergy = Mathf.Max(GameState.Instance.m_iEnergy - _iEnergie, 0);

	// The sound is indexed by the new energy, so dropping from 3 to 2 plays entry 2; nothing plays
	// when already empty.
	if(iEnergy > 0)						// play energy lost sound
		m_arTGEnergyLost[GameState.Instance.m_iEnergy].trigger();
	
	updateEnergie();
	GameState.save(false);
}

public void updateRefillTime()
{
	if(GameState.Instance.m_dtEnergieDropTime != GameState.s_dtRefTime)
	{
		if(!m_uiButtonEnergieBar.isEnabled && Tutorial.instance.eState == Tutorial.State.off)
		{
			m_uiButtonEnergieBar.isEnabled = true;
			m_uiSpriteAddEnergie.enabled = true;
		}
		
		TimeSpan tsDiff = DateTime.UtcNow.Subtract(GameState.Instance.m_dtEnergieDropTime);
		// Consumes whole intervals from the elapsed time: 12 s elapsed with a 5 s interval grants
		// two tokens and moves the drop time forward 10 s, leaving 2 s of progress. Stops early
		// once full.
		while(tsDiff >= TimeSpan.Zero)
		{
			tsDiff = tsDiff.Subtract(s_tsTimeToRefill);
			if(tsDiff >= TimeSpan.Zero)
			{
				GameState.Instance.m_dtEnergieDropTime = GameState.Instance.m_dtEnergieDropTime.Add(s_tsTimeToRefill);
				addEnergie(1);
				if(GameState.Instance.m_iEnergy == GameState.c_iMaxEnergy)
				{
					GameState.Instance.m_dtEnergieDropTime = GameState.s_dtRefTime;
					tsDiff = TimeSpan.Zero;
				}
			}
		}
		// Time left until the next token, e.g. 5 s interval minus 2 s progress gives 3 s.
		m_tsTimeToNextEnergy = s_tsTimeToRefill.Subtract(DateTime.UtcNow.Subtract(GameState.Instance.m_dtEnergieDropTime));
	}
	else
	{
		if(m_uiButtonEnergieBar.isEnabled)
		{
			m_uiButtonEnergieBar.isEnabled = false;
			m_uiSpriteAddEnergie.enabled = false;
		}	
	}
}

void Update()
{
	updateRefillTime();
}
}
