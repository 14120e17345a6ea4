/*
 * Scrolls a UIPanel's content upward to run credits, moving the transform up while shifting the
 * clip range down by the same amount, so the visible window stays fixed. Each frame the step is a
 * constant automatic speed plus a manual speed driven by the mouse wheel, dragging or the vertical
 * axis, and the manual part decays when there is no input. Scrolling back past the start snaps to
 * the start. Passing the end point either loops or, once, sends a message to a receiver. Disabling
 * the component resets it to the start.
 */
using UnityEngine;

[RequireComponent (typeof(UIPanel))]
public class CreditsScroll : MiBehaviour
{
	public bool  m_bScrollEnabled = true;
	
	/// <summary>
	/// Local-unit offsets: the start offset moves the content (and the clip the other way) before
	/// scrolling starts, and the end offset moves the finish point.
	/// </summary>
	public float m_fStartOffset = -50f;
	public float m_fEndOffset   =  50f;
	
	public bool  m_bScrollAutomatically        = true;
	public float m_fAutomaticScrollSpeed       = 120f;
	
	public bool  m_bScrollManually             = true;
	public float m_fManualScrollSpeed          = 120f;
	public float m_fManualSpeedMax             =  12f;
	public float m_fSlowFactor                 =   0.9f;
	/// <summary>
	/// A decaying speed below this absolute value is set to zero.
	/// </summary>
	const  float c_fDampTreshold               =   0.01f;
	public bool  m_bDragEnabled                = true;
	public float m_fDragSpeedMax               =  60f;

	public bool  m_bLoop;
	
	private float m_fStartPosY;
	private float m_fEndPosY;
	private float m_fAutomaticSpeed;
	private float m_fManualSpeed;
	
	private float m_fScrollWheelAxis;
	private float m_fScrollWheelFactor;
	
	private float m_fCurrentMousePosY;
	private float m_fLastMousePosY;
	private float m_fMouseDistanceY;
	/// <summary>
	/// Screen height captured on enable, used to normalise drag distances.
	/// </summary>
	private float m_fScreenHeight;
	
	private bool  m_bFinished;

	public GameObject m_goEventReceiverOnFinish;
	public string m_strFunctionOnFinish;
	
	private Vector3 m_v3ScrollPosition = Vector3.zero;
    private Vector3 m_v3StartPosition;
    private UIPanel m_uiPanelScrollArea;
    private Vector4 m_v4StartClipRange;
    private Vector4 m_v4ScrollClipRange;
	
	protected override void Awake()
	{
		base.Awake();
		
		m_uiPanelScrollArea = GetComponent<UIPanel>();
	}
	
	private void OnEnable()
	{
		m_fScreenHeight = Screen.height;
	}
	
	private void OnDisable()
	{
		resetCredits();
	}

	void Start()
	{
        // The values captured here are the ones resetCredits restores.
        m_v3StartPosition = m_transThis.localPosition;
		m_v3StartPosition.y += m_fStartOffset;
		m_v3ScrollPosition = m_v3StartPosition;
		
        m_v4StartClipRange = m_uiPanelScrollArea.clipRange;
		// The clip moves opposite to the content so the window stays in the same place on screen.
		m_v4StartClipRange.y -= m_fStartOffset;
		m_v4ScrollClipRange = m_v4StartClipRange;
		m_uiPanelScrollArea.clipRange = m_v4ScrollClipRange;
		
        // Example: content 2000 high, a clip 600 high and an end offset of 50 put the finish point
        // at 2350.
        m_fEndPosY = NGUIMath.CalculateRelativeWidgetBounds(m_transThis).size.y + (m_v4StartClipRange.w * 0.5f) + this.m_fEndOffset;
		
        m_fStartPosY = m_v3StartPosition.y;

        m_transThis.localPosition = m_v3StartPosition;
    }
    
    void Update()
    {
		if(m_bScrollEnabled)
		{
			scrollCredits();
		}
    }
	
