/*
 * Tests the loading screen's state sequence and callback, the game camera's movement modes and
 * death freeze, and how the segment loader and graphic generator lay out areas and backgrounds.
 * Each test builds its scenes through EngineHost.RegisterScene or GameRun, loads them, then
 * advances the engine with EngineHost.Step or StepSeconds before checking states, positions or
 * layers. EngineHost and the loading and menu states are static, so every test begins with
 * EngineHost.Reset, directly or through a GameRun helper. The helpers statesUntilFinished and
 * backgroundXs turn frame-by-frame engine state into one list that a single assertion can compare.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LoadingAndCameraTests
{
	// the menu scene with its loading screen (uncovered), and the level it loads
	private static LoadingHandler buildScenes()
	{
		EngineHost.Reset();
		// Set inside the main_scene builder, so it stays null until LoadLevel("main_scene") has
		// run that delegate.
		LoadingHandler handler = null;
		EngineHost.RegisterScene("main_scene", delegate
		{
			handler = new GameObject("loading").AddComponent<LoadingHandlerNoah>();
			handler.m_uiPanelFade = new GameObject("fade").AddComponent<UIPanel>();
			handler.m_uiPanelFade.transform.parent = handler.transform;
			// Alpha 0 is the uncovered screen; the load test expects 1 at its callback and 0 again
			// at the end.
			handler.m_uiPanelFade.alpha = 0f;
			// Marks the old scene: the load callback checks that it is gone and the level object
			// is there.
			new GameObject("menu");
		});
		EngineHost.RegisterScene("level_00", delegate { new GameObject("level"); });
		EngineHost.LoadLevel("main_scene");
		EngineHost.Step();
		return handler;
	}

	// LoadingHandler.CurrentLoadingState frame by frame, each change once, until the load has finished
	private static List<LoadingHandler.LoadingState> statesUntilFinished()
	{
		// The first entry is the state load() has already set, read before any frame is stepped; a
		// state is added only when it differs from the last entry, so FadingIn for 20 frames,
		// Loading for 1 and FadingOut for 20 give FadingIn, Loading, FadingOut, Finished.
		List<LoadingHandler.LoadingState> list = new List<LoadingHandler.LoadingState> { LoadingHandler.CurrentLoadingState };
		// At most 90 frames: a load that never finishes ends the list on another state and fails
		// the assertion instead of looping forever.
		for (int i = 0; i < 90 && LoadingHandler.CurrentLoadingState != LoadingHandler.LoadingState.Finished; i++)
		{
			EngineHost.Step();
			if (list[list.Count - 1] != LoadingHandler.CurrentLoadingState)
				list.Add(LoadingHandler.CurrentLoadingState);
		}
		return list;
	}

	[Fact]
	public void loadCoversTheScreenLoadsTheSceneCallsBackAndUncovers()
	{
		LoadingHandler handler = buildScenes();
		// Any state other than Transition, so the Transition the callback must see comes from the
		// load.
		MenuHandler.CurrentState = MenuHandler.State.MenuMain;
		int iCalls = 0;
		bool bSceneLoaded = false;
		float fAlphaAtCallback = 0f;
		MenuHandler.State eMenuStateAtCallback = MenuHandler.State.None;
		handler.load("level_00", delegate
		{
			iCalls++;
			// The callback runs after the scene switch: level exists and main_scene's menu object
			// has gone.
			bSceneLoaded = GameObject.Find("level") != null && GameObject.Find("menu") == null;
			fAlphaAtCallback = handler.m_uiPanelFade.alpha;
			eMenuStateAtCallback = MenuHandler.CurrentState;
		});

		Assert.Equal(new LoadingHandler.LoadingState[] { LoadingHandler.LoadingState.FadingIn, LoadingHandler.LoadingState.Loading, LoadingHandler.LoadingState.FadingOut, LoadingHandler.LoadingState.Finished }, statesUntilFinished());
		Assert.Equal(1, iCalls);
		Assert.True(bSceneLoaded);
		// The callback comes while the screen is fully covered, between the fade in and the fade
		// out.
		Assert.Equal(1f, fAlphaAtCallback);
		Assert.Equal(MenuHandler.State.Transition, eMenuStateAtCallback);
		// The same handler is still the instance after main_scene was replaced by level_00.
		Assert.True(LoadingHandler.instance == handler);
		Assert.Equal(0f, handler.m_uiPanelFade.alpha);
	}

	// the fades run in real time: a load started from the paused game (time scale 0) still ends
	[Fact]
	public void loadFinishesWhileTheGameIsPaused()
	{
		LoadingHandler handler = buildScenes();
		MiTime.instance.bPaused = true;
		handler.load("level_00");
		Assert.Equal(LoadingHandler.LoadingState.Finished, statesUntilFinished().Last());
		// The level switch itself happened, not only the state change.
		Assert.Equal("level_00", Application.loadedLevelName);
	}

	// the level's game camera, and the player (camera offset (2, 1)) standing at (10, 3)
	private static CameraGame buildCamera(out NoahPlayer _player)
	{
		GameRun.newEngineAndSave();
		CameraGame cam = null;
		NoahPlayer player = null;
		EngineHost.RegisterScene("level_00", delegate
		{
			GameObject goCam = new GameObject("camera");
			cam = goCam.AddComponent<CameraGame>();
			cam.m_cam = goCam.AddComponent<Camera>();
			player = new GameObject("player").AddComponent<NoahPlayer>();
			player.transform.position = new Vector3(10f, 3f, 0f);
			player.m_capsuleCollider = player.gameObject.AddComponent<CapsuleCollider>();
			player.m_transCamPos = new GameObject("camPos").transform;
			player.m_transCamPos.parent = player.transform;
			// With no rotation or scale this puts the camera point at (12, 4, 0): the player's
			// position plus (2, 1), which the follow tests' expected x and y are built from.
			player.m_transCamPos.localPosition = new Vector3(2f, 1f, 0f);
		});
		EngineHost.LoadLevel("level_00");
		EngineHost.Step();
		_player = player;
		return cam;
	}

	// the camera eases towards its target: after 3 s it is there
	private static void assertCameraReaches(CameraGame _cam, float _fX, float _fY, float _fZ)
	{
		// Three seconds is taken as enough for every move in these tests; the 0.01 tolerance
		// allows for an ease that only nears its target.
		EngineHost.StepSeconds(3f);
		Vector3 v3Expected = new Vector3(_fX, _fY, _fZ);
		Assert.True(Vector3.Distance(v3Expected, _cam.trans.position) < 0.01f, "camera at " + _cam.trans.position + ", expected " + v3Expected);
	}

	// Barrel's modes none, moveToPos and followTransform (and the start barrel's instant jump)
	[Fact]
	public void cameraGoesToBarrelPositionsFollowsATransformAndStops()
	{
		NoahPlayer player;
		CameraGame cam = buildCamera(out player);
		cam.setNewPosInstant(new Vector3(0f, 2f, -10f));
		EngineHost.Step();
		Assert.Equal(new Vector3(0f, 2f, -10f), cam.trans.position);

		cam.setNewPos(new Vector3(10f, 2f, -10f));
		EngineHost.Step(5);
		// After 5 frames the camera is neither still at 0 nor already at 10, so setNewPos eases
		// rather than jumps.
		Assert.InRange(cam.trans.position.x, 1f, 9f);
		assertCameraReaches(cam, 10f, 2f, -10f);

		Transform transCamPos = new GameObject("barrelCamPos").transform;
		transCamPos.position = new Vector3(20f, 5f, -12f);
		// The camera takes the followed transform's whole position, z included (-12), unlike the
		// player modes, where z is passed in.
		cam.setFollowTarget(transCamPos);
		assertCameraReaches(cam, 20f, 5f, -12f);
		transCamPos.position = new Vector3(30f, 4f, -12f);
		assertCameraReaches(cam, 30f, 4f, -12f);

		// After stop, moving the followed transform no longer moves the camera.
		cam.stop();
		transCamPos.position = Vector3.zero;
		assertCameraReaches(cam, 30f, 4f, -12f);
	}

	// Barrel's followPlayer, followPlayerIgnoreY and followPlayerIgnoreX, and the player's kickstart
	[Fact]
	public void cameraFollowsThePlayerWithItsOffsetInEachPlayerMode()
	{
		NoahPlayer player;
		CameraGame cam = buildCamera(out player);
		// Target is the player's camera point (10 + 2, 3 + 1) with z -15, giving (12, 4, -15).
		cam.setFollowPlayer(player.trans, -15f);
		assertCameraReaches(cam, 12f, 4f, -15f);
		player.trans.position = new Vector3(20f, 6f, 0f);
		assertCameraReaches(cam, 22f, 7f, -15f);

		// y held at 9: the player at (30, 0) gives x 30 + 2 = 32 while y stays 9 instead of 0 + 1.
		cam.setFollowPlayerIgnoreY(player.trans, -15f, null, 9f);
		player.trans.position = new Vector3(30f, 0f, 0f);
		assertCameraReaches(cam, 32f, 9f, -15f);

		// x held at 5: the player at (30, 4) gives y 4 + 1 = 5 while x stays 5 instead of 32.
		cam.setFollowPlayerIgnoreX(player.trans, -15f, null, 5f);
		player.trans.position = new Vector3(30f, 4f, 0f);
		assertCameraReaches(cam, 5f, 5f, -15f);

		// With the player at (40, -3), x follows to 42 while the expected y stays 5, the height
		// the camera had, not -3 + 1 = -2.
		cam.setFollowPlayerKickSart(player.trans, -12f, null);
		player.trans.position = new Vector3(40f, -3f, 0f);
		assertCameraReaches(cam, 42f, 5f, -12f);
	}

	// the player's death: the camera stands still for the time while the skin shows on the layer that is not frozen
	[Fact]
	public void freezeScreenHoldsTheCameraThenPutsTheLayerBackAndCallsBack()
	{
		NoahPlayer player;
		CameraGame cam = buildCamera(out player);
		// The skin starts on layer 8 so that both the move to 21 and the way back can be seen.
		cam.m_iNoFreezeLayer = 21;
		GameObject goSkin = new GameObject("skin");
		goSkin.layer = 8;
		bool bCalled = false;
		cam.freezeScreen(1f, new GameObject[] { goSkin }, delegate { bCalled = true; });
		// A move asked for during the freeze; it must not start before the second is over.
		cam.setNewPos(new Vector3(10f, 0f, -10f));
		Assert.Equal(21, goSkin.layer);
		EngineHost.StepSeconds(0.9f);
		Assert.Equal(0f, cam.trans.position.x);
		Assert.False(bCalled);

		// 1.1 s in total, past the 1 s freeze: the callback has run, the skin is back on layer 8
		// and the held move has begun.
		EngineHost.StepSeconds(0.2f);
		Assert.True(bCalled);
		Assert.Equal(8, goSkin.layer);
		Assert.True(cam.trans.position.x > 0.5f);
	}

	[Fact]
	public void generatorsAreaIsFilledBySegmentLoaderUpToTheAreaEnd()
	{
		GameRun.newEngineAndSave();
		GameState.Instance.m_bTutorial = false;
		// One prefab stands for all three segment IDs: a segment whose child holds a start and an
		// end barrel, the start barrel aiming at the end.
		GameObject goSegment = EngineHost.BuildAsset(delegate
		{
			Segment seg = new GameObject("segment").AddComponent<Segment>();
			seg.m_goChild = new GameObject("barrels");
			seg.m_goChild.transform.parent = seg.transform;
			seg.m_barStart = new GameObject("start").AddComponent<Barrel>();
			seg.m_barEnd = new GameObject("end").AddComponent<Barrel>();
			seg.m_barStart.transform.parent = seg.m_goChild.transform;
			seg.m_barEnd.transform.parent = seg.m_goChild.transform;
			seg.m_barStart.m_transTargetPos = seg.m_barEnd.transform;
			return seg.gameObject;
		});
		// Widths by segment ID: 0 is 20, 1 is 30, 2 (the area end) is 10; the position checks
		// below add these up.
		float[] arWidths = new float[] { 20f, 30f, 10f };
		SegmentLoader.SceneNameAndID[] arScenes = new SegmentLoader.SceneNameAndID[3];
		for (int i = 0; i < 3; i++)
		{
			EngineHost.RegisterResource("ScenePrefabs/segment" + i, goSegment);
			arScenes[i] = new SegmentLoader.SceneNameAndID("segment" + i, i);
		}
		SegmentLoader loader = null;
		EngineHost.RegisterScene("graphic_scene", delegate { new GameObject("generator").AddComponent<GraphicSegmentsGenerator>(); });
		EngineHost.RegisterScene("level_00", delegate
		{
			// inactive, and loading by distance: it would spawn the segments with the shop's barrel skins; only the areas are looked at
			GameObject go = new GameObject("loader");
			go.SetActive(false);
			loader = go.AddComponent<SegmentLoader>();
			loader.m_bLoadAtGriffinElement = false;
			// Play segments are drawn from IDs 0 and 1; ID 2 closes each area.
			loader.m_arSegmentPool = new SegmentPool[] { new SegmentPool { m_arIntSegments = new int[] { 0, 1 } } };
			loader.m_spAreaEnd = new SegmentPool { m_arIntSegments = new int[] { 2 } };
			loader.m_arSceneNameAndID = arScenes;
			loader.m_arSegmentWidth = arWidths;
		});
		// graphic_scene first, then level_00; the generator made by the first must still be
		// reachable through GraphicSegmentsGenerator.instance after the second.
		EngineHost.LoadLevel("graphic_scene");
		EngineHost.LoadLevel("level_00");
		GraphicSegmentsGenerator generator = GraphicSegmentsGenerator.instance;
		Assert.True(generator != null);

		Area area = generator.createArea(true);
		loader.createSegmentsArea(area);
		Assert.Equal(0, area.m_iAreaID);
		Assert.Equal(GraphicSegmentsType.AreaType.inGame, area.m_eAreaType);
		int iEnd = area.lGameplaySegments.Count - 1;
		Assert.Equal(2, area.lGameplaySegments[iEnd]);
		// Each play segment must start where the ones before it end: 0, 1, 0 sit at 0, 20 and 50,
		// and fPos ends at 70.
		float fPos = 0f;
		for (int i = 0; i < iEnd; i++)
		{
			Assert.Contains(area.lGameplaySegments[i], new int[] { 0, 1 });
			Assert.Equal(fPos, area.lSegmentPositions[i]);
			fPos += arWidths[area.lGameplaySegments[i]];
		}
		// The play segments together span 146 to 175 (0, 1, 0, 1, 0, 1 gives 150), and the area
		// end starts at that sum.
		Assert.InRange(fPos, 146f, 175f);
		Assert.Equal(fPos, area.lSegmentPositions[iEnd]);
		Assert.Equal(Enumerable.Repeat(Segment.Direction.right, iEnd + 1), area.lDirections);

		// Without true the next area gets ID 1, and its first segment starts after the area end's
		// width, at fPos + 10.
		Area areaNext = generator.createArea();
		loader.createSegmentsArea(areaNext);
		Assert.Equal(1, areaNext.m_iAreaID);
		Assert.Equal(fPos + 10f, areaNext.lSegmentPositions[0]);
		// Passing true starts the area IDs again at 0.
		Assert.Equal(0, generator.createArea(true).m_iAreaID);
	}

	// loading by distance (not at the griffin game), on the title menu of a returning player: the start loads the
	// first play segment; further on, the queued segments within reach come in the track's order, each where the one
	// before ends: the second play segment at 80, then the area end at 160
	[Fact]
	public void segmentsLoadedByDistanceFollowTheTrackInOrder()
	{
		List<string> listExceptions = new List<string>();
		string strData = GameRun.newDataFolder("segments");
		GameRun.writeSave(strData, delegate (GameState _gs) { _gs.m_bTutorial = false; });
		GameRun.startHost(strData, listExceptions);
		// 120 frames for the host to reach the title menu before the loader is added.
		EngineHost.Step(120);
		// The prefab itself is changed before cloning, so the clone loads by distance.
		SegmentLoader prefab = Assets.segmentLoader();
		prefab.m_bLoadAtGriffinElement = false;
		Object.Instantiate(prefab.gameObject);
		EngineHost.Step(2);
		SegmentLoader.instance.checkForSegmentCreation(120f);
		// Sorted by x so the order FindObjectsOfType returns does not matter; each entry is the
		// segment's name and its x.
		Assert.Equal(new string[] { "Segment00(Clone) 0", "Segment00(Clone) 80", "SegmentAreaEnd(Clone) 160" },
			Object.FindObjectsOfType<Segment>().OrderBy(seg => seg.transform.position.x).Select(seg => seg.name + " " + seg.transform.position.x).ToArray());
		// startHost collected every logged line starting with "Exception:"; the whole run must
		// have logged none.
		Assert.Empty(listExceptions);
	}

	// updateSegments moves the five backgrounds on by one width each time the player passes the next one
	[Fact]
	public void backgroundsMoveOnWhenThePlayerPassesTheNextWidth()
	{
		GameRun.loadScene("graphic_scene", delegate
		{
			new GameObject("generator").AddComponent<GraphicSegmentsGenerator>();
			GraphicSegmentsHolder holder = new GameObject("holder").AddComponent<GraphicSegmentsHolder>();
			holder.m_gobjBackground = new GameObject("background");
			holder.m_gobjBackground.AddComponent<GraphicSegmentsBackgroundType>();
			holder.m_gobjBackground.SetActive(false);
			// Background copies are spaced by this width: 100.
			new GameObject("layer").AddComponent<GraphicSegmentsBackgroundLayer>().m_fWidth = 100f;
		});
		GraphicSegmentsGenerator generator = GraphicSegmentsGenerator.instance;
		generator.createArea(true);
		// At 0 the five backgrounds sit at -2 to +2 widths around the player.
		generator.updateSegments(0f);
		Assert.Equal(new float[] { -200f, -100f, 0f, 100f, 200f }, backgroundXs());
		// 60 is short of the next width, so nothing moves.
		generator.updateSegments(60f);
		Assert.Equal(new float[] { -200f, -100f, 0f, 100f, 200f }, backgroundXs());
		// At 100 the player has reached the next width, and every background moves one width on:
		// -100 to 300.
		generator.updateSegments(100f);
		Assert.Equal(new float[] { -100f, 0f, 100f, 200f, 300f }, backgroundXs());
	}

	private static float[] backgroundXs()
	{
		// Sorted x positions, so the assertions do not rest on the order FindObjectsOfType
		// returns.
		return Object.FindObjectsOfType<GraphicSegmentsBackgroundType>().Select(b => b.trans.position.x).OrderBy(x => x).ToArray();
	}
}
