/*
 * Polls the left and right mouse buttons once per frame into static states that the static getters
 * read. Update only runs once the singleton GameObject exists, so Instance or init must be called
 * before any state changes; that object survives scene loads. Turning bAllowInput off forces both
 * states to Paused and stops Update from advancing them until it is turned back on.
 */
using UnityEngine;
using System.Collections;

public class MiInput : MonoBehaviour
{
	/// <summary>
	/// Down and Up each last one frame, at the press and at the release; LongPressed and LongUp are
	/// only produced by the timed updateBtnState overload.
	/// </summary>
	public enum ButtonState
	{
		Down,
		Pressed,
		LongPressed,
		Up,
		LongUp,
		NotPressed,
		Paused
	}

	public enum Button
	{
		MouseLeft,
		MouseRight
	}

	public static bool bAllowInput
	{
		get
		{
			return s_bAllowInput;
		}
		set
		{
			// Reset Input Values
			if(!value)
			{
				// When input resumes with the button still held, Paused goes straight to Pressed
				// with no Down frame; if the button is not held it goes to NotPressed.
				eMouseLeft = ButtonState.Paused;
				eMouseRight = ButtonState.Paused;
			}

			s_bAllowInput = value;
		}
	}
	
	public static MiInput Instance
	{
		get
		{
			// Lazily creates the singleton, so reading Instance is enough to start polling.
			if( s_instance == null )
				init();

			return s_instance;
		}
	}

	// functions ---
	public static void init()
	{
		// This check stops a second call from creating a duplicate input object.
		if( s_instance == null )
		{
			GameObject goInput = new GameObject("MiInput");
			s_instance = goInput.AddComponent<MiInput>();
			// Keeps the input object alive across scene loads, so the static states keep being
			// updated.
			DontDestroyOnLoad(s_instance);
			reconnectPad();
			updatePad();
		}
	}

	private static ButtonState enumToState( Button _btn )
	{
		switch(_btn)
		{
			case Button.MouseLeft:
				return eMouseLeft;
			case Button.MouseRight:
				return eMouseRight;
			default:
				return ButtonState.NotPressed;
		}
	}

	public static bool getButtonDown(Button _btn)
	{
		ButtonState eState = enumToState(_btn);

		// True only on the first frame of a press, not while the button is held.
		return eState == ButtonState.Down;
	}

	public static bool getButton(Button _btn)
	{
		ButtonState eState = enumToState(_btn);

		// True on every frame the button is held, including the first.
		return eState == ButtonState.Down	||
			eState == ButtonState.Pressed	||
			eState == ButtonState.LongPressed;
	}

	public static bool getButtonLongPressed(Button _btn)
	{
		ButtonState eState = enumToState(_btn);
		
		return eState == ButtonState.LongPressed;
	}

	public static bool getButtonUp(Button _btn)
	{
		ButtonState eState = enumToState(_btn);

		// Also accepts LongUp, so releasing after a long press counts as an ordinary release too.
		return eState == ButtonState.Up ||
			eState == ButtonState.LongUp;
	}

	public static bool getButtonUpLong(Button _btn)
	{
		ButtonState eState = enumToState(_btn);

		return eState == ButtonState.LongUp;
	}

	public static ButtonState getButtonState(Button _btn)
	{
		return enumToState(_btn);
	}

	// Unity methods ---
	void Update()
	{
		// While input is disallowed, the states stay Paused and no getter reports a press.
		if (!s_bAllowInput)
			return;

		// Unity numbers the mouse buttons 0 for left and 1 for right.
		updateBtnStateMouse(0, ref eMouseLeft);
		updateBtnStateMouse(1, ref eMouseRight);
	}

	// helper functions ---
	private static void updateBtnStateMouse(int _iMouseBtn, ref ButtonState _eT)
	{
		// Trace over four frames of held, held, released, released: Down, Pressed, Up, NotPressed.
		// This path never produces LongPressed or LongUp, so the long getters are never true for
		// mouse buttons.
		if(Input.GetMouseButton(_iMouseBtn))
		{
			if(_eT == ButtonState.Up	||
				_eT == ButtonState.NotPressed	||
				_eT == ButtonState.LongUp)
			{
				_eT = ButtonState.Down;
			}
			else
			{
				_eT = ButtonState.Pressed;
			}
		}
		else if(_eT == ButtonState.Down ||
				_eT == ButtonState.Pressed	)
		{
			_eT = ButtonState.Up;
		}
		else
		{
			_eT = ButtonState.NotPressed;
		}
	}

