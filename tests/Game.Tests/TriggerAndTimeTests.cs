using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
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
		// The box spans x from -1 to 1, and the sphere of radius 0.5 touches it while its centre
		// lies between 1.5 and -1.5.
		box.size = new Vector3(2f, 2f, 2f);
		TriggerVolume volume = goVolume.AddComponent<TriggerVolume>();
		volume.m_miCommand = _cmdEnter;
		volume.m_miCommandOnLeave = _cmdLeave;
		volume.m_bOnce = _bOnce;

		GameObject goPlayer = new GameObject("player");
		// The player starts far off so it touches nothing until flyIn.
		goPlayer.transform.position = new Vector3(100f, 0f, 0f);
		goPlayer.AddComponent<SphereCollider>().radius = 0.5f;
		Rigidbody rb = goPlayer.AddComponent<Rigidbody>();
		// Gravity is off so the body moves straight along x at the velocity it is given.
		rb.useGravity = false;
		return rb;
	}

	// from x = 4 at 6 m/s to the left: inside the box from 0.42 s, out of it again from 0.92 s
	private static void flyIn(Rigidbody _rbPlayer)
	{
		// The sphere first touches the box after 2.5 / 6 ≈ 0.42 s and leaves it after 5.5 / 6 ≈
		// 0.92 s.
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
			// The counter keeps counting past its target, so only the once stops the door from
			// opening a second time.
			counter.m_bOnlyOnce = false;
			counter.m_miCommand = once;
			TriggerDelay delay = new GameObject("delay").AddComponent<TriggerDelay>();
			// The entry at 0.42 s plus the 0.5 s delay makes the counter count at about 0.92 s:
			// still 0 at 0.5 s, then 1 at 1 s.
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
		// One second covers the entry and the delay.
		EngineHost.StepSeconds(1f);
		Assert.Equal(2, counter.iCount);
		Assert.True(goDoor.activeSelf);

		// The door is closed by hand; the third count reaches the once, which has already fired.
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
		// At 0.5 s the player is inside the box (0.42 to 0.92 s), and at 1 s it is out again.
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
			// A target of 5 is never reached, so the count alone shows the entries. The lamp
			// staying on shows that the leave command never ran.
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
		// Before the first step nothing has run yet; the command runs when the scene starts.
		Assert.False(goDoor.activeSelf);
		EngineHost.Step();
		Assert.True(goDoor.activeSelf);
	}

	// a non-looping array runs its commands in turn, after the last one nothing until it is reset
	[Fact]
	public void arrayRunsItsCommandsInTurnThenNothingUntilReset()
	{
		GameObject goLamp = null, goDoor = null;
		TriggerArray array = null;
		GameRun.loadScene("level", delegate
		{
			goLamp = new GameObject("lamp");
			goLamp.SetActive(false);
			goDoor = new GameObject("door");
			goDoor.SetActive(false);
			array = new GameObject("array").AddComponent<TriggerArray>();
			array.m_arMiCommands = new MiCommand[] { newCmdSetActive(goLamp, true), newCmdSetActive(goDoor, true) };
		});
		array.trigger();
		array.trigger();
		Assert.True(goLamp.activeSelf && goDoor.activeSelf);
		goLamp.SetActive(false);
		array.trigger();
		// After the last command, a further trigger runs nothing.
		Assert.False(goLamp.activeSelf);
		array.resetTriggerToZero();
		array.trigger();
		Assert.True(goLamp.activeSelf);
	}

	// the material takes the set color, at once or along the lerp time (linear without a curve)
	[Fact]
	public void materialChangesToTheSetColorAlongTheLerpTime()
	{
		CmdMaterialChangeColor cmd = null;
		GameRun.loadScene("level", delegate
		{
			cmd = new GameObject("cmd").AddComponent<CmdMaterialChangeColor>();
			cmd.m_render = cmd.gameObject.AddComponent<MeshRenderer>();
			cmd.m_color = Color.red;
			// An empty curve counts as no curve, so the lerp is linear.
			cmd.m_animCurveColorLerp = new AnimationCurve();
			cmd.m_fLerpTime = 2f;
		});
		Material mat = cmd.m_render.material;
		cmd.trigger();
		// m_bLerp is still off here, so the color is set at once.
		Assert.Equal(Color.red, mat.color);
		cmd.m_color = Color.green;
		cmd.m_bLerp = true;
		cmd.trigger();
		EngineHost.StepSeconds(1f);
		// Halfway through the 2 s lerp, green is at about 0.5.
		Assert.Equal(0.5f, mat.color.g, 0.05f);
		EngineHost.StepSeconds(1.1f);
		Assert.Equal(Color.green, mat.color);
	}

	// clearing the deactivated objects takes them out of their group: the choices after it are among the kept ones
	[Fact]
	public void randomActivatorKeepsOnlyTheObjectsLeftAfterClearing()
	{
		RandomObjectActivator activator = null;
		GameRun.loadScene("level", delegate
		{
			activator = new GameObject("activator").AddComponent<RandomObjectActivator>();
			// Without a shuffle at start, the active objects are the ones set up here.
			activator.m_bShuffleAtStart = false;
			RandomObjectActivator.ObjectList group = new RandomObjectActivator.ObjectList();
			for (int i = 0; i < 3; i++)
				group.m_listObjectGroup.Add(new GameObject("rock " + i));
			group.m_listObjectGroup[1].SetActive(false);
			group.m_listObjectGroup[2].SetActive(false);
			activator.m_listObjectGroups.Add(group);
		});
		List<GameObject> list = activator.m_listObjectGroups[0].m_listObjectGroup;
		GameObject goKept = list[0];
		activator.clearDeactivatedObjects();
		Assert.Equal(new GameObject[] { goKept }, list);
		activator.chooseRandomObjects();
		// A second clear after choosing must leave no destroyed entry behind in the list.
		activator.clearDeactivatedObjects();
		Assert.DoesNotContain(list, delegate (GameObject _go) { return _go == null; });
	}

	// a looping system played in real time: a stop lets its particles die out and ends the run, a play loops again
	[Fact]
	public void particleHelperStopsALoopingSystemOnceItsParticlesDie()
	{
		ParticleSystem ps = null;
		ParticleIgnoreTimeScaleHelper helper = null;
		GameRun.loadScene("level", delegate
		{
			ps = new GameObject("sparks").AddComponent<ParticleSystem>();
			ps.playOnAwake = false;
			// With a 1 s lifetime, the 1.5 s after stop lets every particle die.
			ps.startLifetime = 1f;
			helper = ps.gameObject.AddComponent<ParticleIgnoreTimeScaleHelper>();
		});
		helper.playParticle();
		EngineHost.StepSeconds(2f);
		Assert.True(ps.particleCount > 0);
		helper.stopParticle();
		EngineHost.StepSeconds(1.5f);
		Assert.Equal(0, ps.particleCount);
		// Once the run has ended, the system does not start again by itself.
		EngineHost.StepSeconds(0.5f);
		Assert.Equal(0, ps.particleCount);
		helper.playParticle();
		EngineHost.StepSeconds(3f);
		Assert.True(ps.particleCount > 0);
	}

	// a tween reversed part way runs back from where it is; a ping-pong's out curve runs for its own length
	[Fact]
	public void tweenRunsBackFromWhereItIsAndItsOutCurveForItsOwnLength()
	{
		MiTweenPos tween = null, pingPong = null;
		GameRun.loadScene("level", delegate
		{
			tween = new GameObject("tween").AddComponent<MiTweenPos>();
			tween.m_v3End = new Vector3(10f, 0f, 0f);
			pingPong = new GameObject("pingPong").AddComponent<MiTweenPos>();
			pingPong.m_v3End = new Vector3(10f, 0f, 0f);
			pingPong.m_eStyle = MiTween.Style.PingPongOnce;
			pingPong.m_bUseOutCurve = true;
			pingPong.m_acOut = AnimationCurve.Linear(0f, 0f, 2f, 1f);
			pingPong.m_fDurationOut = 2f;
		});
		tween.play();
		pingPong.play();
		EngineHost.StepSeconds(0.3f);
		float fX = tween.transform.localPosition.x;
		tween.reverse();
		// A single step after reverse moves the tween back by at most 0.5, and never forward.
		EngineHost.Step();
		Assert.InRange(tween.transform.localPosition.x, fX - 0.5f, fX);
		EngineHost.StepSeconds(0.5f);
		Assert.Equal(MiTween.State.off, tween.eState);
		Assert.Equal(0f, tween.transform.localPosition.x, 0.01f);

		EngineHost.StepSeconds(1.2f);
		Assert.Equal(5f, pingPong.transform.localPosition.x, 0.5f);
		EngineHost.StepSeconds(1.1f);
		Assert.Equal(MiTween.State.off, pingPong.eState);
		Assert.Equal(0f, pingPong.transform.localPosition.x, 0.01f);
	}

	// a rotation at a speed takes the time of all its axes' turns, whatever their signs
	[Fact]
	public void rotationTweenAtASpeedTakesTheTimeOfItsTurns()
	{
		MiTweenRot tween = null;
		GameRun.loadScene("level", delegate
		{
			tween = new GameObject("tween").AddComponent<MiTweenRot>();
			tween.m_v3End = new Vector3(0f, 90f, -90f);
			tween.m_bUseSpeeds = true;
			// The turns are 90 and 90 degrees, whatever their signs, 180 in all. At 90 per second
			// that takes 2 s, so the tween is still running at 1 s and done by 2.1 s.
			tween.m_fSpeed = 90f;
		});
		tween.play();
		EngineHost.StepSeconds(1f);
		Assert.Equal(MiTween.State.runIn, tween.eState);
		EngineHost.StepSeconds(1.1f);
		Assert.Equal(MiTween.State.off, tween.eState);
		// A quaternion and its negation are the same rotation, so the absolute value of the dot
		// product is compared against 1.
		Assert.Equal(1f, Mathf.Abs(Quaternion.Dot(tween.transform.localRotation, Quaternion.Euler(tween.m_v3End))), 0.001f);
	}

	// a tween's sound fades in on play and out on pause; played again during the fade-out it fades back in and sounds on
	[Fact]
	public void tweenSoundPlayedAgainDuringItsFadeOutSoundsOn()
	{
		MiTweenPos tween = null;
		AudioSource source = null;
		GameRun.loadScene("level", delegate
		{
			tween = new GameObject("tween").AddComponent<MiTweenPos>();
			tween.m_eStyle = MiTween.Style.Loop;
			MiTweenRunningAudio running = tween.gameObject.AddComponent<MiTweenRunningAudio>();
			source = running.m_audioSource = tween.gameObject.AddComponent<AudioSource>();
			// The fade takes 1 s, so after 1.1 s the volume is full.
			running.m_acFade = AnimationCurve.Linear(0f, 0f, 1f, 1f);
			running.m_sfxInfo = new SfxInfo();
			// A clip is set so the sound has something to play.
			running.m_sfxInfo.m_arAudioClip = new AudioClip[] { new AudioClip() };
			tween.m_miTweenRunning = running;
		});
		tween.play();
		EngineHost.StepSeconds(1.1f);
		Assert.Equal(1f, source.volume);
		tween.pause();
		EngineHost.StepSeconds(0.5f);
		tween.play();
		EngineHost.StepSeconds(1.5f);
		Assert.True(source.isPlaying);
		Assert.Equal(1f, source.volume, 0.01f);
	}

	// the game's music with its track, not playing; its ducks run along a linear curve in a second
	private static MiMusic buildMusic()
	{
		MiMusic music = new GameObject("Music").AddComponent<MiMusic>();
		music.m_MusicTrackMusic = Assets.musicTrack(music.gameObject);
		// The track is kept stopped so that changeTrack finds the music not playing.
		music.m_MusicTrackMusic.m_audioSource.playOnAwake = false;
		music.m_acDuckStart = music.m_acDuckEnd = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		return music;
	}

	// a track change while the music is not playing puts the new clip on its track, which the music then plays
	[Fact]
	public void musicChangedWhileNotPlayingPlaysTheNewTrack()
	{
		GameRun.newEngineAndSave();
		MiMusic music = null;
		GameRun.loadScene("level", delegate { music = buildMusic(); });
		AudioClip clip = new AudioClip();
		music.changeTrack(clip);
		music.trigger();
		AudioSource source = music.m_MusicTrackMusic.m_audioSource;
		Assert.Same(clip, source.clip);
		Assert.True(source.isPlaying);
	}

	// a sound ducking the music gives the music back after it, also when it has no clip to play; then it plays again
	[Fact]
	public void soundDuckingTheMusicWithNoClipGivesTheMusicBack()
	{
		GameRun.newEngineAndSave();
		MiMusic music = null;
		CmdAudioPlay cmd = null;
		GameRun.loadScene("level", delegate
		{
			music = buildMusic();
			cmd = new GameObject("sound").AddComponent<CmdAudioPlay>();
			cmd.m_bDuckMusic = true;
			cmd.m_sfxInfo = new SfxInfo();
			// With an empty clip array the sound plays nothing, but it still ducks the music.
			cmd.m_sfxInfo.m_arAudioClip = new AudioClip[0];
		});
		AudioSource source = music.m_MusicTrackMusic.m_audioSource;
		EngineHost.Step();
		cmd.trigger();
		EngineHost.StepSeconds(0.5f);
		Assert.True(source.volume < 0.9f);
		EngineHost.StepSeconds(2f);
		// After 2 s the duck is over and the volume is back.
		Assert.Equal(1f, source.volume, 0.01f);
		cmd.trigger();
		EngineHost.StepSeconds(0.5f);
		Assert.True(source.volume < 0.9f);
	}

	// each test starts on a fresh engine: MiTime's object is gone with it and init makes a new one
	private static MiTime freshTime()
	{
		// Resetting the engine destroys MiTime's object, so init has to make a new one.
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
			// Each delegate captures a copy of i, so each lerp writes to its own slot.
			int iIndex = i;
			new CoroLerp().start(_time, AnimationCurve.Linear(0f, 0f, 1f, 1f), 0f, 10f, delegate (float _fValue) { arValues[iIndex] = _fValue; }, null, 1f, _arModes[i]);
		}
		// The values fill in only as the engine steps.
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
		// Half a second at scale 0.5 is a quarter of the lerp, giving 2.5; the mode that ignores
		// the scale has gone halfway, to 5.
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
		// Pausing sets the time scale to 0 but keeps the 0.5 set above.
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
		// Game time starts moving only after the unpause, so it reaches 2.5 in the next 0.5 s,
		// while the ignoring mode stands at 5.
		Assert.Equal(2.5f, arValues[0], 0.4f);
		Assert.Equal(5f, arValues[1], 0.4f);
	}

	// an events lerp (an internal helper, started through its own public start) paused part way holds its value and
	// its finish until it is unpaused
	[Fact]
	public void eventsLerpHoldsWhilePaused()
	{
		MiTime time = freshTime();
		float fValue = 0f;
		bool bFinished = false;
		// The type is internal, so it is fetched by name. DeclaredOnly picks its own start rather
		// than CoroLerp's.
		Type type = typeof(CoroLerp).Assembly.GetType("CoroLerpEvents");
		CoroLerp lerp = (CoroLerp)Activator.CreateInstance(type, true);
		IList listEvents = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type.GetNestedType("EventsByTime")));
		type.GetMethod("start", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Invoke(lerp, new object[] {
			time, AnimationCurve.Linear(0f, 0f, 1f, 1f), 0f, 10f, (CoroLerp.delegateLerp)delegate (float _f) { fValue = _f; },
			listEvents, (CoroLerp.delegateEnd)delegate { bFinished = true; }, 1f, MiTime.TimeMode.deltaTime });
		EngineHost.StepSeconds(0.5f);
		lerp.pause(true);
		float fPaused = fValue;
		// A full second passes while paused, which is longer than the lerp's whole duration.
		EngineHost.StepSeconds(1f);
		Assert.Equal(CoroLerp.State.pause, lerp.eState);
		Assert.Equal(fPaused, fValue);
		Assert.False(bFinished);
		lerp.pause(false);
		// 0.5 s before the pause plus 0.6 s after it passes the lerp's 1 s.
		EngineHost.StepSeconds(0.6f);
		Assert.True(bFinished);
		Assert.Equal(10f, fValue, 0.01f);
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
		// The second spent paused does not count toward the freeze.
		EngineHost.StepSeconds(1f);
		time.bPaused = false;
		// 0.4 s is less than the 0.5 s freeze.
		EngineHost.StepSeconds(0.4f);
		Assert.False(bCalled);
		Assert.Equal(0f, Time.timeScale);
		// With 0.6 s in all, the freeze has ended and the scale set before it returns.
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
		// The scale fades from 1 to 0.2 along the 1 s curve; halfway, at 0.5 s, it is 0.6.
		time.fadeTimeScale(curve, 0.2f);
		EngineHost.StepSeconds(0.5f);
		Assert.Equal(0.6f, Time.timeScale, 0.05f);
		EngineHost.StepSeconds(0.6f);
		Assert.Equal(0.2f, Time.timeScale, 0.001f);

		bool bCalled = false;
		time.fadeTimeScale(curve, 2f);
		time.freezeGame(0.5f, delegate { bCalled = true; });
		time.bPaused = true;
		// resetAll ends the fade, the freeze and the pause together, with a scale of 1 and no
		// callback.
		time.resetAll();
		EngineHost.StepSeconds(1.5f);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(time.bPaused);
		Assert.False(bCalled);
	}
}
