using UnityEngine;

// hands out the areas the SegmentLoader fills with segments (the first area of a run has the id 0)
// and moves the background layer along as the player reaches the next background
public class GraphicSegmentsGenerator : MiBehaviour
{
	private static GraphicSegmentsGenerator m_Instance;

	private int m_iAreaID = -1;
	private float m_fNextBackgroundPos;

	public static GraphicSegmentsGenerator instance
	{
		get
		{
			return m_Instance;
		}
	}

	protected override void Awake()
	{
		base.Awake();

		m_Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public Area createArea(bool _bFirstArea = false)
	{
		if(_bFirstArea)
		{
			m_iAreaID = -1;
			m_fNextBackgroundPos = 0f;
		}
		m_iAreaID++;

		Area area = new Area();
		area.m_iAreaID = m_iAreaID;
		area.m_eAreaType = GraphicSegmentsType.AreaType.inGame;
		return area;
	}

	public void updateSegments(float _fXPos)
	{
		if(_fXPos >= m_fNextBackgroundPos)
		{
			GraphicSegmentsBackgroundLayer.instance.setBackground();
			m_fNextBackgroundPos += GraphicSegmentsBackgroundLayer.instance.m_fWidth;
		}
	}
}
