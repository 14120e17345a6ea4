// Stand-in for the NGUI 3.x UI library (Tasharen): UIGrid and UITable, with only the members the game calls.
// Reposition lays the active children out in the order of their names (the game names them "01...", "02...").
// A grid puts each child in a cell of cellWidth x cellHeight, going right (Horizontal) or down (Vertical), a new line
// after maxPerLine children (0: one line). A table puts each child by the size of its widgets plus padding on each side,
// a new row after columns children (0: one row).
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	// when set, the grid is laid out at its next Update
	public bool repositionNow = false;

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		Transform[] arChildren = NGUITools.GetActiveChildrenByName(transform);
		for (int i = 0; i < arChildren.Length; ++i)
		{
			int iAlong = maxPerLine > 0 ? i % maxPerLine : i;
			int iLine = maxPerLine > 0 ? i / maxPerLine : 0;
			Transform t = arChildren[i];
			float z = t.localPosition.z;
			if (arrangement == Arrangement.Horizontal)
				t.localPosition = new Vector3(cellWidth * iAlong, -cellHeight * iLine, z);
			else
				t.localPosition = new Vector3(cellWidth * iLine, -cellHeight * iAlong, z);
		}
	}
}

public class UITable : MonoBehaviour
{
	public int columns = 0;
	public Vector2 padding = Vector2.zero;

	public void Reposition()
	{
		Transform[] arChildren = NGUITools.GetActiveChildrenByName(transform);
		int iCount = arChildren.Length;
		int iColumns = columns > 0 ? columns : Mathf.Max(iCount, 1);
		int iRows = (iCount + iColumns - 1) / iColumns;
		Bounds[] arBounds = new Bounds[iCount];
		float[] arColWidth = new float[iColumns];
		float[] arRowHeight = new float[Mathf.Max(iRows, 1)];

		for (int i = 0; i < iCount; ++i)
		{
			arBounds[i] = NGUIMath.CalculateRelativeWidgetBounds(arChildren[i]);
			arColWidth[i % iColumns] = Mathf.Max(arColWidth[i % iColumns], arBounds[i].size.x);
			arRowHeight[i / iColumns] = Mathf.Max(arRowHeight[i / iColumns], arBounds[i].size.y);
		}

		for (int i = 0; i < iCount; ++i)
		{
			int iCol = i % iColumns;
			int iRow = i / iColumns;
			float x = padding.x * (2 * iCol + 1);
			for (int c = 0; c < iCol; ++c)
				x += arColWidth[c];
			float y = padding.y * (2 * iRow + 1);
			for (int r = 0; r < iRow; ++r)
				y += arRowHeight[r];
			Transform t = arChildren[i];
			t.localPosition = new Vector3(x - arBounds[i].min.x, -y - arBounds[i].max.y, t.localPosition.z);
		}
	}
}
