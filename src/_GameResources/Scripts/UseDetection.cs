using UnityEngine;
using System.Collections.Generic;

public class UseDetection : MonoBehaviour
{
    private List<TriggerPlayerUse> m_listEnemys = new List<TriggerPlayerUse>();

    private void OnTriggerEnter( Collider _col )
    {
        TriggerPlayerUse ptemp = _col.GetComponent<TriggerPlayerUse>();
        if( ptemp != null && !this.m_listEnemys.Contains( ptemp ) )
        {
            this.m_listEnemys.Add( ptemp );
        }
    }

    private void OnTriggerExit( Collider _col )
    {
        TriggerPlayerUse ptemp = _col.GetComponent<TriggerPlayerUse>();
        for( int index = 0; index < this.m_listEnemys.Count; index++ )
        {
            if( ptemp == this.m_listEnemys[ index ] )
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
            if( m_listEnemys[ index ] != null )
            {
                m_listEnemys[ index ].trigger();
            }
        }

        this.m_listEnemys.Clear();
    }
}