	private void scrollCredits()
	{
		if(m_bScrollAutomatically)
		{
			// Automatic speed is given in units per second and scaled by delta time; the manual
			// speed is added as a per-frame amount.
			m_fAutomaticSpeed = m_fAutomaticScrollSpeed * Time.deltaTime;
		}
		else
		{
			m_fAutomaticSpeed = 0f;
		}
		
		if(m_bScrollManually)
		{
			//ScrollWheel
			
			if(Input.GetAxis("Mouse ScrollWheel") != 0)
			{
				// Wheel input accumulates, scaled to a 60 fps frame, and is clamped to [-1, 1] for
				// use as an axis.
				m_fScrollWheelFactor += Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * 60f;
				m_fScrollWheelAxis = Mathf.Clamp(m_fScrollWheelFactor, -1, 1);
			}
			else
			{
				if(Mathf.Abs(m_fScrollWheelFactor) > c_fDampTreshold)
				{
					// Decay per frame is m_fSlowFactor raised to the number of 60 fps frames that
					// have passed; at 30 fps that is 0.9^2 = 0.81 per frame.
					m_fScrollWheelFactor *= Mathf.Pow(m_fSlowFactor, Time.deltaTime * 60f);
					m_fScrollWheelAxis    = m_fScrollWheelFactor;
				}
				else
				{
					m_fScrollWheelFactor = 0f;
					m_fScrollWheelAxis   = 0f;
				}
			}
			
			// A new press resets the reference point and drops momentum, so the drag starts from
			// rest.
			if(Input.GetMouseButtonDown(0) && m_bDragEnabled)
			{
				m_fLastMousePosY = Input.mousePosition.y;
				
				m_fManualSpeed = 0f;
			}
			
			if(Input.GetMouseButton(0) && m_bDragEnabled)
			{
				m_fCurrentMousePosY = Input.mousePosition.y;
				
				m_fMouseDistanceY = m_fCurrentMousePosY - m_fLastMousePosY;
				
				if(m_fMouseDistanceY != 0)
				{
					// Drag distance is normalised to the screen height: 27 pixels on a 540-pixel
					// screen gives 50, within the default cap of ±60.
					m_fManualSpeed = Mathf.Clamp(m_fMouseDistanceY / m_fScreenHeight * 1000f, -this.m_fDragSpeedMax, this.m_fDragSpeedMax);
					
					// The reference point moves only when the mouse moves, so a mouse held still
					// keeps the last speed.
					m_fLastMousePosY = m_fCurrentMousePosY;
				}
			}
			else
			{
				// The wheel takes priority over the vertical axis; both change the manual speed by
				// m_fManualScrollSpeed per second against the input's sign, capped at
				// ±m_fManualSpeedMax.
				if(m_fScrollWheelAxis != 0)
				{
					m_fManualSpeed -= m_fManualScrollSpeed * Time.deltaTime * m_fScrollWheelAxis;
					m_fManualSpeed =  Mathf.Clamp(m_fManualSpeed, -m_fManualSpeedMax, m_fManualSpeedMax);
				}
				else if(Input.GetAxis("Vertical") != 0)
				{
					m_fManualSpeed -= m_fManualScrollSpeed * Time.deltaTime * Input.GetAxis("Vertical");
					m_fManualSpeed =  Mathf.Clamp(m_fManualSpeed, -m_fManualSpeedMax, m_fManualSpeedMax);
				}
				else
				{
					if(Mathf.Abs(m_fManualSpeed) > c_fDampTreshold)
					{
						m_fManualSpeed *= Mathf.Pow(m_fSlowFactor, Time.deltaTime * 60f);
					}
					else
					{
						m_fManualSpeed = 0f;
					}
				}
			}
		}
		else
		{
			m_fManualSpeed = 0f;
		}
		
		
		if(m_bScrollAutomatically || m_bScrollManually)
		{
	        m_v3ScrollPosition.y += m_fAutomaticSpeed + m_fManualSpeed;
	        m_v4ScrollClipRange.y -= m_fAutomaticSpeed + m_fManualSpeed;
	
	        // Scrolling below the start snaps back to the start position and clip and stops manual
	        // motion.
	        if(m_v3ScrollPosition.y < m_fStartPosY)
	        {
	            m_v3ScrollPosition = m_v3StartPosition;
	            m_v4ScrollClipRange = m_v4StartClipRange;
				
				m_fManualSpeed = 0f;
	        }
	
	        m_transThis.localPosition = m_v3ScrollPosition;
	        m_uiPanelScrollArea.clipRange = m_v4ScrollClipRange;
	
	        // m_bFinished keeps onFinish from firing on every frame; looping resets instead, so
	        // the end can be reached again.
	        if(m_v3ScrollPosition.y > m_fEndPosY && !m_bFinished)
			{
				onFinish();
			}
		}
	}

    private void resetCredits()
    {
        // Restores the position and clip from Start and clears the manual speed and the finished
        // flag; wheel momentum is not cleared.
        m_v4ScrollClipRange = m_v4StartClipRange;
		
		m_fManualSpeed = 0f;
		
        m_uiPanelScrollArea.clipRange = m_v4ScrollClipRange;
        m_transThis.localPosition = m_v3StartPosition;
        m_v3ScrollPosition = m_v3StartPosition;
		m_bFinished = false;
    }
	
	private void onFinish()
	{
		if(m_bLoop)
		{
			loop();
		}
		else
		{
			m_bFinished = true;
			
			// A missing receiver or function name only logs a warning, but m_bFinished is already
			// set, so the warning appears once.
			if(m_goEventReceiverOnFinish == null)
			{
				Debug.LogWarning("CreditsScroll is missing EventReceiverOnFinish!", gameObject);
			}
			else if(m_strFunctionOnFinish == string.Empty)
			{
				Debug.LogWarning("CreditsScroll is missing FunctionOnFinish!", gameObject);
			}
			else
			{	
				// DontRequireReceiver means a receiver without the named method raises no error;
				// this component is passed as the argument.
				m_goEventReceiverOnFinish.SendMessage(
		            this.m_strFunctionOnFinish,
		            this,
		            SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	private void loop()
	{
		resetCredits();
	}
}
