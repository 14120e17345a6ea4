/*
 * Holds one beat position, its repeat settings and the command that TriggerOnMusic fires for it.
 */
using UnityEngine;

public class TriggerOnBeat : MonoBehaviour
{
    public int m_iBeat = 1;
    public int m_iMeasure = 4;
    public int m_iBar = 1;
    public int m_iBarMeasure = 1;
    public MiCommand m_miCommand;
}
