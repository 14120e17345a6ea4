/*
 * When the player enters this trigger, the code can move the game camera first. It then either
 * bounces the player along the wall's forward axis or, if a target is set, shoots the player
 * toward that target. An optional impact command fires last.
 */
using UnityEngine;

[RequireComponent (typeof (Collider))]
public class BounceWall : MiBehaviour
{
	public Collider		m_col;
	public MiCommand	m_cmdImpact;
	
	public Transform	m_transTargetPos;
	public Transform	m_transCamPos;
	
	Vector3 m_v3Dir;
	float m_fDis;
	public SfxInfo m_sfxInfo;
	
	//------------------------------------------
	protected override void Awake ()
	//------------------------------------------
	{
		base.Awake();
		
		// The direction and distance are computed only once, so moving the target after Awake has
		// no effect on shots.
		if(m_transTargetPos != null)
		{
			m_v3Dir = (m_transTargetPos.position-m_transThis.position).normalized;	
			m_fDis = Vector3.Distance( m_transThis.position, m_transTargetPos.position);
		}
	}

	// ------------------------------------------
	private void OnTriggerEnter(Collider _col)
	// ------------------------------------------
	{
		NoahPlayer player;

		if(_col.gameObject.layer == MiLayerMask.iPlayer)
		{
			if(m_transCamPos != null)
				CameraGame.instance.setNewPos(m_transCamPos.position);
		
			if( m_transTargetPos == null)
			{
				NoahPlayer.instance.bounceWall( m_transThis.forward, m_col, m_sfxInfo);
			}
			else
			{
				player = NoahPlayer.instance;
				player.m_playerVis.playerSounds.bounceWall(m_sfxInfo);
				// Snaps the player onto the wall first, so the shot starts from the point the
				// precomputed direction was measured from.
				player.setPlayerPos(m_transThis.position);	
				
				player.shot(m_transThis.position, m_v3Dir, m_fDis, true);
			}
			
			if(m_cmdImpact != null)
				m_cmdImpact.trigger();
		}
	}
}
