// Stand-in for the NGUI 3.x UI library (Tasharen): UIButton, UIScrollView, UIDragScrollView, UIAnchor, UIRoot,
// UICamera and UIFont, with only the members the game calls. Nothing is drawn and no touch reaches the UI here (the host's
// `press` calls a button's method directly), so UICamera.lastHit stays empty.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	private bool mEnabled = true;

	// a disabled button takes no touch: its collider is off
	public bool isEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			return enabled && (col != null ? col.enabled : mEnabled);
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null)
				col.enabled = value;
			mEnabled = value;
		}
	}
}

public class UIScrollView : MonoBehaviour
{
}

public class UIDragScrollView : MonoBehaviour
{
}

public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center
	}
}

public class UIRoot : MonoBehaviour
{
	// UI units per screen pixel under the object's root: 1, the UI is laid out for the screen's own height
	public static float GetPixelSizeAdjustment(GameObject go)
	{
		return 1f;
	}
}

public class UICamera : MonoBehaviour
{
	// what the last touch hit on the UI
	public static RaycastHit lastHit;
}

public class UIFont : MonoBehaviour
{
}
