/*
 * Singleton that maps 0..1 viewport coordinates to GUI units; width and height are the negated
 * local position times two.
 */
using UnityEngine;

public class GUIPosHelperAnchorBottomLeft : MiBehaviour
{
static GUIPosHelperAnchorBottomLeft m_instance;
public static GUIPosHelperAnchorBottomLeft instance{ get{ return m_instance; } }
GameObject m_gobj;
public GameObject gobj{ get{ return m_gobj; } }

protected override void Awake()
{
	m_instance = this;
	base.Awake();
	m_gobj = gameObject;
}

public Vector3 viewPortToGUIPos(Vector3	_v3Pos)
{
	// A local x of -400 gives a width of 800, so viewport x 0.5 maps to 400.
	_v3Pos.x = transform.localPosition.x * _v3Pos.x * -2;
	_v3Pos.y = transform.localPosition.y * _v3Pos.y * -2;
	return _v3Pos;
}

public float fWidth()
{
	return transform.localPosition.x * -2;
}

public float fHeight()
{
	return transform.localPosition.y * -2;
}

void OnDestroy()
{
	m_instance = null;
}
}
