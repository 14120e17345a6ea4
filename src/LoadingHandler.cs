/*
 * The static s_eCurrentLoadingState moves from Finished through FadingIn, Loading and FadingOut
 * back to Finished. load fades the panel in, stores the callback, runs preLoad and then calls
 * Application.LoadLevel. OnLevelWasLoaded continues only while Loading: it runs the callback,
 * waits one frame and fades out. fadeOut is public and guarded by the Loading state, so a scene
 * may uncover itself first, and any later call does nothing.
 */
using UnityEngine;
using System;
using System.Collections;

// covers the screen, loads a scene, calls back and uncovers the new scene again.
// it lives through the scene loads it starts (DontDestroyOnLoad).
public class LoadingHandler : MonoBehaviour
{
	public enum LoadingState
	{
		Finished,
		FadingIn,
		Loading,
		FadingOut
	}

	private static LoadingHandler s_instance = null;
	public static LoadingHandler instance
	{
		get { return s_instance; }
	}

	private static LoadingState s_eCurrentLoadingState = LoadingState.Finished;
	public static LoadingState CurrentLoadingState
	{
		get { return s_eCurrentLoadingState; }
	}

	public UIPanel m_uiPanelFade;
	public float m_fFadeTime = 0.3f;

	private Action m_actionOnLoaded;

	void Awake()
	{
		s_instance = this;
		DontDestroyOnLoad(gameObject);
		MiTime.init();
	}

	public void load(string _strScene, Action _onLoaded = null)
	{
		StartCoroutine(loadCoro(_strScene, _onLoaded));
	}

	IEnumerator loadCoro(string _strScene, Action _onLoaded)
	{
		s_eCurrentLoadingState = LoadingState.FadingIn;
		yield return StartCoroutine(fade(0f, 1f));

		s_eCurrentLoadingState = LoadingState.Loading;
		m_actionOnLoaded = _onLoaded;
		preLoad();
		Application.LoadLevel(_strScene);
	}

	void OnLevelWasLoaded(int _iLevel)
	{
		if (s_eCurrentLoadingState == LoadingState.Loading)
		{
			StartCoroutine(loadedCoro());
		}
	}

	IEnumerator loadedCoro()
	{
		Action actionOnLoaded = m_actionOnLoaded;
		m_actionOnLoaded = null;
		if (actionOnLoaded != null)
		{
			actionOnLoaded();
		}

		// the scene's objects start first (a level builds its segments, then calls fadeOut itself)
		yield return null;
		fadeOut();
	}

	public void fadeOut()
	{
		if (s_eCurrentLoadingState == LoadingState.Loading)
		{
			StartCoroutine(fadeOutCoro());
		}
	}

	IEnumerator fadeOutCoro()
	{
		s_eCurrentLoadingState = LoadingState.FadingOut;
		yield return StartCoroutine(fade(1f, 0f));
		s_eCurrentLoadingState = LoadingState.Finished;
	}

	IEnumerator fade(float _fFrom, float _fTo)
	{
		float fTime = 0f;
		// With m_fFadeTime at zero the loop is skipped and the alpha is set to the target at once.
		while (fTime < m_fFadeTime)
		{
			m_uiPanelFade.alpha = Mathf.Lerp(_fFrom, _fTo, fTime / m_fFadeTime);
			yield return null;
			// Real time that ignores pause, so the fade still finishes while the time scale is 0.
			fTime += MiTime.fDeltaTime(MiTime.TimeMode.realDeltaTimeNoPause);
		}
		m_uiPanelFade.alpha = _fTo;
	}

	protected virtual void preLoad()
	{
	}
}