	private static void updateBtnState(string _strBtn, ref ButtonState _eT, ref float _fTime)
	{
		if(Input.GetButton(_strBtn))
		{
			if(_eT == ButtonState.Up	||
				_eT == ButtonState.NotPressed	||
				_eT == ButtonState.LongUp)
			{
				_eT = ButtonState.Down;
				// The press start is taken from real time, so the long-press threshold is not
				// affected by Time.timeScale.
				_fTime = Time.realtimeSinceStartup;
			}
			else if(Time.realtimeSinceStartup - c_fLongDownTresh > _fTime)
			{
				_eT = ButtonState.LongPressed;
			}
			else
			{
				_eT = ButtonState.Pressed;
			}
		}
		else if(_eT == ButtonState.Down ||
			_eT == ButtonState.Pressed	)
		{
			_eT = ButtonState.Up;
		}
		else if(_eT == ButtonState.LongPressed)
		{
			// A release after a long press gives LongUp, so getButtonUp and getButtonUpLong are
			// both true on that frame.
			_eT = ButtonState.LongUp;
		}
		else
		{
			_eT = ButtonState.NotPressed;
		}
	}

	// overload no long wanted
	private static void updateBtnState(string _strBtn, ref ButtonState _eT)
	{
		if(Input.GetButton(_strBtn))
		{
			if(_eT == ButtonState.Up	||
				_eT == ButtonState.NotPressed	||
				_eT == ButtonState.LongUp)
			{
				_eT = ButtonState.Down;
			}
			else
			{
				_eT = ButtonState.Pressed;
			}
		}
		else if(_eT == ButtonState.Down ||
			_eT == ButtonState.Pressed	)
		{
			_eT = ButtonState.Up;
		}
		else
		{
			_eT = ButtonState.NotPressed;
		}
	}

	private static void triggerToButton(bool _bTrigger, ref ButtonState _eT)
	{
		if(_bTrigger)
		{
			// LongUp is not counted as released here, so a trigger pulled right after LongUp goes
			// to Pressed with no Down frame; Paused does the same.
			if(_eT == ButtonState.Up	||
				_eT == ButtonState.NotPressed)
			{
				_eT = ButtonState.Down;
			}
			else
			{
				_eT = ButtonState.Pressed;
			}
		}
		else if(_eT == ButtonState.Down ||
				_eT == ButtonState.Pressed	)
		{
			_eT = ButtonState.Up;
		}
		else
		{
			_eT = ButtonState.NotPressed;
		}
	}

	public void shake(int _iControllerId, bool _bSmallMotor, float _fBigMotorStrength, float _fAfter, float _fDuration)
	{
		return;
	}

	public void shake(int _iControllerId, bool _bSmallMotor, float _fBigMotorStrength, float _fDuration)
	{
		return;
	}

	IEnumerator shakeCoro(int _iControllerId, bool _bSmallMotor, float _fBigMotorStrength, float _fAfter, float _fDuration)
	{
		yield return new WaitForSeconds(_fAfter);

		// after
		float fTime = 0;
		float fLastTime = Time.realtimeSinceStartup;
		if(_fAfter > 0)
		{
			while(fTime < _fAfter)
			{
				fTime += Time.realtimeSinceStartup -fLastTime;
				fLastTime = Time.realtimeSinceStartup;

				yield return null;
			}
		}

		//duration
		fTime = 0;
		fLastTime = Time.realtimeSinceStartup;

		while(fTime < _fDuration)
		{
			fTime += Time.realtimeSinceStartup -fLastTime;
			fLastTime = Time.realtimeSinceStartup;
			
			yield return null;
		}
	}

	private static void reconnectPad()
	{
		return;
	}

	private static void updatePad()
	{
		return;
	}

	public static bool bControllerAxesUsed()
	{
		return false;
	}

	const float c_fDPadButtonTresh = 0.75f;
	const float c_fTriggerTresh = 0.5f;
	/// <summary>
	/// Time in seconds that a button must be held before the timed overload reports LongPressed.
	/// </summary>
	const float c_fLongDownTresh = 0.2f;

	const float c_fScrollWheelTolerance = 0.1f;

	private static MiInput s_instance = null; // singleton magic

	private static bool s_bAllowInput = true;

	/// <summary>
	/// Both buttons start Paused, so the first Update moves them to Pressed or NotPressed and never
	/// to Down.
	/// </summary>
	private static ButtonState eMouseLeft = ButtonState.Paused;
	private static ButtonState eMouseRight = ButtonState.Paused;
}
