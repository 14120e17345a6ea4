/*
 * Holds the layout and state of one level segment. Awake hides the child content and tags the
 * start and end barrels. Start fixes an x range from the segment's position and length, and
 * bInBounds tests points against that range. The barrel helpers lazily cache every Barrel under
 * the segment, including inactive ones, and apply one change to each of them. activate shows the
 * child content and marks the segment as activated.
 */
using UnityEngine;

public class Segment : MiBehaviour 
{
	public enum Length
	{
		small,     
		medium,    
		large,
		notdefined
	}
	
	public enum Direction
	{
		right,
		up,
		down,
		background,
		foreground,
		
	}
	
	public const float c_fHeigtOffset 		= 5.0f;
	public const float c_fHeigt       		= 30.0f;
	public const float c_fSmall       		= 10.0f;
	public const float c_fMedium      		= 20.0f;
	public const float c_fLarge       		= 40.0f;
	public const float c_fBoundsOffset      = 2.0f;
	
	//==========================================================================
	//public variables
	//==========================================================================
	public Collectable[]        m_arCollectable;	
	
	public Length               m_eLength = Length.notdefined;
	
	[HideInInspector] 
	public bool                 m_bIgnoreBounds;
	
	[HideInInspector]
	int							m_iArea;
	
	public Barrel               m_barStart;
	public Barrel               m_barEnd;
	Barrel[]					m_arBarrels;
	
	[HideInInspector]
	public GameObject           m_goChild;
	
	public bool                 m_bAllowBackground = true;
	
	Direction                   m_eDirection;
	
	public float                m_fPerfectTime = 3.0f;
	float                       m_fTimeToNextPerfectRun;
	
	Segment                     m_segNext;
	
	Vector3                     m_v3WorldBounds;
	
	Segment                     m_segLast;
	
	bool 						m_bActivated;
	
	public MiCommand            m_cmdShotInSegment;
	int							m_iDiedInSegment;

	public Transform 			m_transGriffinGame;
	
	public int iArea
	{
		get{ return m_iArea; }
		set{ m_iArea = value; }
	}

    public Direction eDirection
    {
        get { return m_eDirection; }
        set { m_eDirection = value; }
    }

    public Segment segNext
    {
        get { return m_segNext; }
        set { m_segNext = value; }
    }
	
	public Segment segLast
    {
        get { return m_segLast; }
        set { m_segLast = value; }
    }
	
	protected override void Awake ()
	{
		base.Awake();
		
		// Content stays hidden until activate is called.
		m_goChild.SetActive(false);
		m_barStart.eSegmentPos = Barrel.SegmentPos.start;
		m_barEnd.eSegmentPos = Barrel.SegmentPos.end;
	}
	
	void Start()
	{
		calcWorldBounds();
	}

    void calcWorldBounds()
    {
        // m_v3WorldBounds is used as a range: x holds the lower edge and y the upper edge, both
        // derived from position.x; z is unused. Example: position.x 100 and Length.medium give 98
        // to 102 + 20 = 122; notdefined leaves 98 to 102.
        m_v3WorldBounds.x = m_transThis.position.x - c_fBoundsOffset;
        m_v3WorldBounds.y = m_transThis.position.x + c_fBoundsOffset;

        switch (m_eLength)
        {
            case Length.small:
                m_v3WorldBounds.y += c_fSmall;
                break;
            case Length.medium:
                m_v3WorldBounds.y += c_fMedium;
                break;
            case Length.large:
                m_v3WorldBounds.y += c_fLarge;
                break;
            case Length.notdefined:
                break;
        
        }
    }
	
	/// <summary>
	/// Bounds are fixed once in Start, so moving the segment later doesn't move them, and before
	/// Start both edges are 0, so every point fails. Both comparisons are strict: with bounds 98 to
	/// 122, x = 98 is out.
	/// </summary>
	public bool bInBounds( Vector3 _v3Pos )
	{
		if( m_bIgnoreBounds )
			return true;
			
		if( _v3Pos.x > m_v3WorldBounds.x &&
			_v3Pos.x < m_v3WorldBounds.y )
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Counts slots that compare equal to null, which in Unity includes destroyed Collectables as
	/// well as slots never assigned.
	/// </summary>
	public int iCollectedCollectables()
	{
		int iCount = 0;
		for( int i = 0; i < m_arCollectable.Length; ++i )
		{
			if( m_arCollectable[ i ] == null )
			{
				++iCount;
			}
		}
		return iCount;
	}
	
	public bool bActivated
	{
		get{ return m_bActivated; }
	}
	
	public int iDiedInSegment
	{
		get{ return m_iDiedInSegment; }
		set{ m_iDiedInSegment = value; }
	}
	
	public void deactivateBarrels()
	{
		// Passes true to include inactive barrels, needed because m_goChild is deactivated in
		// Awake; the array is cached once, so barrels added afterwards are not seen.
		if( m_arBarrels == null )
		{
			m_arBarrels = GetComponentsInChildren< Barrel >( true );
		}
		
		for( int i = 0; i < m_arBarrels.Length; ++i )
		{
			m_arBarrels[ i ].m_bActive = false;
		}
	}
	
	public void changeColliderRadiusBarrels( bool _bPerfect )
	{		
		if( m_arBarrels == null )
		{
			m_arBarrels = GetComponentsInChildren< Barrel >( true );
		}
		
		for( int i = 0; i < m_arBarrels.Length; ++i )
		{
			m_arBarrels[ i ].changeColliderRadius( _bPerfect );
		}
	}
	
	public void changeBarrelSkin( GameObject _goSkin )
	{
		if( m_arBarrels == null )
		{
			m_arBarrels = GetComponentsInChildren< Barrel >( true );
		}
		
		for( int i = 0; i < m_arBarrels.Length; ++i )
		{
			m_arBarrels[ i ].changeSkin( _goSkin );
		}
	}
	
	public void activate()
	{
		m_bActivated = true;
		m_goChild.SetActive(true);
	}
	
	public void setPerfectRunStartTime()
	{
		// Example: at Time.time 10 with the default m_fPerfectTime of 3, the value becomes 10 + 3
		// + 2 = 15.
		m_fTimeToNextPerfectRun = Time.time + m_fPerfectTime + 2;
	}
	
	public void setGriffinGamePosition()
	{
		// Places the transform at local (10, 0, 0), reusing c_fSmall as the x offset; the omitted
		// z is 0.
		m_transGriffinGame.transform.localPosition = new Vector3( c_fSmall,0 );
	}
}
