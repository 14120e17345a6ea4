using System.Collections.Generic;

// the segments of an area the SegmentLoader instantiates: scene ids, their area ids and directions
public class SegmentArea
{
	public List<int> m_lSegments;
	public List<int> m_lAreaID;
	public List<Segment.Direction> m_lDirection;

	public SegmentArea()
	{
		m_lSegments = new List<int>();
		m_lAreaID = new List<int>();
		m_lDirection = new List<Segment.Direction>();
	}
}
