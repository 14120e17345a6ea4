// Stand-in for the NGUI 3.x UI library (Tasharen): SpringPanel, with only the members the game calls.
// SpringPanel.Begin springs a panel's object to a local position: each frame it covers the share 1 - e^(-strength * dt)
// of the way left (dt in real time), shifting the panel's clipOffset the other way so the clipped area stays in place;
// once there it stops and calls onFinished (set after Begin; each Begin clears it).
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	private float mLastRealtime;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null)
			sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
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

		Transform trans = transform;
		Vector3 v3Before = trans.localPosition;
		Vector3 v3After = Vector3.Lerp(v3Before, target, 1f - Mathf.Exp(-strength * fDelta));
		bool bArrived = (v3After - target).sqrMagnitude < 0.0001f;
		if (bArrived)
			v3After = target;
		trans.localPosition = v3After;

		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector2 v2Offset = panel.clipOffset;
			v2Offset.x -= v3After.x - v3Before.x;
			v2Offset.y -= v3After.y - v3Before.y;
			panel.clipOffset = v2Offset;
		}

		if (bArrived)
		{
			OnFinished finished = onFinished;
			enabled = false;
			if (finished != null)
				finished();
		}
	}
}
