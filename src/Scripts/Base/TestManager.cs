/*
 * Debug GUI for running CPUTest and GPUTest by hand with editable loads.
 */
using UnityEngine;

public class TestManager : MonoBehaviour {

	private int 	m_iTestruns = 10;
	private int 	m_iMathtests = 25000;
	private int 	m_iSphereAmount = 500;

	//-------------------------------------------------------------
	// to start tests manually with some input
	//-------------------------------------------------------------
	void OnGUI() {
		if ( GUI.Button( new Rect( 0, 0, 150, 30 ), "Start CPU-Test" ) ) {
			CPUTest.instance.startTest( m_iTestruns, m_iMathtests );
		}
		
		if ( GUI.Button( new Rect( 0, 40, 150, 30 ), "Start GPU-Test" ) ) {
			// m_iTestruns is passed here as the GPU test's frame count.
			GPUTest.instance.startTest( m_iTestruns, m_iSphereAmount );
		}

		// Make a groupspace so that all elements will appear properly
		GUILayout.BeginArea( new Rect( 9, 80, Screen.width / 2.0f, Screen.height - 90 ) );
		GUILayout.Label ("Testruns:");
		// TryParse sets the field to 0 when the text is not a number, so clearing a box resets
		// that value to zero.
		int.TryParse(GUILayout.TextField ( m_iTestruns.ToString() ), out m_iTestruns);

		GUILayout.Label ("CPU mathtests per run:");
		int.TryParse(GUILayout.TextField ( m_iMathtests.ToString() ), out m_iMathtests);

		GUILayout.Label ("GPU spheres per run:");
		int.TryParse(GUILayout.TextField ( m_iSphereAmount.ToString() ), out m_iSphereAmount);

		// actual area ends
		GUILayout.EndArea();
	}
}
