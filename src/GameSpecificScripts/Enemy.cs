/*
 * Runs one enemy's encounter with the player. The range trigger sets m_bInRange; Update then
 * measures the player distance each frame and starts an attack once the player is closer than
 * m_fRange. The attack slows time and hands damagePlayer to m_cwDamagePalyer after m_fKillTime. If
 * the player calls kill() first, that pending call is stopped and the enemy flies away from the
 * player along m_acDie, spinning, and destroys itself.
 */
using UnityEngine;
using System;

public class Enemy : MiBehaviour {

	public float 		m_fRange 			= 4.0f;
	public MiCommand 	m_miCommandOnKill;
	public EnemyVis 	m_enemyVis;
	public Renderer 	m_render;
	public Collider 	m_colRange;
	public EnemySounds 	m_enemySounds;

	private float 		m_fDis 				= float.MaxValue;
	private bool 		m_bInRange;
	public float 		m_fKillTime 		= 0.3f;
	/// <summary>
	/// Holds the pending damagePlayer call; kill() and OnTriggerExit stop it.
	/// </summary>
	private CoroWait 	m_cwDamagePalyer;
	private bool 		m_bAttack;
	public float 		m_fTimeScale		= 0.1f;

	private CoroLerp	m_clDie;
	public AnimationCurve	m_acDie;
	public float		m_fDieAnimSpeed		= 1.0f;
	private Vector3		m_v3StartDie;
	private Vector3		m_v3EndDie;

	public Vector2		m_v2DieExtraForceX	= Vector2.up;
	public Vector2		m_v2DieExtraForceY	= Vector2.up;
	public Vector2		m_v2DieExtraForceZ	= Vector2.up;
	public float		m_fDieDis			= 3.0f;

	public float		m_fDieRotSpeed		= 50.0f;
	private bool		m_bRotate;
	
	protected override void Awake() {
		base.Awake();

		m_cwDamagePalyer	= new CoroWait();
		m_clDie				= new CoroLerp();
	}
	
	/// <summary>
	/// Fails whenever the player is out of the trigger or beyond m_fRange; m_fDis is float.MaxValue
	/// after an exit or a finished attack, so kill() cannot succeed then.
	/// </summary>
	public bool kill() {
		if (m_fDis > m_fRange || !m_bInRange) {
			return false;
		}

		// Turns off the range trigger so later trigger events cannot restart the attack while the
		// enemy dies.
		m_colRange.enabled 	= false;
		m_cwDamagePalyer.stop();
		if (m_miCommandOnKill != null) {
			m_miCommandOnKill.trigger();
		}
		m_enemyVis.m_psStartAttack.Stop();

		m_enemyVis.playDie();

		CameraGame.instance.shake(2.0f, 0.5f);

		NoahPlayer player 	= NoahPlayer.instance;
		player.setTimeScale();

		Vector3 v3ExtraForce	=	new Vector3(UnityEngine.Random.Range(m_v2DieExtraForceX.x,
		                                                          m_v2DieExtraForceX.y),
		                                  UnityEngine.Random.Range(m_v2DieExtraForceY.x,
		                                                          m_v2DieExtraForceY.y),
		                                  UnityEngine.Random.Range(m_v2DieExtraForceZ.x,
		                                                          m_v2DieExtraForceZ.y));
		
		m_v3StartDie 		= m_transThis.position;
		// Pushes the enemy directly away from the player. Example: enemy at (5,0,0), player at
		// origin, m_fDieDis 3 gives (8,0,0) plus the random extra offset.
		m_v3EndDie			= m_v3StartDie + (m_v3StartDie - player.trans.position).normalized * m_fDieDis + v3ExtraForce;
		m_bRotate			= true;
		// Lerps 0 to 1 along m_acDie through animateDie, then calls dead, which spawns the death
		// particles and destroys this object.
		m_clDie.start(this, m_acDie, 0.0f, 1.0f, animateDie, dead, m_fDieAnimSpeed, MiTime.TimeMode.deltaTime);

		m_enemySounds.die();
		return true;
	}

	//--------------------------------------------------------------------------
	// animate death of enemy
	//--------------------------------------------------------------------------
	void animateDie(float _fValue) {
		m_transThis.position = Vector3.Lerp(m_v3StartDie, m_v3EndDie, _fValue);
	}

	void dead() {
		m_enemyVis.createDiePS();
		Destroy(gameObject);
	}

	void OnTriggerEnter(Collider _col) {
		m_bInRange = true;
	}
	
	void OnTriggerExit() {
		m_bInRange = false;
		m_bAttack = false;
		m_fDis = float.MaxValue;
		m_cwDamagePalyer.stop();
	}

	void Update() {
		if (m_bInRange) {
			m_fDis 	= Vector3.Distance(m_transThis.position, NoahPlayer.instance.trans.position);
			if ( !m_bAttack && m_fDis < m_fRange) {
				startAttack();
			}
		}

		if (m_bRotate) {
			// Scales the spin by timeScale, so slow motion slows it. Example: 50 × 1 × 0.033 / 33
			// gives about 0.05 degrees this frame.
			m_transThis.Rotate(Vector3.forward * Time.timeScale * m_fDieRotSpeed * Time.deltaTime  / 33.0f);
		}
	}

	void startAttack() {
		m_enemySounds.attackStart();

		m_bAttack 			= true;
		NoahPlayer player 	= NoahPlayer.instance;
		player.m_playerVis.m_playerAnim.playAttackStartAnim();

		// Slows game time relative to the player's current scale, e.g. 0.1 × 1.0 gives 0.1.
		MiTime.instance.setTime(m_fTimeScale * NoahPlayer.instance.fTimeScaleCurrent);
		m_enemyVis.playAttack();
		
		// Uses the deltaTimeIgnoreTimeScale mode, so the slowdown set just above does not stretch
		// the wait before damage.
		m_cwDamagePalyer.start(this, damagePlayer, m_fKillTime, MiTime.TimeMode.deltaTimeIgnoreTimeScale);
		Tutorial.instance.display(LocaText.Str.tut_enemy, true);
		
		if (player.m_bAutoPlay) {
			player.handleInput();
		}
	}

	void damagePlayer() {
		// Damages only if the attack is still running and the player never left; the state is
		// reset either way, so the next attack needs a new trigger enter.
		if (m_bAttack && m_bInRange) {
			m_enemySounds.attackSuccess();
			m_enemyVis.PlayHitPlayer();
			NoahPlayer.instance.setTimeScale();
			NoahPlayer.instance.damage(DeathZone.Type.griffin);
			m_enemyVis.playLaugh();
		}
		m_bInRange = false;
		m_bAttack = false;
		m_fDis = float.MaxValue;
	}
}
