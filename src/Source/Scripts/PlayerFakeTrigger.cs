/*
 * Forwards trigger hits to its PlayerFake. Layer 10 destroys the fake, while layer 9 and
 * BounceWall objects on layer 16 go to hitBarrel.
 */
using UnityEngine;

public class PlayerFakeTrigger : MonoBehaviour 
{
	public PlayerFake m_playerFake;

	private void OnTriggerEnter( Collider _col )
	{
		GameObject goOther = _col.gameObject;

		if( goOther.layer == 10 )
		{
			Destroy( m_playerFake.gameObject );
		}
		else if( goOther.layer == 9 )
		{
			m_playerFake.hitBarrel( _col );
		}
		else if( goOther.layer == 16 && goOther.GetComponent<BounceWall>() != null )
		{
			m_playerFake.hitBarrel( _col );
		}
     }

}
