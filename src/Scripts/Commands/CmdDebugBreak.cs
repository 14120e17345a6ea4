/*
 * A command whose trigger does nothing at all.
 */
using UnityEngine;

public class CmdDebugBreak : MiCommand
{
	public override void trigger( float _fOffset = 0)
	{
	}
}
