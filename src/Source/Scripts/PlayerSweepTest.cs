using UnityEngine;

public class PlayerSweepTest : MonoBehaviour 
{
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		RaycastHit hit;
		// Sweeps the rigidbody's colliders 10 units along local up each frame and logs the
		// distance to the first hit.
		if (rigidbody.SweepTest (transform.up, out hit, 10f)) {
			Debug.Log(hit.distance + "mts distance to obstacle");
			}
	}
}
