/*
 * Publishes the most recently awakened instance through a static property so other scripts can
 * find it.
 */
using UnityEngine;

public class BarrelShopReference : MiBehaviour 
{
	private static BarrelShopReference m_Instance = null;
	public static BarrelShopReference instance { get { return m_Instance; } }
	
	protected override void Awake()
	{
		base.Awake ();
		m_Instance = this;
	}	
}
