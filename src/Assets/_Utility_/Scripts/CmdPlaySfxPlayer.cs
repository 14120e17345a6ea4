/*
 * Plays the chosen player sound on trigger, using the PlayerSounds cached in Start, so
 * NoahPlayer.instance must exist by then.
 */
using UnityEngine;



public class CmdPlaySfxPlayer : MiCommand
{
	public PlayerSounds.SfxPlayer m_eSfxPlayer;

	private PlayerSounds m_playerSounds;

	public override void Start()
	{
		base.Start ();
		m_playerSounds = NoahPlayer.instance.m_playerVis.playerSounds;
	}

	public override void trigger(float _fOffset = 0)
	{
		m_playerSounds.playSfxPlayer(m_eSfxPlayer);	
	}
}
