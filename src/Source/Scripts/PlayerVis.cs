/*
 * Owns the player's skin model. On wake it sets up a per-instance material and a sound object that
 * it hands to PlayerAnim. It can replace itself with another skin prefab and swap the skin shader
 * for an overlay and back.
 */
using UnityEngine;

public class PlayerVis : MiBehaviour 
{
	public PlayerAnim	m_playerAnim;

	public Shader		m_shaderOverlay;
	private Shader		m_shaderNormal;

	public Renderer		m_renderSkin;
	private Material	m_matSkin;

	private PlayerSounds m_playerSounds;

	public GameObject	m_goPlayerSounds;

	public PlayerSounds playerSounds
	{
		get
		{
			return m_playerSounds;
		}
	}

	protected override void Awake()
	{
		base.Awake();

		// Without a PlayerAnim, material and sound setup are skipped, so playerSounds stays null
		// and the shader methods have no material.
		if( m_playerAnim == null )
		{
			return;
		}

		// Renderer.material gives this renderer its own material copy, so shader swaps affect only
		// this model.
		m_matSkin		= m_renderSkin.material;
		m_shaderNormal	= m_matSkin.shader;

		GameObject goPlayerSounds	= (GameObject)Instantiate( m_goPlayerSounds, m_transThis.position, Quaternion.identity );
		goPlayerSounds.transform.parent = m_transThis;
		m_playerSounds	= goPlayerSounds.GetComponent<PlayerSounds>();
		m_playerAnim.playerSounds = m_playerSounds;
	}

	/// <summary>
	/// Spawns the new skin at this pose under the same parent and destroys this object. Callers
	/// must switch to the returned PlayerVis.
	/// </summary>
	public PlayerVis changeSkin( GameObject _goSkin )
	{
		Transform transThis					= base.transform;

		GameObject goSkin					= Instantiate( _goSkin, transThis.position, transThis.rotation ) as GameObject;

		PlayerVis playerVis					= goSkin.GetComponent<PlayerVis>();

		goSkin.transform.parent				= transThis.parent;

		Destroy( gameObject );

		return playerVis;
	}

	public void changeShaderToOverlay()
	{
		m_matSkin.shader	= m_shaderOverlay;
	}

	public void resetShader()
	{
		m_matSkin.shader	= m_shaderNormal;
	}
}
