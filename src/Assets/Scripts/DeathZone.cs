/*
 * When something on the player layer enters this trigger, the player is damaged with this zone's
 * type and the optional hit command fires.
 */
using UnityEngine;

public class DeathZone : MonoBehaviour
{
	public enum Type
	{
		hit, die, offscreen, griffin
	}
	public Type m_eType;
	public MiCommand m_cmdOnHit;
	
	
	// ------------------------------
	private void OnTriggerEnter (Collider _col)
	// ------------------------------
	{
		if(_col.gameObject.layer == MiLayerMask.iPlayer)
		{
			NoahPlayer.instance.damage(m_eType);
			
			if(m_cmdOnHit != null)
				m_cmdOnHit.trigger();
		}
	}
}
