using UnityEngine;

public class StartApplication
	: MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		// These literal names match GameHandler's c_strGUIScene and c_strMainScene.
		Application.LoadLevelAdditive("gui_scene");
		Application.LoadLevel("main_scene");
	}
}
