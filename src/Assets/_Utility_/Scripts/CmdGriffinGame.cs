/*
 * Runs the end-of-area griffin fight as a command. trigger pauses the special bar and the player,
 * spawns fight particles, zooms the camera and ducks the music, then calls end after m_fTimeEnd.
 * Until end runs, each left click spawns collectables and plays the griffin hit animation. end
 * starts StartFixedFrame, which plays the win animations and shows the polaroid with a hit count
 * before fixedFrame freezes the game and prepares segments. finish then restores the camera,
 * player and music, collects the spawned items and announces the distance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CmdGriffinGame : MiCommand {

	/// <summary>
	/// Number of collectables spawned per click.
	/// </summary>
	private const float c_fSpawnRate = 3;

	public float m_fTargetTime = 0.5f; // time it takes for player to gets hit
	public float m_fTimeSpawnParticle = 0.3f; // delay to spawn tung particle
	public float m_fTimeEnd = 0.3f; // delay to spawn star particle
	public AnimationCurve m_acSlowTime; // slow time curve
	public AnimationCurve m_acResetTime; // reset time curve
	public float m_fFOV = 10; // target fov
	public float m_fSpeedIn = 1; // speed to reach target fov
	public float m_fSpeedReset = 2; // speed to reset fov
	public float m_fFreezeTime = 1; // freeze time while the player ride the griffin
	public GriffinAreaEnd m_griffinAreaEnd;
	public DogAreaEnd m_dogAreaEnd;
	public GameObject[] m_goPsFight;
	public Transform m_transPsFightSpawn;

	public Barrel m_barEnd;
	public AnimationCurve m_acFOV;

	public GameObject m_goStarSprite;
	private CoroWait m_cw;
	private bool m_bTriggered;

	// Collectables
	public GameObject m_gobjCollectable;
	private List<Collectable> m_lCollectables = new List<Collectable>();
	public int m_iCollectablesPerHit = 5;
	public Vector2 m_v2CollectableStartForce = new Vector2(30, 50);
	public Vector2 m_v2CollectableSpawnOffset = new Vector2(1, 3);
	public Transform m_transPlayerWinPos;
	public GameObject[] m_arGameobjectRendererTutorial;

	private bool gameOver;

	public override void trigger(float _fOffset = 0) {
		m_bTriggered = true;
		m_cw = new CoroWait();

		SpecialBar.instance.pauseDecrease(true);

		spawnParticle();
	}

   private void spawnParticle() {

      NoahPlayer.instance.pauseMovement(true);

		for (int i = 0; i < m_goPsFight.Length; ++i) {
			Instantiate(m_goPsFight[i], m_transPsFightSpawn.position, m_transPsFightSpawn.rotation);
		}

      CameraGame.instance.m_cameraFOV.animateFOV(m_fFOV, m_acFOV, m_fSpeedIn);
      m_cw.start(this, end, m_fTimeEnd, MiTime.TimeMode.deltaTime);

      MiMusic.instance.duck(true, 0.3f, MiTime.TimeMode.deltaTimeIgnoreTimeScale);
	}

	private void end() {
		m_griffinAreaEnd.playHideAni();
		m_goStarSprite.gameObject.SetActive(true);
		StartCoroutine(StartFixedFrame());

		m_bTriggered = false;
	}

   private void finish() {

      m_griffinAreaEnd.playDieAni();
      collectCollectables();

      CameraGame.instance.m_cameraFOV.resetFOV(m_acFOV, m_fSpeedReset);

      m_goStarSprite.gameObject.SetActive(false);

      NoahPlayer nPlayer = NoahPlayer.instance;
      nPlayer.stopFreeDogAni();
      nPlayer.pauseMovement(false);

      Destroy(m_dogAreaEnd.gameObject);

      MiMusic.instance.duck(false, 0.2f, MiTime.TimeMode.deltaTimeIgnoreTimeScale);

      PolaroidEffect.instance.show(false, null);

      if(Score.instance != null)
         Score.instance.freeDog();
      
      if (Announcer.instance != null)
			Announcer.instance.displayAnnouncer((((nPlayer.iAreaCurrent + 1) * 200) + LocaText.getText(LocaText.Str.ing_Meters)), 1.5f);
   }

	private void Update() {

		// A click counts only while the fight is active and not over, while the game is not
		// paused, and when the pointer last hit no UI collider.
		if (m_bTriggered && !gameOver && Time.timeScale > 0 && UICamera.lastHit.collider == null && MiInput.getButtonDown(MiInput.Button.MouseLeft)) {

			spawnCollectables();
            m_griffinAreaEnd.playHitAni();
		}
	}

	private void spawnCollectables() {

		Vector3 v3PlayerPos = NoahPlayer.instance.trans.position;

		for (int i = 0; i < c_fSpawnRate; ++i) {
			// The offset is a random point in the unit circle scaled by a distance within the
			// spawn-offset range, and the start force points outward along it; an offset of zero
			// length normalizes to zero, so that item gets no push.
			Vector3 v3SpawnOffset = Random.insideUnitCircle * Random.Range(m_v2CollectableSpawnOffset.x, m_v2CollectableSpawnOffset.y);

			Collectable collectable = ((GameObject)Instantiate(m_gobjCollectable, v3PlayerPos + v3SpawnOffset, Quaternion.identity)).GetComponent<Collectable>();
			collectable.m_bFillSpecialBar = false;
			m_lCollectables.Add(collectable);

			Vector2 v2StartForce = (Vector2)v3SpawnOffset.normalized * Random.Range(m_v2CollectableStartForce.x, m_v2CollectableStartForce.y);
			collectable.m_rigid.AddForce(new Vector3(v2StartForce.x, v2StartForce.y, 0), ForceMode.VelocityChange);
		}
	}

   private void collectCollectables() {

		StartCoroutine(collectCollectablesDelayed());
   }

	private IEnumerator collectCollectablesDelayed() {

		int iCount = 0;

		// Items are collected in batches, with a frame yielded after the 12th item and then after
		// every 11 more, so the work is spread over frames.
		for (int i = 0; i < m_lCollectables.Count; ++i) {
			m_lCollectables[i].collect(true);
			if (iCount > 10) {
				iCount = 0;
				yield return null;
			}
			++iCount;
		}
	}

   private
   IEnumerator StartFixedFrame() {

		gameOver = true;
		m_dogAreaEnd.playHappyAni();
		NoahPlayer.instance.m_playerVis.playerSounds.winGriffinGame();
		float fWait = NoahPlayer.instance.fPlayFreeDogAni(m_transPlayerWinPos);
		yield return new WaitForSeconds(fWait);
		int iHits = 0;
		if (m_lCollectables.Count > 0) {
			// The hit count is the number of collectables divided by the three spawned per click,
			// using integer division; e.g. 14 collectables give 4 hits.
			iHits = m_lCollectables.Count / 3;
		}
		PolaroidEffect.instance.m_labelHits.text = LocaText.getText(LocaText.Str.ing_Hits) + " " + iHits;
		PolaroidEffect.instance.show(true, fixedFrame);
   }

	private void fixedFrame() {
      // finish is passed as the freeze callback, and the garbage collection and asset unload below
      // run during the freeze.
      MiTime.instance.freezeGame(m_fFreezeTime, finish);

		if (GameState.Instance.m_bKickstartActive) {
			SegmentLoader.instance.deleteSegmentsKickStart(NoahPlayer.instance.segCurrent);
		}

		System.GC.Collect();
		Resources.UnloadUnusedAssets();

		if (SegmentLoader.instance != null) {
			// Either extends the segments from the end barrel's x position or builds a whole new
			// area, depending on SegmentLoader's flag.
			if (SegmentLoader.instance.m_bLoadAtGriffinElement == false) {
				SegmentLoader.instance.checkForSegmentCreation(m_barEnd.transform.position.x);
			}
			else {
				SegmentLoader.instance.createSegmentsArea(GraphicSegmentsGenerator.instance.createArea());
			}
		}
	}
}
