/*
 * Fades an AudioSource to silence along a 0.2-second curve. If its clip is still the same
 * afterwards, it stops the source, then restores full volume one frame later.
 */
using UnityEngine;
using System.Collections;



public class FadeSfxInfo : MonoBehaviour {
	private const float	c_fFade = 0.2f;





private AnimationCurve m_animCurveFade;

void Awake() {
	m_animCurveFade = new AnimationCurve(
		new Keyframe( 0f,   0f),
	 	new Keyframe(c_fFade, 1f));
}

public IEnumerator fadeOut( AudioSource _as ) {
	
	float fTime = 0.0f;
	float fStart = _as.volume;
	
	AudioClip ac = _as.clip;

	// The loop ends early if another clip is assigned during the fade, and that clip is then left
	// playing.
	while (_as.volume > 0 && _as.clip == ac) {
		
		fTime += Time.deltaTime;
		
		_as.volume = Mathf.Lerp(fStart, 0.0f, m_animCurveFade.Evaluate(fTime) );	
           	
		yield return null;
	}
	
	if (_as.clip == ac) {
		_as.loop = false;
		_as.Stop();
	}
	yield return null;
	_as.volume = 1f;
}





}
