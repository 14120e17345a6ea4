using UnityEngine;
using Xunit;

public class TriggerAndTimeTests
{
	// a level's trigger box at the origin, and the player's body waiting far off; flyIn sends it through the box
	private static Rigidbody buildVolume(MiCommand _cmdEnter, MiCommand _cmdLeave, bool _bOnce)
	{
		GameObject goVolume = new GameObject("volume");
		BoxCollider box = goVolume.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(2f, 2f, 2f);
		TriggerVolume volume = goVolume.AddComponent<TriggerVolume>();
		volume.m_miCommand = _cmdEnter;
		volume.m_miCommandOnLeave = _cmdLeave;
		volume.m_bOnce = _bOnce;

		GameObject goPlayer = new GameObject("player");
		goPlayer.transform.position = new Vector3(100f, 0f, 0f);
		goPlayer.AddComponent<SphereCollider>().radius = 0.5f;
		Rigidbody rb = goPlayer.AddComponent<Rigidbody>();
		rb.useGravity = false;
		return rb;
	}

	// from x = 4 at 6 m/s to the left: inside the box from 0.42 s, out of it again from 0.92 s
	private static void flyIn(Rigidbody _rbPlayer)
	{
		_rbPlayer.transform.position = new Vector3(4f, 0f, 0f);
		_rbPlayer.velocity = new Vector3(-6f, 0f, 0f);
	}

	private static CmdSetActive newCmdSetActive(GameObject _go, bool _bActivate)
	{
		CmdSetActive cmd = new GameObject("cmd " + _go.name).AddComponent<CmdSetActive>();
		cmd.m_arGOs = new GameObject[] { _go };
		cmd.m_bActivate = _bActivate;
		return cmd;
	}

	// volume → group → (a lamp at once, and delay → counter of 2 entries → once → the door)
	[Fact]
	public void playerFlyingIntoAVolumeRunsTheLevelsTriggerChain()
	{
		GameObject goLamp = null, goDoor = null;
		TriggerCounter counter = null;
		Rigidbody rbPlayer = null;
		GameRun.loadScene("level", delegate
		{
			goLamp = new GameObject("lamp");
			goLamp.SetActive(false);
			goDoor = new GameObject("door");
			goDoor.SetActive(false);
			TriggerOnce once = new GameObject("once").AddComponent<TriggerOnce>();
			once.m_miCommand = newCmdSetActive(goDoor, true);
			counter = new GameObject("counter").AddComponent<TriggerCounter>();
			counter.m_iCountTarget = 2;
			counter.m_bOnlyOnce = false;
			counter.m_miCommand = once;
			TriggerDelay delay = new GameObject("delay").AddComponent<TriggerDelay>();
			delay.m_fDelay = 0.5f;
			delay.m_miCommand = counter;
			TriggerGroup group = new GameObject("group").AddComponent<TriggerGroup>();
			group.m_arMiCommands = new MiCommand[] { newCmdSetActive(goLamp, true), delay };
			rbPlayer = buildVolume(group, null, false);
		});

		flyIn(rbPlayer);
		EngineHost.StepSeconds(0.5f);
		Assert.True(goLamp.activeSelf);
		Assert.Equal(0, counter.iCount);
		EngineHost.StepSeconds(0.5f);
		Assert.Equal(1, counter.iCount);
		Assert.False(goDoor.activeSelf);

		flyIn(rbPlayer);
		EngineHost.StepSeconds(1f);
		Assert.Equal(2, counter.iCount);
		Assert.True(goDoor.activeSelf);

		goDoor.SetActive(false);
		flyIn(rbPlayer);
		EngineHost.StepSeconds(1f);
		Assert.Equal(3, counter.iCount);
		Assert.False(goDoor.activeSelf);
	}

	[Fact]
	public void volumeRunsItsLeaveCommandWhenThePlayerFliesOut()
	{
		GameObject goLamp = null;
		Rigidbody rbPlayer = null;
		GameRun.loadScene("level", delegate
		{
			goLamp = new GameObject("lamp");
			goLamp.SetActive(false);
			rbPlayer = buildVolume(newCmdSetActive(goLamp, true), newCmdSetActive(goLamp, false), false);
		});

		flyIn(rbPlayer);
		EngineHost.StepSeconds(0.5f);
		Assert.True(goLamp.activeSelf);
		EngineHost.StepSeconds(0.5f);
		Assert.False(goLamp.activeSelf);
	}

	// m_bOnce (the default) switches the volume's collider off on the first entry: no second entry, and no leaving
	[Fact]
	public void onceVolumeTakesOnlyTheFirstEntry()
	{
		GameObject goLamp = null;
		TriggerCounter counter = null;
		Rigidbody rbPlayer = null;
		GameRun.loadScene("level", delegate
		{
			goLamp = new GameObject("lamp");
			counter = new GameObject("counter").AddComponent<TriggerCounter>();
			counter.m_iCountTarget = 5;
			rbPlayer = buildVolume(counter, newCmdSetActive(goLamp, false), true);
		});

		flyIn(rbPlayer);
		EngineHost.StepSeconds(1f);
		flyIn(rbPlayer);
		EngineHost.StepSeconds(1f);
		Assert.Equal(1, counter.iCount);
		Assert.True(goLamp.activeSelf);
	}

