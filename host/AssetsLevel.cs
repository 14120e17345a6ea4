// The level's assets: the player, SegmentLoader with its pools, and the segments it loads by path
// ("ScenePrefabs/<name>"). Each segment holds one of each level object the code offers, each as simple as its code
// allows, on the shots' lines: a barrel shoots the player from its PlayerPos straight to its TargetPos at the
// player's speed (NoahPlayer.shot), then the player flies on (free fly: speed less drag, falling with gravity) until a
// barrel's trigger catches it, so every TargetPos here is the next barrel (or the bounce wall) and a tap in time lands.
// Colliders of the level are no triggers and the player's are (with a kinematic body, as Unity needs for trigger
// messages): the level's objects only meet the player, never each other.
using UnityEngine;

public static partial class Assets
{
	// the segments: 0 the play segment, 1 the area end (the griffin game), 2 the play segment of the tutorial
	private const string c_strSegment = "Segment00";
	private const string c_strSegmentAreaEnd = "SegmentAreaEnd";
	private const string c_strSegmentTutorial = "Segment00Tutorial";
	private const float c_fBarrelStep = 10f;
	// an area is 200 long (SegmentLoader: play segments up to 175, the area end the rest): two play segments of eight
	// steps and an area end of four
	private const int c_iAreaWidth = 200;
	private const float c_fSegmentWidth = 8 * c_fBarrelStep;
	private const float c_fAreaEndWidth = c_iAreaWidth - 2 * c_fSegmentWidth;
	private const float c_fPlayerSpeed = 30f;
	private const float c_fCamZ = -30f;

	private static GameObject s_goBarrelRespawn;

	private static void registerLevel()
	{
		s_goBarrelRespawn = EngineHost.BuildAsset<GameObject>(delegate
		{
			GameObject go = barrel<BarrelRespawn>(null, "BarrelRespawn", Vector3.zero, Vector3.right * c_fBarrelStep).gameObject;
			Filler.fill(go);
			return go;
		});
		EngineHost.RegisterResource("ScenePrefabs/" + c_strSegment, segment(c_strSegment, false));
		EngineHost.RegisterResource("ScenePrefabs/" + c_strSegmentTutorial, segment(c_strSegmentTutorial, true));
		EngineHost.RegisterResource("ScenePrefabs/" + c_strSegmentAreaEnd, segmentAreaEnd());
	}

	// the first shot's tutorial lets the player shoot (its popup closes on a click after its minimum time, then the
	// player is shot and the input allowed) and shows again in each run the tutorial segments start
	private static void tutorialLevel(TutorialElement _element)
	{
		if (_element.m_eTutText != LocaText.Str.tut_shoot)
			return;
		_element.m_bShootPlayer = true;
		_element.bShowAnytime = true;
	}

	// ---- SegmentLoader ----

	// each distance plays segment 0; a tutorial run starts with segment 2 and ends the tutorial with the next area
	public static SegmentLoader segmentLoader()
	{
		SegmentLoader loader = prefab("SegmentLoader", typeof(SegmentLoader)).GetComponent<SegmentLoader>();
		loader.m_arSceneNameAndID = new SegmentLoader.SceneNameAndID[] { new SegmentLoader.SceneNameAndID(c_strSegment, 0),
			new SegmentLoader.SceneNameAndID(c_strSegmentAreaEnd, 1), new SegmentLoader.SceneNameAndID(c_strSegmentTutorial, 2) };
		loader.m_arSegmentWidth = new float[] { c_fSegmentWidth, c_fAreaEndWidth, c_fSegmentWidth };
		loader.m_arSegmentPool = new SegmentPool[] { pool(0, 0) };
		loader.m_arSegmentPoolTutorial = new SegmentPool[] { pool(2, 0), pool(0, (int)c_fSegmentWidth), pool(0, c_iAreaWidth) };
		loader.m_SpecialSegments = pool(0, 0);
		loader.m_spAreaEnd = pool(1, 0);
		return loader;
	}

	private static SegmentPool pool(int _iSegment, int _iStartDistance)
	{
		SegmentPool segmentPool = new SegmentPool();
		segmentPool.m_iStartDistance = _iStartDistance;
		segmentPool.m_arSegments = new Object[0];
		segmentPool.m_arIntSegments = new int[] { _iSegment };
		return segmentPool;
	}

	// ---- segments ----

