/*
 * Forwards one of four actions, chosen by m_eMode, to a MiTween when triggered.
 */
using UnityEngine;

public class CmdMiTween : MiCommand
{
	public MiTween 							m_miTween;
	public Mode 							m_eMode;
	public float							m_fDuration = 1.0f;
	public float 							m_fSpeed = 1.0f;
	public float 							m_fDurationOut = 1.0f;
	public float 							m_fSpeednOut = 1.0f;
	public bool 							m_bOverrideValues;
	public MiTween.Style 					m_eStyle;
	public float 							m_fDelayStart;
	public float 							m_fDelayBetween;
	public bool 							m_bUseSpeed;
	public bool 							m_bUseOutCurve;

	/// <summary>
	/// Selects which MiTween method trigger calls.
	/// </summary>
	public enum Mode
	{
		play,
		reverse,
		pause,
		stop
	}

	public override void trigger( float _fOffset = 0)
	{
		switch( m_eMode)
		{
			case CmdMiTween.Mode.play:
			{
				// With override on, the fields of this command replace the tween's own settings
				// for this play; the trigger offset is passed on in both cases.
				if ( m_bOverrideValues)
				{
					m_miTween.play( _fOffset, m_fDuration, m_fDelayStart, m_fDelayBetween, m_eStyle, m_bUseOutCurve, m_fDurationOut, m_bUseSpeed, m_fSpeednOut);
				}
				else
				{
					m_miTween.play( _fOffset);
				}

				break;
			}

			case CmdMiTween.Mode.reverse:
			{
				m_miTween.reverse();
				break;
			}

			case CmdMiTween.Mode.pause:
			{
				m_miTween.pause();
				break;
			}

			case CmdMiTween.Mode.stop:
			{
				m_miTween.stop();
				break;
			}

			default:
			{
				break;
			}
		}
	}
}
