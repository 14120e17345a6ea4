/*
 * Scales a UIGrid's cell size along its arrangement axis by the ratio between the current screen
 * aspect and a configured reference aspect, then repositions the grid. This happens once in Awake,
 * or every frame when m_bStretchOnlyOnce is false.
 */
using UnityEngine;

[RequireComponent (typeof(UIGrid))]
public class AutoResizeGrid : MonoBehaviour
{
	private UIGrid m_uiGridThis;
	
	/// <summary>
	/// Reference aspect given as a width and a height; values that are not positive fall back to
	/// 4:3.
	/// </summary>
	public float m_fDefaultScreenWidth  = 4f;
	public float m_fDefaultScreenHeight = 3f;
	
	private float m_fDefaultScreenRatio;
	private float m_fCurrentScreenRatio;
	private float m_fResizeRatio;
	
	public bool m_bStretchOnlyOnce = true;
	
	private float m_fStartCellWidth;
	private float m_fStartCellHeigth;
	
	void Awake()
	{
		this.m_uiGridThis = GetComponent<UIGrid>();
		
		if(this.m_fDefaultScreenWidth > 0 && this.m_fDefaultScreenHeight > 0)
		{
			this.m_fDefaultScreenRatio = this.m_fDefaultScreenWidth / this.m_fDefaultScreenHeight;
		}
		else
		{
			Debug.LogWarning("DefaultScreenWidth & DefaultScreenHeight have to be > 0! Using 4/3 ratio instead!");
			this.m_fDefaultScreenRatio = 4f / 3f;
		}
		
		// The original cell sizes are kept so that repeated stretches scale from them instead of
		// compounding.
		m_fStartCellWidth  = m_uiGridThis.cellWidth;
		m_fStartCellHeigth = m_uiGridThis.cellHeight;
		
		stretchGrid();
	}
	
	void Update()
	{
		if(!this.m_bStretchOnlyOnce)
		{
			stretchGrid();
		}
	}
	
	private void stretchGrid() 
	{
		m_fCurrentScreenRatio = (float)Screen.width / (float)Screen.height;
		// Example: a 16:9 screen against 4:3 gives 1.778 / 1.333 = 1.333, so a cell 300 wide
		// becomes 400.
		m_fResizeRatio        = m_fCurrentScreenRatio / m_fDefaultScreenRatio;
		
		if(m_uiGridThis.arrangement == UIGrid.Arrangement.Horizontal)
		{
			m_uiGridThis.cellWidth  = this.m_fStartCellWidth  * m_fResizeRatio;
		}
		else
		{
			m_uiGridThis.cellHeight = this.m_fStartCellHeigth * m_fResizeRatio;
		}
		
		m_uiGridThis.Reposition();
	}
}
