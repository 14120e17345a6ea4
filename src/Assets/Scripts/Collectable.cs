/*
 * Makes a pickup fly to the player when touched. A pearl then continues as a UI object to the
 * pearl counter before it is scored. collect turns off physics and starts flyToPlayer. That
 * routine plays the sound, reparents the pickup to the bottom-left GUI anchor, starts the trail,
 * adds score, plays the menu particle, and destroys the parent once the trail has faded. Static
 * counters shared by all instances limit collect sounds per frame and particles per unit of time.
 */
using UnityEngine;
using System.Collections;

public class Collectable : MiBehaviour
{
	/// <summary>
	/// When the world flight brings the pickup within this distance of the player, the flight ends.
	/// </summary>
	private const float c_fMinDisToPlayer = 0.9f;
	/// <summary>
	/// Same cut-off for the UI flight, measured in the anchor's local units.
	/// </summary>
	private const float c_fMinDisToUI = 0.1f;
	private const float c_fToScreenZ = 10;
	/// <summary>
	/// A collect particle is skipped if the previous one started less than this many seconds ago.
	/// </summary>
	private const float c_fMinParticleTime = 0.1f;
	/// <summary>
	/// A sound plays only when more than three frames have passed since the last one, so at most
	/// one plays every four frames across all pickups.
	/// </summary>
	private const int c_iMinSoundFrame = 3;
	
	public Collider m_col;
	public Rigidbody m_rigid;
	public MiCommand m_cmdOnEnter;
	public MiCommand m_cmdOnEnterPowerMode;
	// ------------------------------
	public AnimationCurve m_acFly;
	public float m_fSpeed = 1;
	public float m_fSpeedUI = 4;
	private int m_iValue = 1;
	public GameObject m_goParent;
	public Renderer m_render;
	public int m_iAmount = 1;
	public Type m_eType;
	public ParticleCollect m_eParticleCollect;
	public ParticleSystem m_psPowerMode;
	public bool m_bFillSpecialBar = true;
	public GameObject m_goTrail;
	public TrailRenderer m_trailRenderer;
	public GameObject m_goTrailSpecialMode;
	public TrailRenderer m_trailSpecialMode;
	public float m_fTrailStayTime = 0.2f;
	private Camera m_Cam;

	public enum Type
	{
		pearl, premium, magnet, godmode, special
	}
	
	/// <summary>
	/// Shared by every pickup so that many pickups collected at once do not stack their sounds.
	/// </summary>
	private static int s_iLastSoundFrame = -1;
	
	public enum ParticleCollect
	{    psCollect,    psCollectPowerMode,    psCollectSpecial,    psCollectSpecialPowerMode,    notdef};//adding new values at the end to prevent loading the wrong particle

	private static float s_fLastParticleTime = 0 ;
	private bool m_bPowerMode;
	// ------------------------------
	void Start()
	// ------------------------------
	{
		if(m_eType == Type.pearl && Score.instance != null)
			Score.instance.registerCollectable(this);

		// Each instance's Start clears the shared throttles, so the next sound and particle after
		// a spawn can play at once.
		s_fLastParticleTime = 0 ;
		s_iLastSoundFrame =  -1;
		
		m_transThis.rotation = Quaternion.Euler(-90,0,0);
	}
	
	// ------------------------------
	private void OnTriggerEnter (Collider _col)
	// ------------------------------
	{
		collect(false);
		
		// The current power mode decides which command runs. Only the matching one fires.
		if(m_bPowerMode == false && m_cmdOnEnter)
			m_cmdOnEnter.trigger();
		else if (m_bPowerMode == true && m_cmdOnEnterPowerMode)
			m_cmdOnEnterPowerMode.trigger();
	}
	// ------------------------------
	public void collect(bool _bGriffinGame)
	// ------------------------------
	{      
		// Turning off the collider and the physics stops further triggers and keeps gravity from
		// fighting the scripted flight.
		if(m_col)
		   m_col.enabled = false;

		if(m_rigid)
		{
			m_rigid.isKinematic = true;
			m_rigid.useGravity = false;
		}
		
		StartCoroutine( flyToPlayer(_bGriffinGame));
	}
	// ------------------------------
	public void startPowerMode(bool _bOn)
	// ------------------------------
	{
		// On flagged devices the power mode flag also stays unchanged, because the return comes
		// before it is set.
		if(SupportedDevicesFlags.collectableParticleNotOnDevice())
			return;

		m_bPowerMode = _bOn;
		
		if(m_psPowerMode == null)
			return;
			
		// An invisible pickup does not start its effect here. OnBecameVisible starts it later.
		if(_bOn && m_render.isVisible)
		{
			m_psPowerMode.gameObject.SetActive(true);
			m_psPowerMode.Play();
		}
		else
		{
			m_psPowerMode.Stop();
			m_psPowerMode.gameObject.SetActive(false);
		}
	}
	
