/*
 * Button "A" loads the gc_arena scene. "Jump" forces a garbage collection and unloads unused
 * assets.
 */
using UnityEngine;


public class GCCollector : MonoBehaviour
{
	void Start ()
	{
		
	}
	void Update ()
	{
		if(Input.GetButtonDown("A") == true)
		{
			Application.LoadLevel("gc_arena");
		}
		if(Input.GetButtonDown("Jump") == true)
		{
			Debug.Log("FREE");
			System.GC.Collect();
			Resources.UnloadUnusedAssets();
		}
	}
	
}