	// along y = 0, a barrel each c_fBarrelStep: plain start, auto, rotating, fire on release, plain (to the bounce
	// wall above, which sends the player down to the next), plain (an enemy above the next shot), the killer track's
	// barrel (its zone comes on a while after the first landing: who stays is carried off and respawns in a
	// BarrelRespawn), plain, end (the next segment's start takes its place); a perfect-run check in each barrel but the
	// auto one, pearls between, a death zone below the first half (a miss there dies in it, further on below the screen)
	private static GameObject segment(string _strName, bool _bTutorial)
	{
		return EngineHost.BuildAsset<GameObject>(delegate
		{
			Segment seg = segmentRoot(_strName);
			GameObject go = seg.gameObject;
			GameObject goChild = seg.m_goChild;
			Vector3 v3Wall = new Vector3(4.5f, 0.5f, 0f) * c_fBarrelStep;
			Vector3 v3Enemy = new Vector3(5.5f, 0.3f, 0f) * c_fBarrelStep;

			seg.m_barStart = barrel<Barrel>(go, "Barrel0", at(0), at(1));
			BarrelAuto barAuto = barrel<BarrelAuto>(go, "BarrelAuto1", at(1), at(2));
			BarrelRot barRot = barrel<BarrelRot>(go, "BarrelRot2", at(2), at(3));
			barRot.m_transParent = barRot.transform;
			barRot.m_arAngles = new float[] { 0f, -45f };
			BarrelFireOnRelease barRelease = barrel<BarrelFireOnRelease>(go, "BarrelFireOnRelease3", at(3), at(4));
			barRelease.m_cmdOnFire = Scenes.add<CmdCamShake>(barRelease.gameObject, "CmdOnFire");
			barrel<Barrel>(go, "Barrel4", at(4), v3Wall);
			barrel<Barrel>(go, "Barrel5", at(5), at(6));
			Barrel barTrack = barrel<Barrel>(go, "Barrel6", at(6), at(7));
			barrel<Barrel>(go, "Barrel7", at(7), at(8));
			seg.m_barEnd = barrel<Barrel>(go, "Barrel8", at(8), at(9));

			foreach (Barrel bar in go.GetComponentsInChildren<Barrel>(true))
			{
				if (bar != barAuto)
					perfectCheck(goChild, bar.transform.localPosition);
			}
			bounceWall(goChild, v3Wall, at(5));
			enemy(goChild, v3Enemy);
			killerTrack(goChild, barTrack);
			seg.m_arCollectable = new Collectable[] { pearl(goChild, at(0.5f)), pearl(goChild, at(1.5f)), pearl(goChild, at(2.5f)),
				pearl(goChild, at(3.5f)), pearl(goChild, (at(4) + v3Wall) * 0.5f), pearl(goChild, (v3Wall + at(5)) * 0.5f),
				pearl(goChild, at(6.5f)), pearl(goChild, at(7.5f)) };
			deathZone(goChild, at(2), new Vector3(5f * c_fBarrelStep, 2f, 10f));

			if (_bTutorial)
			{
				// the first shot's tutorial, a while after the player sits in the start barrel (once the in-game menu
				// is shown: a tutorial shown while the menus change has no popup to close)
				TriggerVolumeIfInBarrel volume = boxed<TriggerVolumeIfInBarrel>(goChild, "TutorialShoot", at(0), Vector3.one);
				TriggerDelay delay = volume.gameObject.AddComponent<TriggerDelay>();
				delay.m_fDelay = 1.5f;
				CmdTutorial cmdTutorial = volume.gameObject.AddComponent<CmdTutorial>();
				cmdTutorial.m_strTutorial = LocaText.Str.tut_shoot;
				delay.m_miCommand = cmdTutorial;
				volume.m_miCommand = delay;
			}
			Filler.fill(go);
			return go;
		});
	}

	// the area end: one long shot from its start to its end barrel (SegmentLoader moves the end barrel to where the
	// area ends), on the way the griffin game's volume: the player stops, taps hit the griffin, then the next area is
	// made and the player flies on into its start barrel
	private static GameObject segmentAreaEnd()
	{
		return EngineHost.BuildAsset<GameObject>(delegate
		{
			Segment seg = segmentRoot(c_strSegmentAreaEnd);
			GameObject go = seg.gameObject;
			GameObject goChild = seg.m_goChild;
			seg.m_barStart = barrel<Barrel>(go, "Barrel0", at(0), at(1));
			seg.m_barEnd = barrel<Barrel>(go, "Barrel1", at(1), at(2));
			perfectCheck(goChild, at(0));
			seg.m_arCollectable = new Collectable[] { pearl(goChild, at(0.5f)) };

			CmdGriffinGame griffinGame = Scenes.add<CmdGriffinGame>(goChild, "GriffinGame");
			griffinGame.transform.localPosition = at(1.5f);
			griffinGame.m_griffinAreaEnd = Scenes.add<GriffinAreaEnd>(griffinGame.gameObject, "Griffin");
			griffinGame.m_griffinAreaEnd.m_anim = griffinGame.m_griffinAreaEnd.gameObject.AddComponent<Animation>();
			griffinGame.m_dogAreaEnd = Scenes.add<DogAreaEnd>(griffinGame.gameObject, "Dog");
			griffinGame.m_dogAreaEnd.m_anim = griffinGame.m_dogAreaEnd.gameObject.AddComponent<Animation>();
			griffinGame.m_barEnd = seg.m_barEnd;
			griffinGame.m_gobjCollectable = pearlGriffin();
			griffinGame.m_fTimeEnd = 2f;
			TriggerVolume volume = boxed<TriggerVolume>(goChild, "GriffinVolume", at(1), new Vector3(1f, 6f, 6f));
			volume.m_miCommand = griffinGame;
			deathZone(goChild, at(1.5f), new Vector3(4f * c_fBarrelStep, 2f, 10f));
			Filler.fill(go);
			return go;
		});
	}

