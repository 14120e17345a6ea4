// The scene table's part for the developer tools, which the game's own scenes do not hold: scenes of their own, loaded
// into a running game with the host's `load SCENE` (additively, as a developer opens a debug scene beside the game's):
// - simulator_scene: the offline economy Simulator, which simulates its runs at its start and saves them ("simData");
// - test_scene: TestManager's CPU / GPU test buttons; gc_arena (the scene GCCollector loads): GCCollector. Each is a
//   performance scene with Unity's default "Main Camera" (tagged MainCamera) carrying the image effects;
// - switch_scene: the launcher object that keeps itself over level loads: SwitchScene cycling the performance scenes,
//   DeactivatePostEffects toggling their main camera's image effects, DisplayLoadedLevel's GUIText and SetTargetFPS;
// - debug_scene: the debug objects that work on the running game (its singletons, its level, its characters):
//   RewardTester, FindingNoah and DomHelper.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	public const string c_strSimulatorScene = "simulator_scene";
	public const string c_strTestScene = "test_scene";
	public const string c_strGCArena = "gc_arena";
	public const string c_strSwitchScene = "switch_scene";
	public const string c_strDebugScene = "debug_scene";

	public static void registerTools()
	{
		EngineHost.RegisterScene(c_strSimulatorScene, buildSimulatorScene);
		EngineHost.RegisterScene(c_strTestScene, buildTestScene);
		EngineHost.RegisterScene(c_strGCArena, buildGCArena);
		EngineHost.RegisterScene(c_strSwitchScene, buildSwitchScene);
		EngineHost.RegisterScene(c_strDebugScene, buildDebugScene);
	}

	// 20 runs of a player whose skill grows from 0.5 to 1, over areas of 200 m holding more pearls the further they lie
	private static void buildSimulatorScene()
	{
		Simulator simulator = add<Simulator>(null, "Simulator");
		simulator.m_iRuns = 20;
		simulator.m_acSkillLevel = AnimationCurve.Linear(0f, 0.5f, simulator.m_iRuns - 1, 1f);
		// distance: min, bonus, max
		simulator.m_v3Distance = new Vector3(100f, 50f, 400f);
		// pearls per area: min, base, max
		simulator.m_lPearlCountPerArea = new List<Vector3> { new Vector3(10f, 5f, 20f), new Vector3(15f, 10f, 30f), new Vector3(20f, 15f, 40f) };
		simulator.m_AreaUpgradeOffer = areaUpgradeOffer(simulator.gameObject);
		Filler.fill(simulator.gameObject);
	}

	private static void buildTestScene()
	{
		add<TestManager>(null, "TestManager");
		performanceCamera();
	}

	private static void buildGCArena()
	{
		add<GCCollector>(null, "GCCollector");
		performanceCamera();
	}

	// Unity's default camera of a new scene, with the image effects
	private static void performanceCamera()
	{
		Camera cam = add<Camera>(null, "Main Camera");
		cam.gameObject.tag = "MainCamera";
		cam.gameObject.AddComponent<SunShafts>();
		cam.gameObject.AddComponent<FastBloom>();
		cam.gameObject.AddComponent<DepthOfFieldScatter>();
	}

	// the scenes are listed as scene assets; their names are built from them (SwitchScene.buildSceneNameList, as the
	// editor does)
	private static void buildSwitchScene()
	{
		GameObject go = new GameObject("SceneSwitcher");
		SwitchScene switchScene = go.AddComponent<SwitchScene>();
		string[] arScenes = new string[] { c_strTestScene, c_strGCArena };
		switchScene.m_objScenes = new Object[arScenes.Length];
		for (int i = 0; i < arScenes.Length; i++)
		{
			switchScene.m_objScenes[i] = new Object();
			switchScene.m_objScenes[i].name = arScenes[i];
		}
		switchScene.buildSceneNameList();
		go.AddComponent<DeactivatePostEffects>();
		go.AddComponent<GUIText>();
		go.AddComponent<DisplayLoadedLevel>();
		go.AddComponent<SetTargetFPS>();
	}

	private static void buildDebugScene()
	{
		add<RewardTester>(null, "RewardTester");
		add<FindingNoah>(null, "FindingNoah");
		DomHelper domHelper = add<DomHelper>(null, "DomHelper");
		domHelper.m_arFreeze = new GameObject[0];
	}

	// what the launcher shows and sets (for the host's `state`): its GUIText, the main camera's image effects and depth
	// texture, the target frame rate; empty without the launcher
	public static string toolsState()
	{
		SwitchScene[] arSwitchScene = Object.FindObjectsOfType<SwitchScene>();
		if (arSwitchScene.Length == 0)
			return "";
		SwitchScene switchScene = arSwitchScene[0];
		string str = " | tools: text '" + switchScene.guiText.text + "', target fps " + Application.targetFrameRate;
		GameObject goCam = GameObject.FindWithTag("MainCamera");
		if (goCam != null)
		{
			str += ", effects: sun shafts " + onOff(goCam.GetComponent<SunShafts>()) + ", bloom " + onOff(goCam.GetComponent<FastBloom>())
				+ ", dof scatter " + onOff(goCam.GetComponent<DepthOfFieldScatter>()) + ", depth texture " + goCam.camera.depthTextureMode;
		}
		return str;
	}

	private static string onOff(Behaviour _behaviour)
	{
		return _behaviour == null ? "none" : _behaviour.enabled ? "on" : "off";
	}
}
