/*
 * Holds a log message and a severity of normal, warning or error for a command.
 */
using UnityEngine;

public class CmdDebugLog : MiCommand
{
    public string m_strLog;

    public enum Type
    {
        normal = 0,
        warning,
        error
    }
    public Type m_eType = Type.normal;

    public override void trigger(float _fOffset = 0.0f)
    {
    }
}
