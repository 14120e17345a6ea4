/*
 * A coroutine checks Time.timeScale each frame; when it changes to a nonzero value, every particle
 * system in m_arPs gets playbackSpeed 1/timeScale, e.g. 0.5 gives 2.
 */
using UnityEngine;
using System.Collections;

public class ParticlePlayIgnoreTimeScale : MonoBehaviour
{
	public ParticleSystem[] 	m_arPs;

	float m_fLastTimeScale;
	IEnumerator Start()
	{
		m_fLastTimeScale = Time.timeScale;
		while(true) 
		{
			if(Time.timeScale != m_fLastTimeScale && Time.timeScale != 0.0f)
			{
				float fPlaybackSpeed = 1.0f / Time.timeScale;
				for(int i=0;i<m_arPs.Length;i++)
				{					
					m_arPs[i].playbackSpeed = fPlaybackSpeed;
				}
			}
			m_fLastTimeScale = Time.timeScale;
			yield return null;
		}
	}
}