	[Fact]
	public void commandMarkedAtStartRunsWhenTheSceneStarts()
	{
		GameObject goDoor = null;
		GameRun.loadScene("level", delegate
		{
			goDoor = new GameObject("door");
			goDoor.SetActive(false);
			newCmdSetActive(goDoor, true).m_bAtStart = true;
		});
		Assert.False(goDoor.activeSelf);
		EngineHost.Step();
		Assert.True(goDoor.activeSelf);
	}

	// each test starts on a fresh engine: MiTime's object is gone with it and init makes a new one
	private static MiTime freshTime()
	{
		EngineHost.Reset();
		MiTime.init();
		EngineHost.Step();
		return MiTime.instance;
	}

	private static float[] lerpsFrom0To10In1s(MiTime _time, params MiTime.TimeMode[] _arModes)
	{
		float[] arValues = new float[_arModes.Length];
		for (int i = 0; i < _arModes.Length; i++)
		{
			int iIndex = i;
			new CoroLerp().start(_time, AnimationCurve.Linear(0f, 0f, 1f, 1f), 0f, 10f, delegate (float _fValue) { arValues[iIndex] = _fValue; }, null, 1f, _arModes[i]);
		}
		return arValues;
	}

	[Fact]
	public void timeScaleSlowsGameTimeLerpsButNotThoseIgnoringIt()
	{
		MiTime time = freshTime();
		time.setTime(0.5f);
		Assert.Equal(0.5f, Time.timeScale);
		EngineHost.Step();
		float[] arValues = lerpsFrom0To10In1s(time, MiTime.TimeMode.deltaTime, MiTime.TimeMode.deltaTimeIgnoreTimeScale);
		EngineHost.StepSeconds(0.5f);
		Assert.Equal(2.5f, arValues[0], 0.4f);
		Assert.Equal(5f, arValues[1], 0.4f);
	}

	// a pause stops game time and the ignore-time-scale mode, only real time goes on; unpausing gives back the set scale
	[Fact]
	public void pauseHoldsLerpsExceptRealTimeAndKeepsTheTimeScale()
	{
		MiTime time = freshTime();
		time.setTime(0.5f);
		time.bPaused = true;
		Assert.Equal(0f, Time.timeScale);
		EngineHost.Step();
		float[] arValues = lerpsFrom0To10In1s(time, MiTime.TimeMode.deltaTime, MiTime.TimeMode.deltaTimeIgnoreTimeScale, MiTime.TimeMode.realDeltaTimeNoPause);
		EngineHost.StepSeconds(0.5f);
		Assert.Equal(0f, arValues[0]);
		Assert.Equal(0f, arValues[1]);
		Assert.Equal(5f, arValues[2], 0.4f);

		time.bPaused = false;
		Assert.Equal(0.5f, Time.timeScale);
		EngineHost.StepSeconds(0.5f);
		Assert.Equal(2.5f, arValues[0], 0.4f);
		Assert.Equal(5f, arValues[1], 0.4f);
	}

	// freezeGame (a CoroWait in real time) stops the game for its time, held while paused, then calls back
	[Fact]
	public void freezeGameStopsTimeForItsDurationThenRestoresTheScaleAndCallsBack()
	{
		MiTime time = freshTime();
		time.setTime(0.5f);
		bool bCalled = false;
		time.freezeGame(0.5f, delegate { bCalled = true; });
		Assert.Equal(0f, Time.timeScale);
		time.bPaused = true;
		EngineHost.StepSeconds(1f);
		time.bPaused = false;
		EngineHost.StepSeconds(0.4f);
		Assert.False(bCalled);
		Assert.Equal(0f, Time.timeScale);
		EngineHost.StepSeconds(0.2f);
		Assert.True(bCalled);
		Assert.Equal(0.5f, Time.timeScale);
	}

	// the fade runs in real time along its curve; resetAll ends a fade, a freeze (without its callback) and a pause
	[Fact]
	public void fadeTimeScaleReachesItsTargetAndResetAllEndsEverything()
	{
		MiTime time = freshTime();
		AnimationCurve curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		time.fadeTimeScale(curve, 0.2f);
		EngineHost.StepSeconds(0.5f);
		Assert.Equal(0.6f, Time.timeScale, 0.05f);
		EngineHost.StepSeconds(0.6f);
		Assert.Equal(0.2f, Time.timeScale, 0.001f);

		bool bCalled = false;
		time.fadeTimeScale(curve, 2f);
		time.freezeGame(0.5f, delegate { bCalled = true; });
		time.bPaused = true;
		time.resetAll();
		EngineHost.StepSeconds(1.5f);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(time.bPaused);
		Assert.False(bCalled);
	}
}
