/*
 * Enemy sound effects on a single pooled audio source: one-shots for attack start, attack success
 * and death, plus a fly loop that starts in Start and is stopped by die.
 */
using UnityEngine;

public class EnemySounds : PlaySounds {

    public SfxInfo m_AttackStart;
    public SfxInfo m_AttackSuccess;
    public SfxInfo m_Die;
    public SfxInfo m_Fly;

    /// <summary>
    /// Last clip index for each sound, passed to and overwritten by playOneShotNoRepeat; -1 before
    /// the first play.
    /// </summary>
    private int m_iAttackStart = -1;
    private int m_iAttackSuccess = -1;
    private int m_iDie = -1;
    private AudioSource m_asFly;

    new protected void Awake()
    {
        base.Awake();
        init(1);
    }

    private void Start()
    {
        fly(true);   
    }

    public void die()
    {
        playOneShotNoRepeat(m_Die, ref m_iDie);
        fly(false);
    }
    public void attackStart()
    {
        playOneShotNoRepeat(m_AttackStart, ref m_iAttackStart);
    }
    public void attackSuccess()
    {
        playOneShotNoRepeat(m_AttackSuccess, ref m_iAttackSuccess);
    }

    private void fly(bool _bOn)
    {
        if(_bOn)
        {
            // Stopping an existing loop first keeps a repeated call from leaving two fly loops
            // running.
            if(m_asFly != null)
                m_asFly.Stop();

            m_asFly = playLoop(m_Fly);
        }else
        {
            if (m_asFly != null)
            {
                m_asFly.Stop();
                m_asFly = null;
            }
        }
    }
}
