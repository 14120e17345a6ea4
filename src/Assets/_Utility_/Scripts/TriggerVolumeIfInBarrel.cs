/*
 * Fires one command when a collider enters this trigger volume and another when one leaves, but
 * only while the player is currently in a barrel. With m_bOnce set, whichever command fires first
 * disables the collider.
 */
using UnityEngine;



[RequireComponent(typeof(Collider))]
public class TriggerVolumeIfInBarrel : MonoBehaviour
{
	public MiCommand m_miCommand;
	public MiCommand m_miCommandOnLeave;
	public bool m_bOnce = true;

	private Collider m_collider;

	// interface //
	public Collider m_coll
	{
		get
		{
			return m_collider;
		}
	}

	//------------------------------------------------------ Unity Functions ------------------------------------------------------//

	private void Start()
	{
		m_collider = collider;
	}

	protected virtual void OnTriggerEnter(Collider _collider)
	{
		enter(_collider);
	}

	protected void enter(Collider _collider)
	{
		// enter and exit are separate from the Unity callbacks, so a subclass that overrides
		// OnTriggerEnter or OnTriggerExit can still reuse the same barrel check and once-only
		// rule.
		if (m_miCommand != null && NoahPlayer.instance.barrelCurrent != null)
		{
			m_miCommand.trigger(_collider);

			if (m_bOnce)
			{
				disable();
			}
		}
	}

	protected virtual void OnTriggerExit(Collider _collider)
	{
		exit(_collider);
	}

	protected void exit(Collider _collider)
	{
		if (m_miCommandOnLeave != null && NoahPlayer.instance.barrelCurrent != null)
		{
			m_miCommandOnLeave.trigger(_collider);

			if (m_bOnce)
			{
				disable();
			}
		}
	}

	//------------------------------------------------------ Functions ------------------------------------------------------//

	private void disable()
	{
		m_collider.enabled = false;
	}
}
