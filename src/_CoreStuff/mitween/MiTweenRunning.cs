/*
 * MiTween calls running(true) on play, running(false) on pause or stop.
 */
using UnityEngine;

public class MiTweenRunning : MonoBehaviour {
    public virtual void running(bool _bRunning) {
		Debug.Log("implement me");
	}
}
