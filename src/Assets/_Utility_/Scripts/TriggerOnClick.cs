/*
 * Forwards each trigger to m_imCommand, or only the first one when m_bOnce is set.
 */
using UnityEngine;

public class TriggerOnClick : MiCommand {

	public MiCommand m_imCommand;
	public bool m_bOnce = false;

	bool m_bTriggered;

	public
	override void trigger(float _fOffset = 0) {

		if (!m_bOnce || !m_bTriggered) {
			m_imCommand.trigger();

			m_bTriggered = true;
		}
	}
}
