/*
 * Drives a progress bar's shader fill and can lift the bar and a collectable renderer in the draw
 * order so they render just before a chosen NGUI panel. Awake gives the bar its own material copy
 * and records that copy's render queue. updateProgress feeds the shader, and highlight either
 * starts a delayed queue change or restores the recorded queue and the collectable's shared
 * material.
 */
using System.Collections;
using UnityEngine;

public class ProgressBarSpecial : MonoBehaviour
{
	public MeshRenderer m_renderer;

	private Material m_mat;

	private int m_iRenderQueue;

	public Material m_matCollectable;

	public Renderer m_renderCollectable;

	public UIPanel PanelOfFrontUILayer;

	private void Awake()
	{
		// Cloning means queue and fill changes touch only this bar, not every renderer sharing the
		// asset material.
		m_mat = new Material(m_renderer.material);
		m_renderer.material = m_mat;
		// The starting queue is kept so highlight(false) can restore it.
		m_iRenderQueue = m_mat.renderQueue;
	}

	public void updateProgress(float _fFill, float _fSpeed)
	{
		// Fill goes in the x component and speed in y of the shader's _Fill vector; z and w stay
		// 0.
		m_mat.SetVector("_Fill", new Vector4(_fFill, _fSpeed, 0f, 0f));
	}

	public void highlight(bool _bHighlight)
	{
		if (_bHighlight)
		{
			StartCoroutine(highlightDelayed());
			return;
		}
		m_mat.renderQueue = m_iRenderQueue;
		// Putting the shared material back replaces the instance made when the coroutine read
		// .material, so the collectable returns to its default queue.
		m_renderCollectable.sharedMaterial = m_matCollectable;
	}

	private IEnumerator highlightDelayed()
	{
		// Waiting two frames gives NGUI time to rebuild its draw calls, so finalRenderQueue values
		// are current.
		yield return null;
		yield return null;
		UIDrawCall lastDrawCall = null;
		int i = 0;
		// The whole list is scanned, so the last matching draw call wins.
		while (i < UIDrawCall.activeList.size)
		{
			if (UIDrawCall.activeList[i].panel == PanelOfFrontUILayer)
			{
				lastDrawCall = UIDrawCall.activeList[i];
			}
			i++;
		}
		if (lastDrawCall != null)
		{
			// One below the panel's last draw call, e.g. 3010 gives 3009. Nothing changes if the
			// panel has no active draw call.
			m_mat.renderQueue = lastDrawCall.finalRenderQueue - 1;
			m_renderCollectable.material.renderQueue = lastDrawCall.finalRenderQueue - 1;
		}
	}
}
