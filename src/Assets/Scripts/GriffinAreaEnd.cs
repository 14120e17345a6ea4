/*
 * Drives the griffin at an area's end. It shows a die animation from the start rotation, hides the
 * griffin, and plays hit animations facing a fixed hit rotation.
 */
using UnityEngine;

public class GriffinAreaEnd : MonoBehaviour
{
	public Animation m_anim;
	public AnimationClip m_acDie;
	public AnimationClip[] m_arAcHits ;
	public Transform m_transGriffin;
	private Quaternion m_quatStartRot;
	private Quaternion m_quatHit;
	
	

	private int m_iLastHitAni = - 1;

	// -------------------------
	void Start()
	// -------------------------
	{
		m_quatStartRot = m_transGriffin.rotation;
		m_quatHit = Quaternion.Euler(0, 270, 0);
	}
	// -------------------------
	public void playDieAni()
	// ------------------------
	{
		m_transGriffin.gameObject.SetActive(true);
		// Restores the rotation saved in Start, undoing the hit rotation.
		m_transGriffin.rotation = m_quatStartRot;
		m_anim.Play(m_acDie.name);
	} 
	// -------------------------
	public void playHideAni()
	// ------------------------
	{
		m_transGriffin.gameObject.SetActive(false);
	} 
	
	// -------------------------
	public void playHitAni()
	// ------------------------
	{
		m_transGriffin.rotation = m_quatHit;
		
		int newAni = Random.Range(0, m_arAcHits.Length);
		
		// Avoids playing the same hit clip twice in a row. With three clips, a repeat of 2 becomes
		// 0. With only one clip, the same clip always repeats.
		if(newAni == m_iLastHitAni)
		   newAni = (newAni+1) % m_arAcHits.Length;
		
		m_iLastHitAni = newAni;
		
		m_anim.Play(m_arAcHits[newAni].name); 
	}
}
