using System.Collections.Generic;

// one area of the level (an area is the stretch between two griffin fights), filled by the SegmentLoader
public class Area
{
	public int m_iAreaID;
	public GraphicSegmentsType.AreaType m_eAreaType;
	public bool m_bRecievedSpecialSegment;
	private bool m_bCanHaveSpecialSegment;
	private List<Segment.Direction> m_lDirections;
	private List<int> m_lGameplaySegments;
	private List<float> m_lSegmentPositions;

	public bool bCanHaveSpecialSegment
	{
		get{ return m_bCanHaveSpecialSegment; }
		set{ m_bCanHaveSpecialSegment = value; }
	}

	public List<Segment.Direction> lDirections
	{
		get{ return m_lDirections; }
		set{ m_lDirections = value; }
	}

	public List<int> lGameplaySegments
	{
		get{ return m_lGameplaySegments; }
		set{ m_lGameplaySegments = value; }
	}

	public List<float> lSegmentPositions
	{
		get{ return m_lSegmentPositions; }
		set{ m_lSegmentPositions = value; }
	}
}
