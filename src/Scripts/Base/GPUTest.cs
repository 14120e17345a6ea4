using UnityEngine;
using System.Collections;

public class GPUTest : MiSingletonLazy<GPUTest> {

	public delegate void TestFinished(float fFramerate);
	/// <summary>
	/// The empty delegate keeps Invoke from hitting a null event.
	/// </summary>
	public event TestFinished			OnTestFinished = delegate { };

	private GameObject 		m_goSpawnParent;

	public Vector3			m_v3SpawnPos;
	private int 			m_iActTestrun 		= 0;

	protected override void Awake() {
		base.Awake();

		m_v3SpawnPos = new Vector3(0.0f, 0.0f, 0.0f);
		m_iActTestrun = 0;	
	}

	//--------------------------------------------------------------------------------------------------------
	// create a certain amount of spheres and measure the time that goes by for them to be created
	//--------------------------------------------------------------------------------------------------------
	public void startTest(int _iTestframes, int _iSphereAmount) {
		// A fresh parent per test, so all spheres of one run are destroyed together.
		m_goSpawnParent = new GameObject();
		m_goSpawnParent.transform.parent = gameObject.transform;
		
		StartCoroutine(createObjects(_iTestframes, _iSphereAmount));	
	}

	//--------------------------------------------------------------------------------------------------------
	// creating _iSphereAmount spheres and measuring the time that goes by
	// after that, wait the spheres to be rendered firmly (while measuring time)
	// then the result of divison by framecount = framerate per second
	//--------------------------------------------------------------------------------------------------------
	public IEnumerator createObjects(int _iTestframes, int _iSphereAmount) {
		// Captured locally so a later startTest, which replaces the field, cannot change which
		// parent this run destroys.
		GameObject goSpawnParent = m_goSpawnParent;
		yield return null;

		float fStartingTime = Time.time;
		float fWaitTime = 0.0f;

		for (int j = 0; j < _iSphereAmount; ++j) {
			GameObject go					= GameObject.CreatePrimitive(PrimitiveType.Sphere);
			go.transform.localPosition 		= m_v3SpawnPos;
			go.transform.parent				= goSpawnParent.transform;
			go.renderer.material.color		= new Color(Random.value, Random.value, Random.value);
		}
		yield return null;

		// Takes the frame that held the sphere creation out of the measured time.
		fWaitTime += Time.deltaTime;

		for (int i = 0; i < _iTestframes; ++i) {
			yield return null;
		}
		
		float fCalculationTime = Time.time - fStartingTime - fWaitTime;
		// Example: 5 frames in 0.25 s give 0.05 s, so 20 fps. Zero test frames divide by zero.
		float fAverageCalculationTime = fCalculationTime / _iTestframes;
		float fFramerate = 1.0f / fAverageCalculationTime;
		Debug.Log("Total GPU test time (no instantiation frames): " + fCalculationTime + ", framerate: " + fFramerate);

		if (m_iActTestrun  == 0) {
			m_iActTestrun++;
		}

		Destroy(goSpawnParent);

		OnTestFinished.Invoke(fFramerate);
	}
}
