/*
 * Turns a barrel around its z axis through a cycle of target angles and shoots the player out. A
 * turn starts when the player enters a stopped barrel, or at Awake when the always-rotate flag is
 * set. rot applies each lerp step, and endRot either fires a player who is waiting or schedules
 * the next turn after a delay. bFireInternal checks the state to decide between three outcomes:
 * shoot at once, shoot from the pose saved when the turn began, or defer the shot until endRot.
 */
using UnityEngine;


public class BarrelRot : Barrel
{
	// ------------------------------
	public Transform m_transParent;
	public float m_fRotSpeed = 10;
	public float m_fDelay = 0.5f;
	public bool m_bAlwaysRotate = false;
	public float[] m_arAngles;
	/// <summary>
	/// Starts at -1 so the first startRot advances to index 0.
	/// </summary>
	private int m_iCurrentAngle = -1;
	private CoroLerp m_accl;
	public AnimationCurve m_acRot;
	private CoroLerp.delegateLerp m_dRot;
	private CoroLerp.delegateEnd m_dEndRot;
	private CoroWait m_wc;
	private Vector3 m_v3LastTargetDir;
	private float m_fLastTargetDis;
	private Vector3 m_v3LastPlayerPos;
	private float m_fLastStartAngle;
	private State m_eState;
	private bool m_bMinRot = false;
	/// <summary>
	/// While the lerp's curve value stays at or below this, a fire request shoots at once from the
	/// saved pre-turn pose instead of waiting for the turn to end.
	/// </summary>
	private const float c_fInstanShotTreshold = 0.3f;
	private NoahPlayer m_player = null;

	enum State{stopped, rotation, waiting};
	//-------------------------------------------
	protected override void Awake()
	//-------------------------------------------
	{
		base.Awake();
		m_accl = new CoroLerp();
		m_wc = new CoroWait();
		m_dRot = new CoroLerp.delegateLerp(rot);
		m_dEndRot = new CoroLerp.delegateEnd(endRot);
		// Seeds the saved aim so the values are valid before any turn has run.
		m_v3LastTargetDir = m_transTargetPos.position-m_transThis.position;
		m_fLastTargetDis = Vector3.Distance(m_transPlayerPos.position, m_transTargetPos.position);

		if(m_bAlwaysRotate)
			startRot();
	}
	//-------------------------------------------
	protected override void entered()
	//-------------------------------------------
	{
		if(m_eState == State.stopped)
			startRot();
	}
	//-------------------------------------------
	private void startRot()
	//-------------------------------------------
	{
		m_iCurrentAngle++;
		if(m_iCurrentAngle == m_arAngles.Length)
			m_iCurrentAngle = 0;

		float fEndAngle = m_arAngles[m_iCurrentAngle];
		m_fLastStartAngle = m_transParent.localRotation.eulerAngles.z;

		// Chooses the shorter way round. From 350 to 10, |350-10|=340 exceeds |350-360-10|=20, so
		// the start becomes -10 and the barrel turns 20 degrees instead of 340.
		if(Mathf.Abs(m_fLastStartAngle - fEndAngle) > Mathf.Abs(m_fLastStartAngle-360-fEndAngle))
			m_fLastStartAngle -= 360;

		// Snapshots the aim before the turn, so an early shot uses the pose the player saw.
		m_v3LastTargetDir = m_transTargetPos.position-m_transThis.position;
		m_fLastTargetDis = Vector3.Distance(m_transPlayerPos.position, m_transTargetPos.position);
		m_v3LastPlayerPos = m_transPlayerPos.position;

		m_accl.start(this, m_acRot, m_fLastStartAngle, fEndAngle, m_dRot, m_dEndRot, m_fRotSpeed, MiTime.TimeMode.deltaTime);
		m_eState = State.rotation;
		m_bMinRot = true;
	}
	//-------------------------------------------
	private void rot(float _fValue)
	//-------------------------------------------
	{
		if(m_accl.fValueCurve > c_fInstanShotTreshold)
			m_bMinRot = false;

		Vector3 v3Rot = m_transParent.localRotation.eulerAngles;
		v3Rot.z = _fValue;
		m_transParent.localRotation = Quaternion.Euler(v3Rot);
	}
	//-------------------------------------------
	private void endRot()
	//-------------------------------------------
	{
		m_eState = State.waiting;
		// A player stored here is one whose shot bFireInternal deferred until the turn ended.
		if(m_player)
		{
			fire(m_player, false);

			if(m_bAlwaysRotate)
				m_wc.start(this, startRot, m_fDelay, MiTime.TimeMode.deltaTime);
			else
				m_eState = State.stopped;
		}
		else
		{
			m_wc.start(this, startRot, m_fDelay, MiTime.TimeMode.deltaTime);
		}
	}
	//-------------------------------------------
	private void fire(NoahPlayer _player, bool _bLastPos)
	//-------------------------------------------
	{
		if(_bLastPos == false)
			_player.shotFromBarrel(m_transPlayerPos.position, (m_transTargetPos.position-m_transThis.position).normalized, Vector3.Distance(m_transPlayerPos.position, m_transTargetPos.position), true);
		else
		{
			_player.setPlayerPos(m_v3LastPlayerPos);
			_player.shotFromBarrel(m_v3LastPlayerPos, m_v3LastTargetDir.normalized, m_fLastTargetDis, false);

			// A non-rotating barrel cancels the turn it just began, so it stays at the angle it
			// shot from.
			if(m_bAlwaysRotate == false)
				resetToLastRot();
		}

		m_player = null;
		leave();
	}
	//-------------------------------------------
	private void resetToLastRot()
	//-------------------------------------------
	{
		m_accl.stop(false);
		// Steps the index back so the next startRot aims for the same angle again.
		m_iCurrentAngle--;
		m_player = null;

		rot(m_fLastStartAngle);
		m_eState = State.stopped;
	}
	//-------------------------------------------
	public override bool bFireInternal(NoahPlayer _player)
	//-------------------------------------------
	{
		if(m_eState == State.rotation)
		{
			// Early in a turn the shot leaves at once from the saved pose. Later, the player is
			// stored, false is returned, and endRot fires the shot.
			if(m_bMinRot)
			{
				fire(_player, true);
				return true;
			}
			else
			{
				m_player = _player;
				return false;
			}
		}
		else
		{
			if(m_bAlwaysRotate == false)
			{
				// Cancels any restart that endRot scheduled, so a stopped barrel does not start
				// turning by itself.
				m_wc.stop();
				m_eState = State.stopped;
			}

			fire(_player, false);
			return true;
		}
	}
}
