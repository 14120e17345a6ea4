// Stand-in for the NGUI 3.x UI library (Tasharen): ActiveAnimation and AnimationOrTween, with only the members the game
// calls. ActiveAnimation.Play plays a clip of an Animation forward or in reverse; when the clip has ended (a blank clip
// of length 0 ends on the next frame; a missing clip counts as ended) it sends `callWhenFinished` to `eventReceiver` and
// calls `onFinished`. While the game is paused (time scale 0) it moves the clip on in real time, so menus still animate.
using UnityEngine;

public static class AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Forward = 1
	}
}

public class ActiveAnimation : MonoBehaviour
{
	public delegate void OnFinished(ActiveAnimation anim);

	public GameObject eventReceiver;
	public string callWhenFinished;
	public OnFinished onFinished;

	private Animation mAnim;
	private string mClip;
	private int mStartFrame;
	private float mLastRealtime;

	public static ActiveAnimation Play(Animation anim, string clipName, AnimationOrTween.Direction playDirection)
	{
		ActiveAnimation aa = anim.GetComponent<ActiveAnimation>();
		if (aa == null)
			aa = anim.gameObject.AddComponent<ActiveAnimation>();

		AnimationState state = anim[clipName];
		if (state != null)
		{
			bool bForward = playDirection != AnimationOrTween.Direction.Reverse;
			// from the start, unless it stopped partway
			if (bForward && (state.time >= state.length || state.time < 0f))
				state.time = 0f;
			else if (!bForward && state.time <= 0f)
				state.time = state.length;
			state.speed = bForward ? Mathf.Abs(state.speed) : -Mathf.Abs(state.speed);
			anim.Play(clipName);
		}

		aa.mAnim = anim;
		aa.mClip = clipName;
		aa.mStartFrame = Time.frameCount;
		aa.mLastRealtime = Time.realtimeSinceStartup;
		aa.eventReceiver = null;
		aa.callWhenFinished = null;
		aa.onFinished = null;
		aa.enabled = true;
		return aa;
	}

	void Update()
	{
		float fNow = Time.realtimeSinceStartup;
		float fDelta = fNow - mLastRealtime;
		mLastRealtime = fNow;

		AnimationState state = mAnim != null ? mAnim[mClip] : null;
		if (state != null && state.enabled && Time.timeScale == 0f && Time.frameCount > mStartFrame)
		{
			// the engine does not move clips at time scale 0
			state.time += fDelta * state.speed;
			if ((state.speed >= 0f && state.time >= state.length) || (state.speed < 0f && state.time <= 0f))
			{
				state.enabled = false;
				state.time = 0f;
			}
		}

		bool bEnded = state == null || !state.enabled || (state.speed >= 0f ? state.time >= state.length : state.time <= 0f);
		if (Time.frameCount > mStartFrame && bEnded)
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
}
