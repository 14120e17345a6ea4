/*
 * Sets a renderer's material color to a target, at once or blended over m_fLerpTime seconds by a
 * coroutine.
 */
using UnityEngine;
using System.Collections;

public class CmdMaterialChangeColor : MiCommand 
{
	public Renderer 					m_render;
	public Color						m_color;
	public bool							m_bLerp;
	public AnimationCurve				m_animCurveColorLerp;
	public float						m_fLerpTime					= 0.5f;

	public override void trigger( float _fOffset = 0)
	{
		// Renderer.material yields this renderer's own material instance, so other users of the
		// shared material keep their color.
		Material mat = m_render.material;
		Color targetColor = m_color;

		if ( m_bLerp)
		{
			StartCoroutine( lerpColor( mat, targetColor));
		}
		else
		{
			mat.color = targetColor;
		}
	}

	private IEnumerator lerpColor( Material _mat, Color _targetColor)
	{
		float fCurrTime 		= 0.0f;
		Color startColor 		= _mat.color;

		while ( fCurrTime <= m_fLerpTime)
		{
			fCurrTime			+= Time.deltaTime;

			float fEvaValue = 0.0f;
			// Without curve keys the blend is linear: m_fLerpTime 0.5 and deltaTime 0.1 give
			// factors 0.2, 0.4 and so on.
			if (m_animCurveColorLerp.length == 0)
			{
				fEvaValue = fCurrTime / m_fLerpTime;
			}
			else
			{
				fEvaValue = m_animCurveColorLerp.Evaluate( fCurrTime / m_fLerpTime);
			}

			Color currColor 	= Color.Lerp( startColor, _targetColor, fEvaValue);
			_mat.color 			= currColor;

			yield return null;
		}

		// The last step seldom lands on exactly 1, so the target is set at the end.
		_mat.color 				= _targetColor;
	}
}
