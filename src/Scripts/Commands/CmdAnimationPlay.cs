/*
 * Plays an animation clip on an Animation component by cross-fade or plain play, optionally
 * picking a random clip and setting speed, start time and culling. When a follow-up command, a
 * temporarily added clip or changed culling needs handling, a coroutine waits for the clip to end,
 * triggers the follow-up and then undoes the changes.
 */
using UnityEngine;
using System.Collections;

public class CmdAnimationPlay : MiCommand
{
	public Animation		m_anim;
	public AnimationClip	m_animClip;
	public bool				m_bRandomAnimClip;
	public bool				m_bClipInAnimation 		= true;
	public AnimationClip[]	m_arRandomAnimClip;
	public float			m_fSpeedMulti			= 1.0f;
	
	private bool			m_bRemoveClip;
	public MiCommand 		m_miCommandAfterAnim;

	public bool				m_bSetAlwaysAnimate;
	private AnimationCullingType	m_eAnimationCullingType;

	public bool				m_bCrossFade			= true;
	public float			m_fCrossFadeTime		= 0.3f;

	public float			m_fOffset;

	public override void trigger( float _fOffset = 0)
	{
		if ( m_bRandomAnimClip)
		{
			// Overwrites m_animClip, so the rest of trigger and the coroutine use the picked clip.
			m_animClip = m_arRandomAnimClip[ Random.Range( 0, m_arRandomAnimClip.Length)];
		}


		if ( !m_bClipInAnimation && !m_anim.GetClip( m_animClip.name))
		{
			m_anim.AddClip( m_animClip, m_animClip.name);
			m_bRemoveClip = true;
		}

		if ( m_fSpeedMulti != 1.0f)
		{
			m_anim[ m_animClip.name].speed = m_fSpeedMulti;
		}

		if ( m_bSetAlwaysAnimate)
		{
			m_eAnimationCullingType			= m_anim.cullingType;
			m_anim.cullingType				= AnimationCullingType.AlwaysAnimate;
		}

		if ( m_bCrossFade)
		{
			if ( m_fOffset != 0)
			{
				m_anim[ m_animClip.name].time	= m_fOffset;
			}
			m_anim.CrossFade( m_animClip.name, m_fCrossFadeTime);
		}
		else
		{
			if ( m_fOffset != 0)
			{
				m_anim[ m_animClip.name].time	= m_fOffset;
			}
			m_anim.Play( m_animClip.name);
		}

		if ( m_miCommandAfterAnim || m_bRemoveClip || m_bSetAlwaysAnimate)
		{
			StartCoroutine( waitUntilAniFinished());
		}
	}

	IEnumerator waitUntilAniFinished()
    {
		// Waits the clip length divided by the speed, e.g. a 2 s clip at speed 0.5 waits 4 s.
		yield return new WaitForSeconds( m_animClip.length / m_fSpeedMulti);

		if ( m_miCommandAfterAnim)
		{
			m_miCommandAfterAnim.trigger();
		}

		yield return new WaitForSeconds( 0.3f);

		// The Animation can be destroyed during the waits.
		if ( m_anim != null)
		{
			if ( m_bRemoveClip)
			{
				m_anim.RemoveClip( m_animClip);
			}
			
			if ( m_bSetAlwaysAnimate)
			{
				m_anim.cullingType = m_eAnimationCullingType; 
			}
		}
    }
}
