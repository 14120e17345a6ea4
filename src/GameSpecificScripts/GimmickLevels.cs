/*
 * Holds three commands. CmdBreakRotator fires once, waits, measures the current spin speed,
 * detaches from its parent and tumbles away before damaging the player. CmdChangeTimeScale passes
 * a curve and target to MiTime. CmdChangeRenderQueue draws this renderer one queue step below a UI
 * panel's last draw call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class CmdBreakRotator : BarrelReset {
	
	public float 			m_fDelay				= 0.5f;
	public float 			m_fSpeedMulti			= 0.04f;
	public float 			m_fDuration				= 2.0f;
	public MiCommand		m_cmdOnBreak;
	public MiTweenRot 		m_miTweenRot;
	
	public override void trigger(float _fOffset = 0) {
		// m_bTriggered makes later triggers do nothing.
		if (!m_bTriggered) {
			m_bTriggered 	= true;
			
			StartCoroutine(animate());
		}		
	}
	
	protected override void Awake () {
		base.Awake();
	}
	
	public override void Start () {
		// Rotates the barrel position around this pivot by the tween's full rotation, giving where
		// the barrel ends up.
		m_v3SpawnPos 	= MiMath.v3RotatePointAroundPivot(m_barRef.trans.position, m_transThis.position, Quaternion.Euler(m_miTweenRot.m_v3End - m_miTweenRot.m_v3Start));
		m_quatSpawn		= Quaternion.Euler(m_miTweenRot.m_v3End);
		m_quatSpawn		*= m_barRef.trans.localRotation;
	}
	
	IEnumerator animate () {
		yield return new WaitForSeconds(m_fDelay);
		
		Vector3 		v3MovementDir 	= m_transThis.rotation.eulerAngles;
		float 			fStartTime 		= Time.time;

		yield return null;

		if (m_cmdOnBreak != null) {
			m_cmdOnBreak.trigger();
		}

		// Angular speed from the euler change over one frame, e.g. 6 degrees over 0.02 s gives
		// 300.
		float 			fSpeed			= Vector3.Distance(m_transThis.rotation.eulerAngles, v3MovementDir) / (Time.time - fStartTime); 
		v3MovementDir 					= (m_transThis.rotation.eulerAngles - v3MovementDir).normalized * fSpeed; 
		m_miTweenRot.stop();
		// Detaching stops the parent's motion from moving the piece.
		m_transThis.parent 				= null;

		float 			fGravity 		= 0.0f;

		CameraGame.instance.stop();
		for (float fTime = 0; fTime < m_fDuration; fTime += Time.deltaTime) {
			m_transThis.position 		+= new Vector3(0.0f, fGravity, 0.0f) * Time.deltaTime 
											- Vector3.right * Time.deltaTime * fSpeed * m_fSpeedMulti;
			m_transThis.Rotate(v3MovementDir * Time.deltaTime);

			// The vertical term grows by 3 units per second, so vertical motion speeds up each
			// frame.
			fGravity 					+= Time.deltaTime * 3.0f;

			yield return null;
		}

		// Reached only after the full m_fDuration.
		NoahPlayer.instance.damage(DeathZone.Type.offscreen);
	}
	
}

public class CmdChangeTimeScale : MiCommand {
	
	public float		m_fTargetTime		= 0.5f;
	public AnimationCurve	m_animCurve;

	public override void trigger (float _fOffset = 0) {
		MiTime.instance.fadeTimeScale(m_animCurve, m_fTargetTime);
	}
}

public class CmdChangeRenderQueue : MiCommand {

	public UIPanel	PanelOfFrontUILayer;

	public override void trigger(float _fOffset) {
		StartCoroutine(SetUpRenderQueue());
	}

	IEnumerator SetUpRenderQueue () {
		yield return null;

		UIDrawCall lastDrawCall = null;

		for(int i = 0; i < UIDrawCall.activeList.size; ++i)
		{
			if(UIDrawCall.activeList[i].panel==PanelOfFrontUILayer)
			{
				// Keeps the last matching draw call in the list.
				lastDrawCall = UIDrawCall.activeList[i];
			}
		}

		if(lastDrawCall!=null)
		{
			// One below that queue, e.g. 3005 gives 3004.
			base.renderer.material.renderQueue = lastDrawCall.finalRenderQueue-1;
		}

	}

}
