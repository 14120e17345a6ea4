/*
 * Sets a UIPanel's clip width and/or height to the screen size in UIRoot units, then offsets an
 * optional grid by half a cell from the panel's left edge (horizontal grids) or bottom edge
 * (vertical grids). The grid is placed only once, in Awake; Update stretches the panel again each
 * frame only when m_bStretchOnlyOnce is false.
 */
using UnityEngine;

[RequireComponent (typeof(UIPanel))]
public class AutoResizePanel : MonoBehaviour
{
	public bool m_bStretchHorizontal;
	public bool m_bStretchVertical;
	
	public bool m_bStretchOnlyOnce = true;
	
	private UIPanel m_uiPanelThis;
	
	private Vector4 m_v4ClipRegion;
	
	public UIGrid   m_uiGrid;
	private Transform m_transGrid;
	private Vector3   m_v3GridPosition;
	
	private GameObject m_goThis;
	
	void Awake()
	{
		this.m_goThis = gameObject;
		this.m_uiPanelThis = GetComponent<UIPanel>();
		
		if(m_uiGrid != null)
		{
			this.m_transGrid = m_uiGrid.transform;
			this.m_v3GridPosition = this.m_transGrid.localPosition;
		}
		
		stretchPanel();
		
		setGridPosition();
	}
	
	void Update()
	{
		if(!this.m_bStretchOnlyOnce)
		{
			stretchPanel();
		}
	}
	
	private void stretchPanel()
	{
		m_v4ClipRegion = this.m_uiPanelThis.finalClipRegion;
		
		if(m_bStretchHorizontal || m_bStretchVertical)
		{
			if(m_bStretchHorizontal) 
			{
				// GetPixelSizeAdjustment converts screen pixels into UIRoot units, so the clip
				// matches the screen at any resolution.
				m_v4ClipRegion.z = Screen.width * UIRoot.GetPixelSizeAdjustment(m_goThis);
			}
			
			if(m_bStretchVertical) 
			{
				m_v4ClipRegion.w = Screen.height * UIRoot.GetPixelSizeAdjustment(m_goThis);
			}
			
			this.m_uiPanelThis.baseClipRegion = m_v4ClipRegion;
		}
	}
	
	private void setGridPosition()
	{
		if(m_uiGrid != null)
		{
			if(m_uiGrid.arrangement == UIGrid.Arrangement.Horizontal)
			{
				// Example: a clip width of 1000 and a cell width of 200 give x = 100 - 500 = -400,
				// which is half a cell in from the left edge of a clip centred on 0.
				m_v3GridPosition.x = m_uiGrid.cellWidth * 0.5f - m_v4ClipRegion.z * 0.5f;
			}
			else
			{
				m_v3GridPosition.y = m_uiGrid.cellHeight * 0.5f - m_v4ClipRegion.w * 0.5f;
			}
			
			this.m_transGrid.localPosition = m_v3GridPosition;
		}
	}
}
