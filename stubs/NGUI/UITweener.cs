// Stand-in for the NGUI 3.x UI library (Tasharen): the tweens UITweener and TweenAlpha, with only the members the game
// calls. A playing tween moves its factor from 0 to 1 (PlayForward) or back to 0 (PlayReverse) over `duration` seconds
// of real time (so also while the game is paused), applies its value each frame, and on reaching the end
// disables itself, sends `callWhenFinished` to `eventReceiver` and calls `onFinished`.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public delegate void OnFinished(UITweener tween);

	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public OnFinished onFinished;

	private float mFactor = 0f;
	private bool mForward = true;
	private float mLastRealtime;

	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); }
	}

	public void PlayForward()
	{
		play(true);
	}

	public void PlayReverse()
	{
		play(false);
	}

	// back to the start of the way it plays (0 forward, 1 in reverse)
	public void Reset()
	{
		mFactor = mForward ? 0f : 1f;
	}

	// the value at the current factor is applied at once
	private void play(bool bForward)
	{
		mForward = bForward;
		enabled = true;
		OnUpdate(mFactor);
	}

	void OnEnable()
	{
		mLastRealtime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		float fNow = Time.realtimeSinceStartup;
		float fDelta = fNow - mLastRealtime;
		mLastRealtime = fNow;

		float fStep = duration > 0f ? fDelta / duration : 1f;
		mFactor = Mathf.Clamp01(mForward ? mFactor + fStep : mFactor - fStep);
		OnUpdate(mFactor);

		if ((mForward && mFactor >= 1f) || (!mForward && mFactor <= 0f))
		{
			GameObject goReceiver = eventReceiver;
			string strCall = callWhenFinished;
			OnFinished finished = onFinished;
			enabled = false;
			if (goReceiver != null && !string.IsNullOrEmpty(strCall))
				goReceiver.SendMessage(strCall, SendMessageOptions.DontRequireReceiver);
			if (finished != null)
				finished(this);
		}
	}

	// applies the tween's value at the factor (0: start, 1: end)
	protected abstract void OnUpdate(float factor);
}

// fades the alpha of the widget or panel on its object (or holds the value when there is none)
public class TweenAlpha : UITweener
{
	public float from = 0f;
	public float to = 1f;

	private float mAlpha = 1f;

	public float alpha
	{
		get
		{
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null)
				return widget.alpha;
			UIPanel panel = GetComponent<UIPanel>();
			if (panel != null)
				return panel.alpha;
			return mAlpha;
		}
		set
		{
			UIWidget widget = GetComponent<UIWidget>();
			UIPanel panel = GetComponent<UIPanel>();
			if (widget != null)
				widget.alpha = value;
			else if (panel != null)
				panel.alpha = value;
			else
				mAlpha = value;
		}
	}

	protected override void OnUpdate(float factor)
	{
		alpha = factor >= 1f ? to : (factor <= 0f ? from : from + (to - from) * factor);
	}
}
