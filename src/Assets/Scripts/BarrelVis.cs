/*
 * Plays a barrel's idle, shot and catch animations, spawns the shot effect and swaps itself for a
 * new skin instance. Both the shot and catch clips queue a crossfade back to idle, which Awake
 * sets to loop.
 */
using UnityEngine;


public class BarrelVis : MiBehaviour
{
	public Animation		m_anim;
	public AnimationClip	m_acIdle;
	public AnimationClip	m_acShot;
	public AnimationClip	m_acCatch;
	// ------------------------------
	public Renderer 		m_render;
	public GameObject		m_goPsShot;
	// ------------------------------

	public enum Anim
	{
		idle, shot, enter
	}
	
	// ------------------------------
	protected override void Awake()
	// ------------------------------
	{
		base.Awake();

		if(m_anim == null)
			return;
	
		// Looping idle keeps the barrel animating after a queued shot or catch return has
		// finished.
		m_anim[m_acIdle.name].wrapMode = WrapMode.Loop;
	}

	// ------------------------------------------
	public void playAni(Anim _anim, bool _bVisuals=true)
	// ------------------------------------------
	{
		switch(_anim)
		{
			case Anim.idle:
			   m_anim.Play(m_acIdle.name);
			   break;
			   
			case Anim.shot:
			   m_anim.Play(m_acShot.name);
			   m_anim.CrossFadeQueued(m_acIdle.name);
			   
				// Passing false animates the shot without spawning the particle object.
				if(_bVisuals)
				   createPsShot();
			   break;
			   
			case Anim.enter:
				m_anim.CrossFade(m_acCatch.name);
				m_anim.CrossFadeQueued(m_acIdle.name);
				break;
		}
	}
	// ------------------------------
	public void createPsShot()
	// ------------------------------
	{
		Instantiate(m_goPsShot, m_transThis.position, m_transThis.rotation);
	}
	// ------------------------------
	public BarrelVis changeSkin(GameObject _goSkin, Barrel _bar)
	// ------------------------------
	{
	   Transform transMy = transform;
	   // The new skin takes this object's position, rotation and parent, and then this object is
	   // destroyed. Callers must keep the returned component, because the old reference is gone.
	   GameObject goNew = Instantiate(_goSkin, transMy.position, transMy.rotation) as GameObject;
	   
	   BarrelVis barrelVisNew = goNew.GetComponent<BarrelVis>();
	   goNew.transform.parent = transMy.parent;
	
	   Destroy(gameObject);
	   
	   return barrelVisNew;
	}
}
