/*
 * Lays out a row of randomly picked prefabs from m_goGraphicsNormal along the x axis. It starts at
 * m_v3Offset and steps m_fSegmentSize per element, with the x cursor carried over between calls.
 * Each call also rolls whether to report a background direction, using a chance that grows by
 * m_fBackgroundChance per miss and resets to 0 on a hit. Start makes one call with m_iCount
 * elements and ignores the result.
 */
using UnityEngine;

public class GenerateGraphics : MonoBehaviour 
{
	public GameObject[]		m_goGraphicsNormal;
	public GameObject[]		m_goGraphicsBackground;
	public GameObject[]		m_goGraphicsDeco;
	
	public int				m_iCount;
	
	public float			m_fBackgroundChance = 0.3f;
	public float			m_fSegmentSize = 50;
	public Vector3			m_v3Offset;
	
	float					m_fCurrentX;
	float					m_fCurrentBackChance;
	
	void Start () 
	{
		createGraphics( m_iCount );
	}
	
	SegmentPool.Direction createGraphics( int _iElements )
	{
		for( int i = 0; i < _iElements; ++i )
		{
			// m_goGraphicsNormal must be non-empty whenever _iElements > 0; Random.Range(0, 0)
			// returns 0, which would index past an empty array.
			GameObject goElem = m_goGraphicsNormal[ Random.Range( 0, m_goGraphicsNormal.Length ) ];
			Instantiate( goElem, new Vector3( m_v3Offset.x + m_fCurrentX, m_v3Offset.y, m_v3Offset.z ) , Quaternion.identity );
			
			m_fCurrentX += m_fSegmentSize;
		}
		
		// The chance starts at 0, so the first call never returns background; with the default
		// 0.3, the second call has a 0.3 chance and the third a 0.6 chance, until a hit resets it.
		if( Random.value < m_fCurrentBackChance ) 
		{
			m_fCurrentBackChance = 0.0f;
			return SegmentPool.Direction.background;
		}
		else
		{
			m_fCurrentBackChance += m_fBackgroundChance;
		}
		
		return SegmentPool.Direction.right;
	}
}
