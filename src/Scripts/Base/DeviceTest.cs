using UnityEngine;
using System.Collections;

/// <summary>
/// Classifies the device as High, Middle or Low by running the CPU benchmark and then the GPU
/// benchmark, each at up to two loads.
/// </summary>
public class DeviceTest : MiSingleton<DeviceTest> {

	public GameObject m_goBenchmarkParent;

	// device bounds and test data
	#region test settings
	private int 		m_iCPUTestruns 		= 10;
	/// <summary>
	/// Indexed by m_iActTestrun: 0 is the light load, 1 the heavy load. Same for m_iGPUSpheres.
	/// </summary>
	private int[] 	m_iMathTests		= {10000, 25000};
		
	private int 		m_iGPUTestframes 	= 5;
	private int[]	m_iGPUSpheres 		= {200, 500};

	/// <summary>
	/// Framerate thresholds in frames per second.
	/// </summary>
	private float 	m_fCPUThresholdLow	 	= 20.0f;
	private float 	m_fCPUThresholdMiddle 	= 25.0f;
	private float 	m_fGPUThresholdLow	 	= 13.0f;
	private float 	m_fGPUThresholdMiddle 	= 20.0f;
	#endregion

	#region private members and const
	/// <summary>
	/// Shared by the CPU and GPU phases. It must be 0 when each phase begins, so it is reset after
	/// every second run.
	/// </summary>
	private int 				m_iActTestrun = 0;

	private CPUTest 			m_cpuTest;
	private GPUTest 			m_gpuTest;
	
	private eDeviceGroup		m_eDeviceCategory;
	#endregion

	#region enums
	public enum eDeviceGroup {
		High,
		Middle,
		Low,
	}
	#endregion

	#region delegates and events
	public delegate void			DeviceTestFinished(eDeviceGroup _eCategory);
	/// <summary>
	/// Static and invoked without a null check, so a listener must be subscribed before
	/// testFinished runs.
	/// </summary>
	public static event				DeviceTestFinished OnDeviceTestFinished;

	[HideInInspector]
	public static bool 				m_bTestFinished = false;
	#endregion
	#region get set
	public eDeviceGroup eDeviceCategory {
		get { return m_eDeviceCategory; }
	}
	#endregion

	//--------------------------------------------------------------------------------------------------------
	// begin process
	//--------------------------------------------------------------------------------------------------------
	void Start () {
		m_cpuTest 	= CPUTest.instance;
		m_gpuTest 	= GPUTest.instance;
	
		m_cpuTest.OnTestFinished 	+= CPUTestFinishedListener;
		m_gpuTest.OnTestFinished 	+= GPUTestFinishedListener;

		// do some waiting first
		StartCoroutine(coroStartTest());
	}

	/// <summary>
	/// Waits at least 5 frames, then until one frame takes at most 50 ms and differs from the
	/// previous frame by at most 10 ms. It gives up after 60 frames.
	/// </summary>
	IEnumerator coroStartTest () {
		int iFramesWaited = 0;
		int iMinFramesWait = 5;
		int iMaxFramesWaited = 60;
		float fStartingTime = Time.time;
		float fTimeBetweenFrames = 0.0f;
		float fOldTimeBetweenFrames = 0.0f;
		do {
			float fOldFrameTime = Time.time;
			yield return null;
			float fNewFrameTime = Time.time;
			iFramesWaited++;

			fOldTimeBetweenFrames = fTimeBetweenFrames;
			fTimeBetweenFrames = fNewFrameTime - fOldFrameTime;

		// wait a minimum of frames to make sure initial hitches are over; then wait for short and steady frame times, but no longer than a maximum of frames
		} while (	iFramesWaited < iMinFramesWait 
				||	(iFramesWaited < iMaxFramesWaited 
				&&	(fTimeBetweenFrames > 0.050f	// mind that this is unscaled, so higher values aren't bad
				|| 	Mathf.Abs(fOldTimeBetweenFrames - fTimeBetweenFrames) > 0.01)));

		// only go on if framerate is somewhat consistent and higher than 20 fps or set max-Waitframes exceeded
		Debug.Log("Waited " + iFramesWaited + " frames, now starting test");
		startTest();
	}

