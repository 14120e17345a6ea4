using UnityEngine;
using System.IO;

public class StartGameHandler : MonoBehaviour {

	public GameObject 	m_goStartSceneParent;
	public Texture2D	m_texSplash;
	private Rect 		m_rectTexture;

	public static string 	s_strStartScene 		= "start_scene";
	public static string 	s_strBenchmarkScene 	= "benchmark_scene";

	void OnGUI () {
		GUI.DrawTexture(m_rectTexture, m_texSplash);
	}

	void Start () {
		setTextureSize();

		// if gamestate exists, but benchmark is broken for any reason; should normally not happen
		if (File.Exists(SaveLoad.strPathForFile(GameState.getFileName(-1)))) {
			Debug.Log("Gamestate already exists, not running benchmark");
			activateStartScene();
		// if not, run benchmark
		} else {
			// Subscribed before the additive load so the finish event cannot be missed.
			DeviceTest.OnDeviceTestFinished += OnDeviceTestFinishedListener;
			Application.LoadLevelAdditive(s_strBenchmarkScene);
		}
	}

	#region images
	//---------------------------------------------------------------------------------------------
	// set texture size
	// NOTE: all images that arent resized due to faulty strech
	//---------------------------------------------------------------------------------------------
	private void setTextureSize() {
		// Scales the splash to cover the whole screen and keeps its aspect. The overflow is
		// cropped equally on both sides. Example: 1024x768 on 1920x1080 becomes 1920x1440 with y =
		// -180.
		float fTextureWidth 		= m_texSplash.width;
		float fTextureHeight 		= m_texSplash.height;
		
		float fTextureRatio 		= fTextureWidth / fTextureHeight;
		float fScreenRatio 			= (float)Screen.width / Screen.height;
		
		float x 					= 0.0f;
		float y 					= 0.0f;

		if (fScreenRatio > fTextureRatio) {
			// fit image to screen width
			fTextureHeight 	= Screen.width * (fTextureHeight / fTextureWidth);
			fTextureWidth 	= Screen.width;

			// center image
			y = -Mathf.Abs(Screen.height - fTextureHeight) * 0.5f;
		} else {
			// fit image to screen height
			fTextureWidth 	= Screen.height * fTextureRatio;
			fTextureHeight 	= Screen.height;

			// center image
			x = -Mathf.Abs(Screen.width - fTextureWidth) * 0.5f;
		}
		m_rectTexture = new Rect(x, y, fTextureWidth, fTextureHeight);
	}
	#endregion

	private void OnDeviceTestFinishedListener (DeviceTest.eDeviceGroup _deviceGroup) {
		GameState.Instance.m_eDeviceGroup = _deviceGroup;
		GameState.save();

		activateStartScene();
	}	

	//---------------------------------------------------------------------------------------------
	// moving game from being hidden as child behind benchmark scene to being root objects
	// so that main scene is visible and gets optimal draw order
	//---------------------------------------------------------------------------------------------
	private void activateStartScene () {
		m_goStartSceneParent.SetActive(true);
		// Includes the parent itself, which is skipped because it is not its own child. Only
		// direct children are unparented; deeper objects keep their hierarchy.
		Transform[] allTransforms = m_goStartSceneParent.GetComponentsInChildren<Transform>();
		for (int ii = 0; ii < allTransforms.Length; ii++) {
			if (allTransforms[ii].parent == m_goStartSceneParent.transform)
				allTransforms[ii].parent = null;
		}
		Destroy(gameObject, 0.5f);
	}
}
