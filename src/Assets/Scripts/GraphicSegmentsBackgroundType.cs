using UnityEngine;


/// <summary>
/// Marks a pooled background tile as taken or free for reuse.
/// </summary>
public class GraphicSegmentsBackgroundType : MiBehaviour  
{
	public enum Taken{taken, free };
	public Taken m_eTaken;
	[HideInInspector]
	public int m_ID = int.MaxValue;


}
