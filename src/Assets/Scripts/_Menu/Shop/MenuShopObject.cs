/*
 * Inspector-configured group of one shop category's root object, clipping panel and grid; m_ID is
 * assigned at runtime.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuShopObject
{
	public ShopItemHandler.Category m_eCategory;

	public GameObject m_goCategory;

	public UIPanel m_uiPanel;

	public GameObject m_goGrid;

	[HideInInspector]
	public int m_ID;
}
