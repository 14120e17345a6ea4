// Stand-in for the NGUI 3.x UI library (Tasharen): the helpers NGUITools and NGUIMath, with only the members the game
// calls (and the few the other NGUI stand-ins share).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class NGUITools
{
	// a copy of the prefab under the parent, at its origin, on the parent's layer
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// destroys the object; a GameObject leaves its parent at once, so that a grid laid out before the end of the frame
	// no longer counts it
	public static void Destroy(UnityEngine.Object obj)
	{
		if (obj == null)
			return;
		GameObject go = obj as GameObject;
		if (go != null)
			go.transform.parent = null;
		UnityEngine.Object.Destroy(obj);
	}

	internal static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null)
			return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null)
				return comp;
		}
		return null;
	}

	// the active children, ordered by name (children of the same name keep their order)
	internal static Transform[] GetActiveChildrenByName(Transform parent)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform t = parent.GetChild(i);
			if (t.gameObject.activeSelf)
				list.Add(t);
		}
		// OrderBy is stable
		return list.OrderBy(t => t.name, StringComparer.Ordinal).ToArray();
	}
}

public static class NGUIMath
{
	// the bounds of the active widgets under the transform (itself included), in the transform's own space
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo)
	{
		UIWidget[] arWidgets = relativeTo.GetComponentsInChildren<UIWidget>();
		if (arWidgets.Length == 0)
			return new Bounds(Vector3.zero, Vector3.zero);

		bool bFirst = true;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		for (int i = 0; i < arWidgets.Length; ++i)
		{
			UIWidget w = arWidgets[i];
			if (!w.enabled)
				continue;
			Vector2 v2Pivot = w.pivotOffset;
			float x0 = -v2Pivot.x * w.width;
			float y0 = -v2Pivot.y * w.height;
			float x1 = x0 + w.width;
			float y1 = y0 + w.height;
			Transform t = w.cachedTransform;
			Vector3[] arCorners = { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
			for (int c = 0; c < arCorners.Length; ++c)
			{
				Vector3 v3 = relativeTo.InverseTransformPoint(t.TransformPoint(arCorners[c]));
				if (bFirst)
				{
					b = new Bounds(v3, Vector3.zero);
					bFirst = false;
				}
				else
					b.Encapsulate(v3);
			}
		}
		return b;
	}
}
