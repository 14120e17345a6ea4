/*
 * Rescales a UITable's padding so that its content spans an extent scaled by the screen aspect
 * relative to a reference aspect. Awake measures the starting padding and content extent.
 * stretchTable recalculates only the axes whose starting padding was non-zero, then repositions
 * the table, once or every frame when m_bStretchOnlyOnce is false.
 */
using UnityEngine;

[RequireComponent (typeof(UITable))]
public class AutoResizeTable : MonoBehaviour
{
	private UITable m_uiTableThis;
	
	public float m_fDefaultScreenWidth  = 4f;
	public float m_fDefaultScreenHeight = 3f;
	
	private float m_fDefaultScreenRatio;
	private float m_fCurrentScreenRatio;
	private float m_fResizeRatio;
	
	public bool m_bStretchOnlyOnce = true;
	
	private float m_fStartPaddingX;
	private float m_fStartPaddingY;
	private float m_fStartWidth;
	private float m_fStartHeight;
	private int   m_iPaddingCount;
	
	void Awake()
	{
		this.m_uiTableThis = GetComponent<UITable>();
		
		if(this.m_fDefaultScreenWidth > 0 && this.m_fDefaultScreenHeight > 0)
		{
			this.m_fDefaultScreenRatio = this.m_fDefaultScreenWidth / this.m_fDefaultScreenHeight;
		}
		else
		{
			Debug.LogWarning("DefaultScreenWidth & DefaultScreenHeight have to be > 0! Using 4/3 ratio instead!");
			this.m_fDefaultScreenRatio = 4f / 3f;
		}
		
		this.m_fStartPaddingX = this.m_uiTableThis.padding.x;
		this.m_fStartPaddingY = this.m_uiTableThis.padding.y;
		
		// Each child has padding on both sides, so the extent holds two padding units per child;
		// the count is taken only here, so children added later are not counted.
		this.m_iPaddingCount = this.m_uiTableThis.transform.childCount * 2;
		
		if(this.m_fStartPaddingX != 0) 
		{
			// Twice the centre of the bounds is used as the content extent, which equals the size
			// only when the bounds start at the table's origin.
			this.m_fStartWidth   = NGUIMath.CalculateRelativeWidgetBounds(this.m_uiTableThis.transform).center.x * 2;
		}
		if(this.m_fStartPaddingY != 0)
		{
			this.m_fStartHeight  = NGUIMath.CalculateRelativeWidgetBounds(this.m_uiTableThis.transform).center.y * 2;
		}
		
		stretchTable();
	}
	
	void Update()
	{
		if(!this.m_bStretchOnlyOnce)
		{
			stretchTable();
		}
	}
	
	private void stretchTable()
	{
		this.m_fCurrentScreenRatio = (float)Screen.width / (float)Screen.height;
		this.m_fResizeRatio        = this.m_fCurrentScreenRatio / this.m_fDefaultScreenRatio;
		
		// With no children the count is zero and the padding is left unchanged, which also avoids
		// dividing by zero.
		if(m_iPaddingCount != 0)
		{
			if(this.m_fStartPaddingX != 0) 
			{
				// Keeps the content part fixed and spreads the extra extent over the paddings. For
				// a width of 400, padding 10, 4 children (8 paddings) and ratio 1.5, the content
				// is 320, the target is 600 and the padding becomes (600 - 320) / 8 = 35.
				this.m_uiTableThis.padding.x = ((this.m_fStartWidth  * m_fResizeRatio) - (this.m_fStartWidth  - this.m_fStartPaddingX * m_iPaddingCount)) / m_iPaddingCount;
			}
			if(this.m_fStartPaddingY != 0)
			{
				this.m_uiTableThis.padding.y = ((this.m_fStartHeight * m_fResizeRatio) - (this.m_fStartHeight - this.m_fStartPaddingY * m_iPaddingCount)) / m_iPaddingCount;
			}
		}
		
		this.m_uiTableThis.Reposition();
	}
}
