/*
 * Registers the latest awakened instance as a static reference for RefreshButtonParenting to find;
 * highlight has no effect.
 */
using UnityEngine;

public class RefreshButtonReference : MiBehaviour 
{
	private static RefreshButtonReference m_Instance = null;
	public static RefreshButtonReference instance { get { return m_Instance; } }
	
	protected override void Awake()
	{
		base.Awake ();
		m_Instance = this;
	}	

    public void highlight(bool _bHighlight)
    {
    }
}
