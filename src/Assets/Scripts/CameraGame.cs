/*
 * Moves the game camera on the calls of the game's other code. Each setter picks a mode and a
 * target. LateUpdate eases a position of its own, m_v3Pos, toward that target and adds a fading
 * shake only when it writes the transform. Freezing stops the easing but not the shake. Freezing
 * and overdrawing both move objects to a layer through FreezeScreen.GoAndLayer and later put them
 * back. CameraFOV, set up in Awake with this behaviour and its camera, runs field-of-view
 * animations on a CoroLerp started on this behaviour.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// the game camera: each frame it moves as its mode says (to a position, after the player or after a transform),
// shakes, freezes the screen and draws objects over the others on a layer of their own.
public class CameraGame : MiBehaviour
{
	public enum Mode
	{
		none,
		moveToPos,
		followPlayer,
		followTransform,
		followPlayerIgnoreY,
		followPlayerIgnoreX
	}

	private static CameraGame m_instance = null;
	public static CameraGame instance
	{
		get { return m_instance; }
	}

	public Camera m_cam;
	public TutorialHighlighting m_tutorialHighlight;
	public CameraFOV m_cameraFOV = new CameraFOV();

	public float m_fSpeed = 3f;
	public float m_fShakeIntensity = 0.3f;
	public float m_fShakeDuration = 0.2f;
	public int m_iOverdrawLayer;
	public int m_iNoFreezeLayer;

	private Mode m_eMode = Mode.none;
	/// <summary>
	/// The eased position without shake; keeping it apart from the transform lets each frame's
	/// shake be added afresh instead of piling up.
	/// </summary>
	private Vector3 m_v3Pos;
	private Vector3 m_v3Target;
	private Transform m_transTarget;

	private float m_fShakeIntensityCurrent;
	private float m_fShakeDurationCurrent;
	private float m_fShakeTimeLeft;

	private bool m_bFrozen;
	private List<FreezeScreen.GoAndLayer> m_lGoAndLayerOverdraw = new List<FreezeScreen.GoAndLayer>();
	private Action m_actionStopOverdraw;

	protected override void Awake()
	{
		base.Awake();

		m_instance = this;
		MiTime.init();
		m_v3Pos = m_transThis.position;
		// The target starts at the current position, so moveToPos before any setter holds the
		// camera still.
		m_v3Target = m_v3Pos;
		m_cameraFOV.init(this, m_cam);
	}

	public void setNewPos(Vector3 _v3Pos, Segment _seg = null)
	{
		m_eMode = Mode.moveToPos;
		m_v3Target = _v3Pos;
	}

	public void setNewPosInstant(Vector3 _v3Pos, Segment _seg = null)
	{
		setNewPos(_v3Pos, _seg);
		// Setting the position as well as the target leaves the easing nothing to do, and the
		// transform is written now instead of in LateUpdate.
		m_v3Pos = _v3Pos;
		m_transThis.position = m_v3Pos;
	}

	public void setFollowPlayer(Transform _transPlayer, float _fZ, Segment _seg = null)
	{
		m_eMode = Mode.followPlayer;
		m_transTarget = _transPlayer;
		// Only z is fixed here; updatePos takes x and y from the player plus its camera offset
		// each frame.
		m_v3Target.z = _fZ;
	}

	public void setFollowTarget(Transform _transTarget, Segment _seg = null)
	{
		m_eMode = Mode.followTransform;
		m_transTarget = _transTarget;
	}

	public void setFollowPlayerIgnoreY(Transform _transPlayer, float _fZ, Segment _seg, float _fY)
	{
		m_eMode = Mode.followPlayerIgnoreY;
		m_transTarget = _transPlayer;
		m_v3Target.y = _fY;
		m_v3Target.z = _fZ;
	}

	public void setFollowPlayerIgnoreX(Transform _transPlayer, float _fZ, Segment _seg, float _fX)
	{
		m_eMode = Mode.followPlayerIgnoreX;
		m_transTarget = _transPlayer;
		m_v3Target.x = _fX;
		m_v3Target.z = _fZ;
	}

	// the kickstart flies the player along its curves: the camera keeps its height and follows along x
	public void setFollowPlayerKickSart(Transform _transPlayer, float _fZ, Segment _seg)
	{
		setFollowPlayerIgnoreY(_transPlayer, _fZ, _seg, m_v3Pos.y);
	}

	public void stop()
	{
		m_eMode = Mode.none;
	}

	public void shake()
	{
		shake(m_fShakeIntensity, m_fShakeDuration);
	}

	public void shake(float _fIntensity, float _fDuration)
	{
		m_fShakeIntensityCurrent = _fIntensity;
		m_fShakeDurationCurrent = _fDuration;
		m_fShakeTimeLeft = _fDuration;
	}

	public void overdrawObjects(GameObject[] _arGo, Action _actionStop = null)
	{
		for (int i = 0; i < _arGo.Length; i++)
		{
			m_lGoAndLayerOverdraw.Add(new FreezeScreen.GoAndLayer(_arGo[i], m_iOverdrawLayer));
		}
		// A second call adds its objects to the list but replaces the stop action, so only the
		// latest action runs in stopOverdrawObjects.
		m_actionStopOverdraw = _actionStop;
	}

	public void stopOverdrawObjects()
	{
		// Reset in reverse: if an object was listed twice, its later entry recorded the overdraw
		// layer, so undoing the entries last to first restores the original layer.
		for (int i = m_lGoAndLayerOverdraw.Count - 1; i >= 0; i--)
		{
			m_lGoAndLayerOverdraw[i].resetLayer();
		}
		m_lGoAndLayerOverdraw.Clear();

		// The action is cleared before it runs, so if it starts a new overdraw, the new stop
		// action is not wiped out afterwards.
		Action actionStop = m_actionStopOverdraw;
		m_actionStopOverdraw = null;
		if (actionStop != null)
		{
			actionStop();
		}
	}

	// the screen stands still for _fTime, only _arGoVisible go on moving on the layer that is not frozen
	public void freezeScreen(float _fTime, GameObject[] _arGoVisible, Action _actionFinished)
	{
		StartCoroutine(freezeScreenCoro(_fTime, _arGoVisible, _actionFinished));
	}

	IEnumerator freezeScreenCoro(float _fTime, GameObject[] _arGoVisible, Action _actionFinished)
	{
		m_bFrozen = true;

		FreezeScreen.GoAndLayer[] arGoAndLayer = new FreezeScreen.GoAndLayer[_arGoVisible.Length];
		for (int i = 0; i < _arGoVisible.Length; i++)
		{
			arGoAndLayer[i] = new FreezeScreen.GoAndLayer(_arGoVisible[i], m_iNoFreezeLayer);
		}

		float fTime = 0f;
		while (fTime < _fTime)
		{
			yield return null;
			// The yield comes first, so the time counts from the frame after the call.
			fTime += MiTime.fDeltaTime(MiTime.TimeMode.deltaTimeIgnoreTimeScale);
		}

		for (int i = arGoAndLayer.Length - 1; i >= 0; i--)
		{
			arGoAndLayer[i].resetLayer();
		}

		m_bFrozen = false;

		if (_actionFinished != null)
		{
			_actionFinished();
		}
	}

	void LateUpdate()
	{
		// While frozen, the eased position stays put, but the shake below still applies.
		if (!m_bFrozen)
		{
			updatePos();
		}

		Vector3 v3Shake = Vector3.zero;
		if (m_fShakeTimeLeft > 0f)
		{
			m_fShakeTimeLeft -= Time.deltaTime;
			// The shake fades linearly: with intensity 0.3 and duration 0.2, after 0.1 s the
			// factor is 0.5, so the offset lies within 0.15; insideUnitCircle is 2D, so z never
			// shakes.
			v3Shake = UnityEngine.Random.insideUnitCircle * m_fShakeIntensityCurrent * Mathf.Clamp01(m_fShakeTimeLeft / m_fShakeDurationCurrent);
		}

		m_transThis.position = m_v3Pos + v3Shake;
	}

	void updatePos()
	{
		switch (m_eMode)
		{
			case Mode.none:
				return;
			case Mode.moveToPos:
				break;
			case Mode.followPlayer:
				m_v3Target.x = m_transTarget.position.x + NoahPlayer.instance.v3CamOffset.x;
				m_v3Target.y = m_transTarget.position.y + NoahPlayer.instance.v3CamOffset.y;
				break;
			case Mode.followTransform:
				m_v3Target = m_transTarget.position;
				break;
			case Mode.followPlayerIgnoreY:
				m_v3Target.x = m_transTarget.position.x + NoahPlayer.instance.v3CamOffset.x;
				break;
			case Mode.followPlayerIgnoreX:
				m_v3Target.y = m_transTarget.position.y + NoahPlayer.instance.v3CamOffset.y;
				break;
		}

		// With t = deltaTime × speed, each frame closes that share of the remaining gap: at 60 fps
		// and speed 3 about 5%, so the camera eases in without overshooting.
		m_v3Pos = Vector3.Lerp(m_v3Pos, m_v3Target, Time.deltaTime * m_fSpeed);
	}
}

// the camera's field of view: animated to a value over a curve, and back to the one it started with
[Serializable]
public class CameraFOV
{
	private MonoBehaviour m_monoTarget;
	private Camera m_cam;
	private float m_fFOVStart;
	private CoroLerp m_coroLerp = new CoroLerp();

	public void init(MonoBehaviour _monoTarget, Camera _cam)
	{
		m_monoTarget = _monoTarget;
		m_cam = _cam;
		// resetFOV returns to this value from init, not to the value before the last animation.
		m_fFOVStart = m_cam.fieldOfView;
	}

	public void animateFOV(float _fFOV, AnimationCurve _animCurve, float _fSpeed)
	{
		m_coroLerp.start(m_monoTarget, _animCurve, m_cam.fieldOfView, _fFOV, setFOV, null, _fSpeed, MiTime.TimeMode.deltaTimeIgnoreTimeScale);
	}

	public void resetFOV(AnimationCurve _animCurve, float _fSpeed)
	{
		animateFOV(m_fFOVStart, _animCurve, _fSpeed);
	}

	private void setFOV(float _fFOV)
	{
		m_cam.fieldOfView = _fFOV;
	}
}
