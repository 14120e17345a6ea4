/*
 * Tracks the player's XY distance to this trigger's centre while the player is inside it. When the
 * player is in a barrel and either comes within the radius or starts moving away, it grants extra
 * perfect time and destroys itself. The component stays disabled, so Update does not run, except
 * between trigger entry and exit.
 */
using UnityEngine;


public class CheckPerfectRun : MiBehaviour
{
	public float		m_fRadius = 0.5f;
	public float		m_fExtraTime;
	public bool			m_bFakePlayer = true;		
	public GameObject 	m_goPlayerFake;
	
	float 		m_fLastDistance;
	NoahPlayer	m_player;
	Vector3 	m_v3LastPos;
	
	// ------------------------------
	protected override void Awake()
	// ------------------------------
	{
		base.Awake();
		
		enabled = false;
	}
	// ------------------------------
	private void OnTriggerEnter (Collider _col)
	// ------------------------------
	{
		m_player = NoahPlayer.instance;
		m_fLastDistance = Vector2.Distance(MiMath.v2XY(m_player.trans.position), MiMath.v2XY(m_transThis.position));
		m_v3LastPos = m_player.trans.position;
		
		enabled = true;
	}
	// ------------------------------
	private void OnTriggerExit(Collider _col)
	// ------------------------------
	{
		m_player = null;
		enabled = false;
	}
	// ------------------------------
	private void Update()
	// ------------------------------
	{
		if(m_player != null)
		{
			float dis = Vector2.Distance(MiMath.v2XY(m_player.trans.position), MiMath.v2XY(m_transThis.position));
			
			if(m_player.barrelCurrent != null)
			{
				// A growing distance means the closest point has passed, for example last 0.8 and
				// now 0.9.
				if( dis < m_fRadius || dis > m_fLastDistance)
				{
					// In autoplay, the player is placed along its last step at a length of last
					// distance minus radius from the previous position.
					if(m_player.m_bAutoPlay && m_fLastDistance != dis)
						m_player.trans.position = m_v3LastPos + (m_player.trans.position-m_v3LastPos).normalized * (m_fLastDistance-m_fRadius);
					
					m_player.perfectTimer(m_fExtraTime);
					Destroy(gameObject);
					
					m_player = null;
				}
			}
			
			m_fLastDistance = dis;
			
			if(m_player != null)
				m_v3LastPos = m_player.trans.position;
		}
	}
}
