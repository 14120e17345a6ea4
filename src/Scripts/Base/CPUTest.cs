/*
 * Estimates CPU speed as a framerate. Each test run does four loops of m_fTestValue math calls,
 * then yields a frame. The mean time per run, inverted, is reported through OnTestFinished.
 */
using UnityEngine;
using System.Collections;

public class CPUTest : MiSingletonLazy<CPUTest> {
	private float m_fTestValue = 42.0f;

	public delegate void TestFinished(float fFramerate);
	/// <summary>
	/// The empty default delegate lets Invoke run with no subscribers.
	/// </summary>
	public event TestFinished			OnTestFinished = delegate { };

	public void startTest(int _iTestruns, int _iMathTests) {
		StartCoroutine(calculateFunctions(_iTestruns, _iMathTests));
	}

	//--------------------------------------------------------------------------------------------------------
	// perform some math tests and measure time
	//--------------------------------------------------------------------------------------------------------
	public IEnumerator calculateFunctions(int _iTestruns, int _iMathtests) {
		// Skips the starting frame so its time is not counted.
		yield return null;

		float fStartingTime = Time.time;
		
		for (int i = 0; i < _iTestruns; ++i) {
			for (int j = 0; j < _iMathtests; ++j) {
				Mathf.Sin(m_fTestValue);
			}

			for (int j = 0; j < _iMathtests; ++j) {
				Mathf.Sqrt(m_fTestValue);
			}

			for (int j = 0; j < _iMathtests; ++j) {
				Mathf.Log(m_fTestValue);
			}

			for (int j = 0; j < _iMathtests; ++j) {
				Mathf.Pow(m_fTestValue, m_fTestValue);
			}
			yield return null;
		}
		
		float fCalculationTime = Time.time - fStartingTime;
		float fAverageCalculationTime = fCalculationTime / _iTestruns;
		// Example: 10 runs over 0.5 s give 0.05 s per run, so 20 fps. With zero runs this is 0/0,
		// giving NaN.
		float fAverageFramerate = 1.0f / fAverageCalculationTime;
		Debug.Log("Total CPU test time: " + fCalculationTime + ", average calculation time: " + fAverageCalculationTime + ", average framerate: " + fAverageFramerate);

		// tell parent object that this test is finished
		OnTestFinished.Invoke(fAverageFramerate);
	}
}
