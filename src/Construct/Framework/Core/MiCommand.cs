/*
 * Base for commands that subclasses override through trigger(float); the collider overload stores
 * the collider first, and m_bAtStart fires the command in Start.
 */
using UnityEngine;

public class MiCommand : MiBehaviour
{
	public bool m_bAtStart = false;

	protected Collider m_collider;

	public virtual void Start()
	{
		if (m_bAtStart)
		{
			trigger();
		}
	}

	public virtual void trigger(float _fOffset = 0.0f)
	{
	}

	public void trigger(Collider _collider, float _fOffset = 0.0f)
	{
		m_collider = _collider;
		trigger(_fOffset);
	}
}