	//--------------------------------------------------------------------------------------------------------
	// start the benchmark with the CPU test
	//--------------------------------------------------------------------------------------------------------
	public void startTest() {
		startCPUTest();
	}
	
	//--------------------------------------------------------------------------------------------------------
	// begin CPU test
	//--------------------------------------------------------------------------------------------------------
	private void startCPUTest() {
		m_cpuTest.startTest(m_iCPUTestruns, m_iMathTests[m_iActTestrun]);
	}

	//--------------------------------------------------------------------------------------------------------
	// get CPU test results and decide weither it should do that test again with a higher work load or if this
	// already is sufficient
	//--------------------------------------------------------------------------------------------------------
	private void CPUTestFinishedListener(float _fFramerate) {
		// CPU light run under 20 fps means Low and the tests stop. Otherwise the heavy run gives
		// Middle under 25 fps, else High, and the GPU test follows.
		if (m_iActTestrun == 0) { 
			// if below low performance spec, it is a low spec device; testing is done
			if (_fFramerate < m_fCPUThresholdLow) {
				m_eDeviceCategory = eDeviceGroup.Low;
				testFinished();

			// if faster, continue test with higher CPU load
			} else {
				m_iActTestrun++;
				startCPUTest();
			}

		// cpu test is finished second (higher cpu load), GPU test has to be conducted now
		} else if (m_iActTestrun == 1) {
			m_iActTestrun = 0;

			// medium performance
			if (_fFramerate < m_fCPUThresholdMiddle) {
				m_eDeviceCategory = eDeviceGroup.Middle;

			// high performance spec
			} else {
				m_eDeviceCategory = eDeviceGroup.High;
			}

			startGPUTest();
		}
	}

	//--------------------------------------------------------------------------------------------------------
	// begin GPU test
	//--------------------------------------------------------------------------------------------------------
	private void startGPUTest() {
		m_gpuTest.startTest(m_iGPUTestframes, m_iGPUSpheres[m_iActTestrun]);
	}

	//--------------------------------------------------------------------------------------------------------
	// same as cpu testrun; get test results and decide weither a higher load should be tested to get into
	// another group or if this is it; 
	// NOTE: for some reason fps are equally high in low spec devices like galaxy mini; since GPU tried to
	//       save time it maybe aborts renderer creation if it has too much work load
	//--------------------------------------------------------------------------------------------------------
	private void GPUTestFinishedListener(float _fFramerate) {
		// GPU light run under 13 fps means Low. Heavy run under 20 fps means Middle. Otherwise the
		// CPU result stands, so the final group is the lower of the two.
		if (m_iActTestrun == 0) { 
			// if below low performance spec, it is a low spec device; testing is done
			if (_fFramerate < m_fGPUThresholdLow) {
				m_eDeviceCategory = eDeviceGroup.Low;
				testFinished();

			// if faster, continue test with higher GPU load
			} else {
				m_iActTestrun++;
				startGPUTest();
			}

		// gpu test is finished second (higher gpu load), testing is done now
		} else if (m_iActTestrun == 1) {
			m_iActTestrun = 0;

			// medium performance spec
			if (_fFramerate < m_fGPUThresholdMiddle) {
				m_eDeviceCategory = eDeviceGroup.Middle;

			// high performance spec only if not already medium spec device
			} else if (m_eDeviceCategory != eDeviceGroup.Middle) {
				m_eDeviceCategory = eDeviceGroup.High;
			}

			testFinished();
		}
	}

	//--------------------------------------------------------------------------------------------------------
	// benchmark has finished
	//--------------------------------------------------------------------------------------------------------
	void testFinished() {
		Debug.Log("All tests finished, device category: " + m_eDeviceCategory);
		// The flag is set before the event, so listeners already see it as true.
		m_bTestFinished = true;
		OnDeviceTestFinished.Invoke(m_eDeviceCategory);

		// Destroyed only after listeners ran, so they act while the benchmark scene still exists.
		Destroy(m_goBenchmarkParent);
	}
}
