/*
 * Command that, on Start, swaps the player visual to the model of the current skin and takes the
 * first fly clip from that skin's PlayerSounds as its audio source's clip. It plays that clip each
 * time it is triggered.
 */
using UnityEngine;

public class PlayerFlyAudio : MiCommand
{
    public AudioSource      m_audioSource;
    public PlayerVis        m_playerVis;
    private PlayerSounds    m_playerSounds;
    private AudioClip       m_playerClip;
   
   
    override public void Start()
    {
        m_playerVis = m_playerVis.changeSkin(Resources.Load(ShopItemHandler.instance.siGetShopItem((ShopItem.ItemID)GameState.Instance.m_iPlayerSkin, ShopItemHandler.Category.Characters).m_strModelPath) as GameObject);
        
        m_playerClip    = m_playerVis.playerSounds.m_Fly.m_arAudioClip[0];
        m_audioSource.clip = m_playerClip;
    }

    override public void trigger(float _fOffset = 0)
    {
        m_audioSource.Play();
    }
}