	private static Vector3 at(float _fStep)
	{
		return new Vector3(_fStep * c_fBarrelStep, 0f, 0f);
	}

	private static Segment segmentRoot(string _strName)
	{
		Segment seg = new GameObject(_strName).AddComponent<Segment>();
		seg.m_goChild = Scenes.child(seg.gameObject, "Child").gameObject;
		return seg;
	}

	// a barrel at _v3Pos (local to the segment) shooting to _v3Target: its trigger, the player's place in it, the end of
	// its shot and the camera's place between the two
	private static T barrel<T>(GameObject _goParent, string _strName, Vector3 _v3Pos, Vector3 _v3Target) where T : Barrel
	{
		T bar = Scenes.add<T>(_goParent, _strName);
		bar.transform.localPosition = _v3Pos;
		bar.m_sphereCol = bar.gameObject.AddComponent<SphereCollider>();
		bar.gameObject.AddComponent<BarrelTrigger>().m_barrel = bar;
		bar.m_barrelVis = Scenes.add<BarrelVis>(bar.gameObject, "BarrelVis");
		bar.m_barrelVis.m_anim = bar.m_barrelVis.gameObject.AddComponent<Animation>();
		bar.m_transPlayerPos = local(bar.gameObject, "PlayerPos", Vector3.zero);
		bar.m_transTargetPos = local(bar.gameObject, "TargetPos", _v3Target - _v3Pos);
		bar.m_transCamPos = local(bar.gameObject, "CamPos", (_v3Target - _v3Pos) * 0.5f + new Vector3(0f, 0f, c_fCamZ));
		bar.m_transStartRot = local(bar.gameObject, "StartRot", Vector3.zero);
		return bar;
	}

	private static Transform local(GameObject _goParent, string _strName, Vector3 _v3Local)
	{
		Transform trans = Scenes.child(_goParent, _strName);
		trans.localPosition = _v3Local;
		return trans;
	}

	private static T placed<T>(GameObject _goParent, string _strName, Vector3 _v3Pos) where T : Component
	{
		T comp = Scenes.add<T>(_goParent, _strName);
		comp.transform.localPosition = _v3Pos;
		return comp;
	}

	// a component that requires a collider, on a box of that size
	private static T boxed<T>(GameObject _goParent, string _strName, Vector3 _v3Pos, Vector3 _v3Size) where T : Component
	{
		Transform trans = local(_goParent, _strName, _v3Pos);
		trans.gameObject.AddComponent<BoxCollider>().size = _v3Size;
		return trans.gameObject.AddComponent<T>();
	}

	// the perfect shot: landing within its radius starts the time in which a shot is perfect
	private static void perfectCheck(GameObject _goParent, Vector3 _v3Pos)
	{
		placed<CheckPerfectRun>(_goParent, "CheckPerfectRun", _v3Pos).gameObject.AddComponent<SphereCollider>().radius = 1f;
	}

	// sends the player on from where it hits to _v3Target
	private static void bounceWall(GameObject _goParent, Vector3 _v3Pos, Vector3 _v3Target)
	{
		BounceWall wall = boxed<BounceWall>(_goParent, "BounceWall", _v3Pos, Vector3.one);
		wall.m_col = wall.collider;
		wall.m_transTargetPos = local(wall.gameObject, "TargetPos", _v3Target - _v3Pos);
	}

	// attacks the player flying into its range (a tap in the air punches it), else hits it
	private static void enemy(GameObject _goParent, Vector3 _v3Pos)
	{
		Enemy enemy = placed<Enemy>(_goParent, "Enemy", _v3Pos);
		SphereCollider colRange = enemy.gameObject.AddComponent<SphereCollider>();
		colRange.radius = enemy.m_fRange;
		enemy.m_colRange = colRange;
		enemy.m_enemyVis = Scenes.add<EnemyVis>(enemy.gameObject, "EnemyVis");
		enemy.m_enemyVis.m_anim = enemy.m_enemyVis.gameObject.AddComponent<Animation>();
		enemy.m_enemySounds = Scenes.add<EnemySounds>(enemy.gameObject, "EnemySounds");
		enemy.m_enemySounds.m_goAudioSource = audioSource();
	}

