// Stand-in for the NGUI 3.x UI library (Tasharen): UIPanel, UIDrawCall and NGUI's BetterList, with only the members the
// game calls. A panel holds its alpha, depth and clip region; nothing is drawn. Each enabled widget under a panel has
// one draw call; draw calls take render queues from 3000 up in the order of their panels' depth.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public bool widgetsAreStatic = false;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;

	private float mAlpha = 1f;
	private int mDepth = 0;
	private Vector4 mClipRange = Vector4.zero;
	private Vector2 mClipOffset = Vector2.zero;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	// the clip region as set: center x, y and size z (width), w (height)
	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public Vector4 clipRange
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	// moving the panel shifts this the other way, so that the clipped area stays in place
	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	// the clip region with the clip offset applied
	public Vector4 finalClipRegion
	{
		get { return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w); }
	}

	public GameObject cachedGameObject
	{
		get { return gameObject; }
	}

	public Transform cachedTransform
	{
		get { return transform; }
	}
}

public class UIDrawCall : Object
{
	public enum Clipping
	{
		None,
		HardClip,
		AlphaClip,
		SoftClip
	}

	private static BetterList<UIDrawCall> mActiveList = new BetterList<UIDrawCall>();

	private UIWidget mWidget;
	private UIPanel mPanel;
	private Material mBaseMaterial;
	private Material mDynamicMaterial;

	internal UIDrawCall(UIWidget widget, UIPanel panel)
	{
		mWidget = widget;
		mPanel = panel;
	}

	public static BetterList<UIDrawCall> activeList
	{
		get { return mActiveList; }
	}

	public UIPanel panel
	{
		get { return mPanel; }
	}

	// the copy of the widget's material that is drawn
	public Material dynamicMaterial
	{
		get
		{
			Material mat = mWidget != null ? mWidget.material : null;
			if (mDynamicMaterial == null || !ReferenceEquals(mat, mBaseMaterial))
			{
				mBaseMaterial = mat;
				mDynamicMaterial = new Material(mat);
			}
			return mDynamicMaterial;
		}
	}

	// 3000 and up, in the order of the panels' depth, then of enabling
	public int finalRenderQueue
	{
		get
		{
			int iDepth = panelDepth(this);
			int iIndex = mActiveList.IndexOf(this);
			int iQueue = 3000;
			for (int i = 0; i < mActiveList.size; ++i)
			{
				int iOther = panelDepth(mActiveList[i]);
				if (iOther < iDepth || (iOther == iDepth && i < iIndex))
					++iQueue;
			}
			return iQueue;
		}
	}

	private static int panelDepth(UIDrawCall dc)
	{
		return dc.mPanel != null ? dc.mPanel.depth : 0;
	}
}

// NGUI's list with a public item count
public class BetterList<T>
{
	private List<T> mList = new List<T>();

	public int size
	{
		get { return mList.Count; }
	}

	public T this[int i]
	{
		get { return mList[i]; }
	}

	/// <summary>
	/// Add, Remove and IndexOf are internal here, while NGUI's BetterList has them public and keeps
	/// size as a public field.
	/// </summary>
	internal void Add(T item)
	{
		mList.Add(item);
	}

	internal bool Remove(T item)
	{
		return mList.Remove(item);
	}

	internal int IndexOf(T item)
	{
		return mList.IndexOf(item);
	}
}