	// ------------------------------
	private IEnumerator flyToPlayer(bool _bGriffinMiniGame)
	// ------------------------------
	{
		NoahPlayer player = NoahPlayer.instance;
		Vector3 v3StartPos = m_transThis.position;
		float fTime = 0;
		// Flight length is the time of the curve's last key. With m_fSpeed 2, the Lerp factor
		// reaches 1, and the pickup reaches the player, after 0.5 seconds.
		float fFlyTime = m_acFly[m_acFly.length-1].time;
		
		Transform transPlayer = player.trans;
		Vector3 v3PosPlayer ;			

		// In the griffin minigame the world flight is skipped entirely.
		while (fTime < fFlyTime && !_bGriffinMiniGame) 
		{ 
			fTime += Time.deltaTime * m_fSpeed;
			
			v3PosPlayer = transPlayer.position;
			// The player's position is read again each frame, so the pickup homes in on a moving
			// player.
			m_transThis.position = Vector3.Lerp(v3StartPos, v3PosPlayer, fTime);   
	   
   			if(Vector3.Distance(v3PosPlayer, m_transThis.position) < c_fMinDisToPlayer)
   				break;
   			
			yield return null;
		}

		// animate to pearls in UI
		if(MenuHandler.instance != null && m_eType == Type.pearl)
		{
			if(Time.frameCount > s_iLastSoundFrame + c_iMinSoundFrame)
			{
				s_iLastSoundFrame = Time.frameCount;
				
				if(SpecialBar.bSepcialMode)
					player.m_playerVis.playerSounds.collectPowerMode();
				else
					player.m_playerVis.playerSounds.collectNormal();
			}
			
			if(m_psPowerMode)
			{
				m_psPowerMode.Stop();
				m_psPowerMode.Clear();
			}
			
			m_transThis.parent = GUIPosHelperAnchorBottomLeft.instance.trans;
			// Maps the world position to the viewport and then into the anchor's local space, so
			// the UI flight starts where the pickup was on screen.
			m_transThis.localPosition = GUIPosHelperAnchorBottomLeft.instance.viewPortToGUIPos( CameraGame.instance.m_cam.WorldToViewportPoint(m_transThis.position));
			
			if(MiSingleton<CollectableUIHandler>.instance)
				MiSingleton<CollectableUIHandler>.instance.registerCollectable(this);

			// to avoid the collectable being seen by the game camera.
			m_transThis.gameObject.layer = (int)MiLayer.UI;

			// Any particle type other than the plain one gets twice the x and z scale, 180 instead
			// of 90.
			if(m_eParticleCollect != ParticleCollect.psCollect)
				m_transThis.localScale = new Vector3(180,100,180);

			else
				m_transThis.localScale = new Vector3(90, 100, 90);
			
			v3StartPos = m_transThis.localPosition;
			fTime = 0;
			fFlyTime = m_acFly[m_acFly.length-1].time;
			
			v3PosPlayer = MenuInGame.v3Pearls;

			// so the first trailrenderer position is already near to the menuitempos.
			StartCoroutine (activateTrail());

			while (fTime < fFlyTime) 
			{ 
				fTime += Time.deltaTime * m_fSpeedUI;
				
				Vector3 v3NewPos = Vector3.Lerp(v3StartPos, v3PosPlayer, fTime);
				// The curve adds a vertical arc on top of the straight lerp toward the counter.
				v3NewPos.y += m_acFly.Evaluate(fTime);
				
				m_transThis.localPosition = v3NewPos;
				
				if( Vector3.Distance(v3PosPlayer, m_transThis.localPosition) < c_fMinDisToUI)
					break;
					
				yield return null;
			}
		}
	
		switch(m_eType)
		{
			case Type.pearl:
				Score.instance.collectCollectable(m_iValue, m_iAmount, m_bFillSpecialBar);
				break;
			}
	
		// Particle choice: the griffin minigame always uses the special particle, and otherwise
		// the pickup's own type is used.
		if(MenuHandler.instance != null && Time.time > s_fLastParticleTime + c_fMinParticleTime)
		{
			s_fLastParticleTime = Time.time;
	
			if(_bGriffinMiniGame)
			   MenuHandler.instance.m_menuInGame.playParticleCollect(ParticleCollect.psCollectSpecial);
			 else
				 MenuHandler.instance.m_menuInGame.playParticleCollect(m_eParticleCollect);
		}
		
		// The trail's lifetime is set to the stay time, and the routine waits that long, so the
		// trail fades out before the parent is destroyed.
		m_trailRenderer.time = m_fTrailStayTime;
		m_trailSpecialMode.time = m_fTrailStayTime;
		
		yield return new WaitForSeconds(m_fTrailStayTime);
		
		Destroy(m_goParent);
		
		yield break;	
	}
	
	IEnumerator activateTrail()
	{
		if(SupportedDevicesFlags.collectableParticleNotOnDevice())
			yield break;

		if(SpecialBar.bSepcialMode)
		{
			// The trail time is zeroed for one frame, then restored before the trail object is
			// shown.
			float fTime = m_trailSpecialMode.time;
			m_trailSpecialMode.time = 0;
			yield return null;
			m_trailSpecialMode.time = fTime;
			
			m_goTrailSpecialMode.SetActive(true);
		}
		else
		{
			float fTime = m_trailRenderer.time;
			m_trailRenderer.time = 0;
			yield return null;
			m_trailRenderer.time = fTime;
			
			m_goTrail.SetActive(true);
		}
	}
	
	
	// ------------------------------
	private void OnBecameVisible()
	// ------------------------------
	{
		if(m_psPowerMode == null)
			return;

		// The effect appears only while power mode is on, which matches startPowerMode skipping
		// pickups that are off screen.
		if(m_bPowerMode)
		{
			m_psPowerMode.gameObject.SetActive(true);
			m_psPowerMode.Play();
		}
	}
	// ------------------------------
	private void OnBecameInvisible()
	// ------------------------------
	{
		if(m_psPowerMode == null)
			return;
		
		// Deactivating the effect while off screen leaves the flag set, so OnBecameVisible can
		// show it again.
		if(m_bPowerMode)
			m_psPowerMode.gameObject.SetActive(false);	
	}
}