	// the killer track: the barrel's first landing starts the delay after which its zone comes on; the player still
	// in the barrel then falls with it and comes back in a BarrelRespawn where the barrel was
	private static void killerTrack(GameObject _goParent, Barrel _bar)
	{
		BarrelResetDeathZone reset = placed<BarrelResetDeathZone>(_goParent, "BarrelResetDeathZone", _bar.transform.localPosition);
		reset.m_barRef = _bar;
		reset.m_goRespawnBarrel = s_goBarrelRespawn;
		reset.m_col = reset.gameObject.AddComponent<BoxCollider>();
		reset.m_col.enabled = false;
		reset.m_transBarPos = local(reset.gameObject, "BarPos", Vector3.zero);
		TriggerDelay delay = reset.gameObject.AddComponent<TriggerDelay>();
		delay.m_fDelay = 1.5f;
		delay.m_miCommand = reset;
		_bar.m_cmdFirstEnter = delay;
	}

	private static void deathZone(GameObject _goParent, Vector3 _v3Pos, Vector3 _v3Size)
	{
		DeathZone deathZone = placed<DeathZone>(_goParent, "DeathZone", _v3Pos + new Vector3(0f, -8f, 0f));
		deathZone.m_eType = DeathZone.Type.die;
		deathZone.gameObject.AddComponent<BoxCollider>().size = _v3Size;
	}

	private static Collectable pearl(GameObject _goParent, Vector3 _v3Pos)
	{
		Collectable pearl = placed<Collectable>(_goParent, "Pearl", _v3Pos);
		SphereCollider col = pearl.gameObject.AddComponent<SphereCollider>();
		col.radius = c_fPearlRadius;
		pearl.m_col = col;
		pearl.m_goParent = pearl.gameObject;
		pearl.m_eType = Collectable.Type.pearl;
		return pearl;
	}

	// the pearls the griffin game throws: flying off, all collected when the game ends
	private static GameObject pearlGriffin()
	{
		return EngineHost.BuildAsset<GameObject>(delegate
		{
			Collectable pearl = new GameObject("PearlGriffin").AddComponent<Collectable>();
			pearl.m_col = pearl.gameObject.AddComponent<SphereCollider>();
			pearl.m_col.enabled = false;
			pearl.m_rigid = pearl.gameObject.AddComponent<Rigidbody>();
			pearl.m_goParent = pearl.gameObject;
			pearl.m_eType = Collectable.Type.pearl;
			Filler.fill(pearl.gameObject);
			return pearl.gameObject;
		});
	}

	// ---- the player ----

	// a pearl is collected by whatever touches it: the pearl detection reaches further than the capsule (a ball, the
	// same in any flight direction) by more than a frame's flight, so that a pearl meets one of them first
	private const float c_fCollectRadius = 2f;
	private const float c_fPearlRadius = 0.4f;

	// on the player layer: its capsule (which also finds the enemies to punch), the detection of pearls around it, its
	// skin (the code puts the chosen one on at its start)
	public static NoahPlayer player()
	{
		NoahPlayer player = Scenes.add<NoahPlayer>(null, "Player");
		GameObject go = player.gameObject;
		go.layer = MiLayerMask.iPlayer;
		go.AddComponent<Rigidbody>().isKinematic = true;
		player.m_capsuleCollider = go.AddComponent<CapsuleCollider>();
		player.m_capsuleCollider.isTrigger = true;
		player.m_capsuleCollider.height = 1f;
		player.m_arCollider = new Collider[] { player.m_capsuleCollider };
		player.m_fSpeed = c_fPlayerSpeed;
		player.m_collectableDetection = Scenes.add<CollectableDetection>(go, "CollectableDetection");
		player.m_collectableDetection.m_colSphere = triggerSphere(player.m_collectableDetection.gameObject, c_fCollectRadius);
		player.m_collectableDetection.m_colBoxKickStart = player.m_collectableDetection.gameObject.AddComponent<BoxCollider>();
		player.m_collectableDetection.m_colBoxKickStart.isTrigger = true;
		player.m_enemyDetection = go.AddComponent<EnemyDetection>();
		GameObject goSkin = (GameObject)Object.Instantiate(Resources.Load(c_strModels + ShopItem.ItemID.CharacterFinny));
		goSkin.transform.parent = go.transform;
		player.m_playerVis = goSkin.GetComponent<PlayerVis>();
		// above the level until the start puts it into the start barrel
		go.transform.position = new Vector3(0f, 20f, 0f);
		return player;
	}

	private static SphereCollider triggerSphere(GameObject _go, float _fRadius)
	{
		SphereCollider col = _go.AddComponent<SphereCollider>();
		col.isTrigger = true;
		col.radius = _fRadius;
		return col;
	}
}
