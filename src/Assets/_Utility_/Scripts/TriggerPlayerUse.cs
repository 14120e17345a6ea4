/*
 * Forwards every trigger to m_imCommand and drops the offset argument.
 */
using UnityEngine;

public class TriggerPlayerUse : MiCommand {

	public MiCommand m_imCommand;

	public
	override void trigger(float _fOffset = 0) {

		m_imCommand.trigger();
	}
}
