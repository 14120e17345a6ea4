/*
 * Places five background tiles in a row around a moving x position each time setBackground runs.
 * It reuses pooled tiles before creating new ones from the holder's prefab. Each call marks every
 * pooled tile free, places the five tiles, and then advances the position by one tile width.
 */
using UnityEngine;
using System.Collections.Generic;

public class GraphicSegmentsBackgroundLayer : MiBehaviour
{
	private static GraphicSegmentsBackgroundLayer m_Instance;
	public float m_fWidth = 100f;
	public Vector3 m_v3Offset;


	private float m_fXPos;
	private List<GraphicSegmentsBackgroundType> m_lBackgroundsCurrent;
	private int m_iArea = 0;

	private GraphicSegmentsHolder m_GraphicSegmentsHolder;
	
	/// <summary>
	/// Logs an error and returns null until a layer has run Awake.
	/// </summary>
	public static GraphicSegmentsBackgroundLayer instance  
	{
		get
		{
			if ( m_Instance != null)	 
				return m_Instance;

			Debug.LogError("No BackgroundLayer set");
			return null;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		
		// The last layer to run Awake becomes the shared instance.
		m_Instance = this;
	}

	public void setBackground()
	{
		if (m_GraphicSegmentsHolder == null)
			 m_GraphicSegmentsHolder = GraphicSegmentsHolder.instance;


		if(m_lBackgroundsCurrent == null)
		{
			m_lBackgroundsCurrent = new List<GraphicSegmentsBackgroundType>();
		}

		freeBackgrounds();
		int iNumberOfBackgrounds = 5;
		// Offsets run from -2 to 2. With width 100, position 0 and no offset, tiles sit at x -200,
		// -100, 0, 100 and 200.
		for(int i = 0, id = -2; i < iNumberOfBackgrounds; i++, id++ )
		{
			findBackgroundAndSetAtPos(id, new Vector3(m_fXPos + (id * m_fWidth) + m_v3Offset.x, m_v3Offset.y, m_v3Offset.z ));
		}

		// The next call centres one width further along, at 100 in that example.
		m_fXPos += m_fWidth;
		m_iArea++;
	}

	private void freeBackgrounds()
	{
		for(int i =0; i < m_lBackgroundsCurrent.Count; i++)
		{
			m_lBackgroundsCurrent[i].m_eTaken = GraphicSegmentsBackgroundType.Taken.free;
		}
	}

	private void findBackgroundAndSetAtPos(int _ID, Vector3 _v3Pos)
	{
		bool bSet = false;
		
		for(int i =0; i < m_lBackgroundsCurrent.Count; i++)
		{
			// find free
			if(m_lBackgroundsCurrent[i].m_eTaken == GraphicSegmentsBackgroundType.Taken.free)
			{
				m_lBackgroundsCurrent[i].m_eTaken = GraphicSegmentsBackgroundType.Taken.taken;
				m_lBackgroundsCurrent[i].trans.position = _v3Pos;
				bSet = true;
				break;
			}
		}

		// The pool grows only when every tile is taken. After the first call it holds five tiles,
		// which later calls reuse.
		if(!bSet)
		{
			GameObject gob = (GameObject)Instantiate(m_GraphicSegmentsHolder.m_gobjBackground);
			GraphicSegmentsBackgroundType gsBackType = gob.GetComponent<GraphicSegmentsBackgroundType>();
			gob.SetActive(true);
			gsBackType.m_eTaken = GraphicSegmentsBackgroundType.Taken.taken;
			gsBackType.trans.position = _v3Pos;
			m_lBackgroundsCurrent.Add(gsBackType);
		}

	}
}
