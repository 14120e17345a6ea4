/*
 * Plays a randomly chosen happy animation and snaps this object to the happy marker's position,
 * rotation and scale.
 */
using UnityEngine;


public class DogAreaEnd : MiBehaviour
{
	public Animation 		m_anim;
	public AnimationClip[]	m_acHappy;
	
	public Transform		m_transHappyPos;

	// ------------------------------
	public void playHappyAni()
	// ------------------------------
	{
		// Integer Random.Range excludes the maximum, so any clip index can be picked.
		m_anim.Play(m_acHappy[Random.Range(0, m_acHappy.Length)].name);
		
		m_transThis.position= m_transHappyPos.position;
		m_transThis.rotation= m_transHappyPos.rotation;
		m_transThis.localScale= m_transHappyPos.localScale;
	} 
}
