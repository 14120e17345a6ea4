/*
 * Keeps the TriggerPlayerUse components currently inside this object's trigger collider. use fires
 * trigger on each of them and then empties the list, so an object must leave and re-enter before
 * it can be used again.
 */
using UnityEngine;
using System.Collections.Generic;

public class UseDetection : MonoBehaviour
{
    private List<TriggerPlayerUse> m_listEnemys = new List<TriggerPlayerUse>();

    private void OnTriggerEnter( Collider _col )
    {
        TriggerPlayerUse triggerPlayerUse = _col.GetComponent<TriggerPlayerUse>();
        // The Contains check keeps one entry per component, even when it enters through several
        // colliders.
        if( triggerPlayerUse != null && !this.m_listEnemys.Contains( triggerPlayerUse ) )
        {
            this.m_listEnemys.Add( triggerPlayerUse );
        }
    }

    private void OnTriggerExit( Collider _col )
    {
        TriggerPlayerUse triggerPlayerUse = _col.GetComponent<TriggerPlayerUse>();
        for( int index = 0; index < this.m_listEnemys.Count; index++ )
        {
            if( triggerPlayerUse == this.m_listEnemys[ index ] )
            {
                this.m_listEnemys.RemoveAt( index );
                return;
            }
        }
    }

    public void use()
    {
        for( int index = 0; index < m_listEnemys.Count; index++ )
        {
            // Entries destroyed while inside compare equal to null in Unity and are skipped.
            if( m_listEnemys[ index ] != null )
            {
                m_listEnemys[ index ].trigger();
            }
        }

        this.m_listEnemys.Clear();
    }
}
