/*
 * Starts the level once, either on trigger or on a click after loading finishes outside the
 * tutorial. Both paths remove the camera animation, reset the camera, fire m_triggerGameStart and
 * start the player; the click path also spawns a revive particle and destroys the cutscene.
 */
using UnityEngine;

public class CmdStartGame : MiCommand
{
   public MiCommand m_triggerGameStart;
   public CmdAnimationPlay m_animationCamera;
   public Transform m_transCamera;
	public GameObject m_goCutscene;

	private bool m_bTriggered;


   public override void trigger(float _fOffset) {
		if (!m_bTriggered)
		{
			StartGame(false);
		}
   }

	private void StartGame(bool _bCutsceneSkipped)
	{
		m_animationCamera.m_anim.Stop();
		Destroy(m_animationCamera.gameObject);
		m_transCamera.position = Vector3.zero;
		m_transCamera.rotation = Quaternion.identity;


		m_bTriggered = true;
		m_triggerGameStart.trigger();
		SegmentLoader.instance.m_barStart.setStartBarrel();
		if (_bCutsceneSkipped)
		{
			NoahPlayer.instance.m_playerParticle.createReviveParticle();
			if (m_goCutscene)
			{
				Destroy(m_goCutscene);
			}
		}
		NoahPlayer.instance.startLevel();
	}


	private void Update()
	{
		if (!m_bTriggered && !GameState.Instance.m_bTutorial && Input.GetMouseButtonDown(0) && LoadingHandler.CurrentLoadingState == LoadingHandler.LoadingState.Finished)
		{
			StartGame(true);
		}
	}
}
