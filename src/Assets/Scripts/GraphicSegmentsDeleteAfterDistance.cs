/*
 * Once per second, destroys this object when the player is at least the set distance ahead of it
 * along x.
 */
using UnityEngine;


public class GraphicSegmentsDeleteAfterDistance : MiBehaviour
{
	public int m_iDeleteAfterDistance = 300;
	private Transform transPlayer;
	
	// -------------------------------------------
	void Start()
	// -------------------------------------------
	{
		transPlayer = NoahPlayer.instance.trans;

		// A random first delay staggers the checks of many instances.
		InvokeRepeating("check", Random.Range(0.5f, 1f), 1);
	}
	
	// -------------------------------------------
	private void check()
	// -------------------------------------------
	{
		if(transPlayer.position.x - m_transThis.position.x >= m_iDeleteAfterDistance)
		   Destroy(gameObject);
	}
}
