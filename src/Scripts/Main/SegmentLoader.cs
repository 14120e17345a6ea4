/*
 * Lays out the track ahead of the player one area at a time and turns that layout into
 * instantiated segment prefabs. createSegmentsArea picks the active pools, and
 * getSegmentArea(Area) fills an area's width with randomly chosen scene ids. It appends each id
 * with its start distance, direction and area id to four parallel pending lists. Either
 * spawnSegments instantiates a whole area at once, or checkForSegmentCreation pulls pending
 * entries that lie within the lookahead threshold of the current position. instantiateScenes and
 * positionElement then chain each new segment onto the previous one through barrels and the
 * running position m_v3LastPos.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

/// <summary>
/// Exposed as a singleton through instance; Awake assigns the component that woke most recently, so
/// a second loader replaces the first.
/// </summary>
public class SegmentLoader : MonoBehaviour {

    private static SegmentLoader m_instance;
    
    public Transform segmentRoot;
    public float m_fHeightStep = 7f;
    public float m_fDepthAngle = 50f;
    /// <summary>
    /// Z offset added to every barrel camera position per depth level; at depth 2 the offset is
    /// 100.
    /// </summary>
    public float m_fDepthDis = 50f;
    /// <summary>
    /// Gap taken off the usable width of background areas, and off the closing segment's remaining
    /// width when the area is background or changes level on its closing step.
    /// </summary>
    public float m_fDistanceBetweenSegments = 10f;
    public int m_iRandomSeed = -1;
    public float m_fTargetDis = 100f;

    //Segments
    public SegmentPool[] m_arSegmentPool;
    public FeatureSegmentPool[] m_arFeatureSegmentPool;
    public SegmentPool[] m_arSegmentPoolTutorial;
    /// <summary>
    /// Each entry pairs a minimum distance since the last feature pool (x) with a percent chance
    /// from 0 to 100 (y); checkFeaturePoolChance expects ascending x.
    /// </summary>
    public List<Vector2> m_lFeatureSegmentChance;
    /// <summary>
    /// Its first id marks the closing segment of every area; positionElement recognizes that
    /// segment by this id and moves its end barrel to m_fGriffinEndPos.
    /// </summary>
    public SegmentPool m_spAreaEnd;
    public GameObject m_goEndBarrel, m_goSegmentEndBarrel;
    [HideInInspector]
    public List<string> m_listStrAllScenes;
    /// <summary>
    /// Maps scene ids to prefab names under Resources/ScenePrefabs; getAssetLocation searches it
    /// linearly.
    /// </summary>
    public SceneNameAndID[] m_arSceneNameAndID;
    [HideInInspector]
    public int m_iMaxSceneID;
    public GameObject[] m_arGoCollectables;
    /// <summary>
    /// Indexed directly by scene id, so it needs an entry for every id any pool can produce.
    /// </summary>
    public float[] m_arSegmentWidth;

    private int m_iSegmentsSpawned;
    /// <summary>
    /// Depth level applied to barrel camera positions; positionElement shifts them only when it is
    /// nonzero.
    /// </summary>
    private int m_iCurrentDepth;
    /// <summary>
    /// End barrel of the last placed segment that still awaits a barNext link; it is cleared when
    /// the next segment takes over that barrel as its start.
    /// </summary>
    private Barrel m_barLastEnd;
    private Segment m_SegmentLast;
    /// <summary>
    /// Selects how segments join: false merges the two neighbouring barrels into one, true keeps
    /// both, turns the new start a half turn about Z and continues from the old end's target
    /// position.
    /// </summary>
    private bool m_bExtraBarrel;
    /// <summary>
    /// Track distance covered by all areas laid out so far; each laid-out segment adds its width,
    /// and the value before adding is recorded as that segment's start position.
    /// </summary>
    private float m_fTotalDistance;
    private GraphicSegmentsGenerator m_GraphicSegmentsGenerator = null;
    public Segment m_segKickStart = null;
    /// <summary>
    /// Half turn about Z used for the extra-barrel join.
    /// </summary>
    private Quaternion quat180Z = Quaternion.Euler(0, 0, 180);
    
    private bool m_bStartBarrelSet;
    public Barrel m_barStart;
    /// <summary>
    /// Segments created by the latest spawnSegments call; deleteSegmentsKickStart destroys them.
    /// </summary>
    private Segment[] m_arLastSegments;

    public float m_fChanceCollectable = .5f;
    private SegmentPool m_SegmentPoolCurrent;
    private bool m_bIsUp;
    /// <summary>
    /// Accumulated level-change chance; it is reset to 0 whenever a level change is committed.
    /// </summary>
    private float m_fChangeLevelChanceCurrent;
    private float m_fChangeLevelUpChance;
    private float m_fChangeLevelDownChance;
    /// <summary>
    /// Grows by m_fSpecialGameplayChance per created area and returns to 0 once an area actually
    /// receives a special segment.
    /// </summary>
    private float m_fSpecialGameplayChanceCurrent;
    [HideInInspector]
    public bool m_bLoadAtGriffinElement = true;
    /// <summary>
    /// Local x of the closing segment's end barrel; it is computed during layout and applied when
    /// that segment is positioned.
    /// </summary>
    private float m_fGriffinEndPos;
    /// <summary>
    /// World position at which the next instantiated segment is placed.
    /// </summary>
    private Vector3 m_v3LastPos = Vector3.zero;
    private Vector3 m_v3GriffinEndPosTarget;
    /// <summary>
    /// Gameplay segments fill up to this width, and the closing segment takes the rest up to
    /// m_fTotalAreaWidth; with 175 and 200, at least 25 is left for it.
    /// </summary>
    private float m_fAreaWidth = 175f;
    private float m_fTotalAreaWidth = 200;
    /// <summary>
    /// Lookahead: a new area is laid out once at most this much generated track remains ahead, and
    /// pending segments starting within this distance are spawned.
    /// </summary>
    private float m_fCreateNewAreaTreshold = 50f;
    /// <summary>
    /// Pending scene ids; m_lSegmentPositions, m_lSegmentDirections and m_lAreaID run parallel to
    /// it and must keep the same length and order.
    /// </summary>
    private List<int> m_lRemainingSegmentsToSpawn = new List<int>();
    private List<float> m_lSegmentPositions = new List<float>();
    private List<Segment.Direction> m_lSegmentDirections = new List<Segment.Direction>();
    private List<int> m_lAreaID = new List<int>();
    /// <summary>
    /// Pools for the current area, one per distinct start distance, built by cleanSegmentPool.
    /// </summary>
    private List<SegmentPool> m_lSegmentPool = new List<SegmentPool>();

    private float m_fSpecialGameplayChance = 0.4f;
    
    /// <summary>
    /// Scene ids already used in the current pool cycle; getSegmentID skips them and clears the
    /// list once every id of the pool is used, and the pool finders clear it on a pool change.
    /// </summary>
    private List<int> m_lUsedPoolSegments = new List<int>();

    /// <summary>
    /// While set, accepted segments are counted toward m_iFeaturePoolSegments; after that many it
    /// is cleared and the feature start distance moves to the current total.
    /// </summary>
    private SegmentPool m_FeaturePoolCurrent;
    private int m_iFeaturePoolSegmentsCurrent;
    public int m_iFeaturePoolSegments = 3;
    float m_fSpecialSegmentSpawnChanceCurrent;
    /// <summary>
    /// Added to m_fSpecialSegmentSpawnChanceCurrent for each segment picked in an eligible area.
    /// </summary>
    float m_fSpecialsegmentSpawnChance;
    public SegmentPool m_SpecialSegments;
    /// <summary>
    /// Start distance of the last tutorial pool; selecting that pool ends the tutorial.
    /// </summary>
    private int iTutEndWidth = -1;
    public float m_fFeatureSegmentStartDistance = 150f;
    public int m_iMinLevelSpecialSegment = 2;
	
	public static SegmentLoader instance {
		get {
			return m_instance;
		}
	}

    void Awake()
    {
        m_instance = this;
		
		//disable input until all 3d objects are loaded
		MiInput.bAllowInput = false;
    }

    /// <summary>
    /// With the flag set, the first area from createArea(true) is laid out and spawned at once.
    /// Otherwise checkForSegmentCreation runs at position 0, and because 0 − 0 is within the
    /// threshold, it lays out an area and spawns the entries up to distance 50.
    /// </summary>
    IEnumerator Start()
    {
       m_GraphicSegmentsGenerator = GraphicSegmentsGenerator.instance;
       if (m_bLoadAtGriffinElement)
       {
           createSegmentsArea(m_GraphicSegmentsGenerator.createArea(true));
           
       }
        else if(!m_bLoadAtGriffinElement)
       {
           checkForSegmentCreation(m_fTotalDistance); 
       }
       yield return null;

       // The null checks let the loader run in a scene without these singletons.
       if(Score.instance != null){
       		Score.instance.setCollectableValues();
       	}   
       if(LoadingHandler.instance != null){
       		LoadingHandler.instance.fadeOut();
    	}    
    }

    //return the scene location based on id
    private string getAssetLocation(int _iIndex)
    {
        // Builds the path ScenePrefabs/ plus the name of the first entry whose id matches, or
        // returns an empty string when no entry matches.
        string assetLocation = "ScenePrefabs/";
        for (int i = 0; i < m_arSceneNameAndID.Length; i++)
        {
            if (m_arSceneNameAndID[i].iID == _iIndex)
            {
                assetLocation += m_arSceneNameAndID[i].strName;
                return assetLocation;
            }
        }
        return string.Empty;
    }

    //instantiates scenes based on segmentarea
    private void instantiateScenes(SegmentArea _segmentArea, ref Segment[] arSegCreated)
    {
        // Each id is loaded from Resources, instantiated, enabled, given the player's selected
        // barrel skin, tagged with its area id and positioned against the previous segment.
        // arSegCreated must be at least as long as the area's list, and the slots after a prefab
        // without a Segment component stay null because the loop stops there.
        int[] arIndexes = _segmentArea.m_lSegments.ToArray();
        for (int i = 0; i < arIndexes.Length; i++)
        {
            GameObject objSegment = Instantiate(Resources.Load(getAssetLocation(arIndexes[i]), typeof(GameObject))) as GameObject;            
            objSegment.SetActive(true);            
            Segment segment = objSegment.GetComponent<Segment>();
            if (segment == null)
            {
                Debug.LogError("segment not found: " + arIndexes[i] + " check if segment matches scene name");
                break;
            }
            // The skin model comes from the shop item whose id is GameState's current barrel skin.
            segment.changeBarrelSkin(Resources.Load(ShopItemHandler.instance.siGetShopItem((ShopItem.ItemID)GameState.Instance.m_iBarrelSkin, ShopItemHandler.Category.Barrels).m_strModelPath) as GameObject);
            segment.iArea = _segmentArea.m_lAreaID[i];
            positionElement(segment, _segmentArea.m_lDirection[i], i, arIndexes[i]); 

            arSegCreated[i] = segment;

            // Updated only after positionElement, which still needs the previous segment.
            m_SegmentLast = segment;
            m_iSegmentsSpawned ++;            
        }
    }

    //positiones segments by checking there direction
    private void positionElement(Segment _segment, Segment.Direction _eDir, int _iElement, int _iIndex)
    {
        // Only a segment that has a predecessor gets connected.
        if (m_SegmentLast != null)
        {
            // alte Bahn enden lassen und mit nächstem verknüpfen

            if (!m_bExtraBarrel)
            {                            
                // For later segments in a batch, the rotation comes from the predecessor end
                // barrel's m_transStartRot; for the first segment of a batch, it comes from that
                // barrel's own transform.
                if (_iElement != 0)
                {
                    _segment.m_barStart.m_transStartRot.rotation = m_SegmentLast.m_barEnd.m_transStartRot.rotation;                
                }
                else
                {
                    _segment.m_barStart.m_transStartRot.rotation = m_SegmentLast.m_barEnd.trans.rotation;
                }
                // The predecessor's end barrel is destroyed and the new start barrel replaces it,
                // so the junction has a single barrel; m_barLastEnd is cleared because no barNext
                // link is needed.
                Destroy(m_SegmentLast.m_barEnd.gameObject);
                m_SegmentLast.m_barEnd = _segment.m_barStart;
                m_barLastEnd = null;
            }
            else
            {
                // This join keeps both barrels and rotates the new start a half turn about Z
                // relative to the old end.
                _segment.m_barStart.m_transStartRot.rotation = m_SegmentLast.m_barEnd.transform.rotation * quat180Z;
              
            }
        }

        // barrels der bahninstanz checken und ggf. korrigieren
        Barrel[] barrels = _segment.GetComponentsInChildren<Barrel>(true);
        // Every barrel, inactive ones included, gets this segment as parent; at a nonzero depth
        // its camera position is pushed back by m_fDepthDis per level, for example 100 at depth 2.
        for (int i = 0; i < barrels.Length; i++)
        {
            // ggf. letzte instanz mit neuer verlinken
            barrels[i].segParent = _segment;
            if (m_iCurrentDepth != 0)
            {
                Transform trans = barrels[i].m_transCamPos;
                Vector3 v3Pos = trans.localPosition;
                v3Pos.z += m_fDepthDis * m_iCurrentDepth;
                trans.localPosition = v3Pos;
            }
        }

        Barrel newEnd = _segment.m_barEnd;
        // Still set only in the extra-barrel mode, because the merging join above cleared it.
        if (m_barLastEnd != null)
        {
            m_barLastEnd.barNext = _segment.m_barStart;            
        }
        m_barLastEnd = newEnd;

        // Placement must come before the end barrel's world position is read below.
        _segment.transform.position = m_v3LastPos;

        // For the closing segment, the end barrel moves to the x computed during layout and the
        // start barrel aims at it; this runs before m_v3LastPos is read, so the next area starts
        // at the moved barrel.
        if(_iIndex == m_spAreaEnd.m_arIntSegments[0]){
            _segment.m_barEnd.transform.localPosition = new Vector3(m_fGriffinEndPos, m_barLastEnd.transform.localPosition.y, m_barLastEnd.transform.localPosition.z);
            _segment.m_barStart.m_transTargetPos.position = _segment.m_barEnd.transform.position;
        }

        // The next segment starts at this end barrel, or at its target position in extra-barrel
        // mode.
        if (!m_bExtraBarrel)
        {
            m_v3LastPos = _segment.m_barEnd.transform.position;
        }
        else
        {
            m_v3LastPos = _segment.m_barEnd.m_transTargetPos.position;
        }
        if (m_SegmentLast != null)
        {
            m_SegmentLast.segNext = _segment;
            _segment.segLast = m_SegmentLast;
        }
    }

    /// <summary>
    /// Reports the full area width, including the closing segment's share, not the 175 available to
    /// gameplay segments.
    /// </summary>
    public float fAreaWidth
    {
        get
        {
            return m_fTotalAreaWidth;
        }
    }

    //checks at what distance the game is and if elements need to be spawned
    public void checkForSegmentCreation(float _fCurrPos)
    {
        // Lays out another area when the generated track ends within the threshold; with
        // m_bLoadAtGriffinElement set, createSegmentsArea also spawns it immediately.
        if (bAreaMustBeCreated(_fCurrPos))
        {
            createSegmentsArea(m_GraphicSegmentsGenerator.createArea(false));
        }
        //get SegmentArea
        SegmentArea segmentArea = getSegmentArea(_fCurrPos);
        // Spawns every pending entry that starts no further than the threshold ahead; at position
        // 120, every entry at 170 or less.
        if (segmentArea.m_lSegments != null && segmentArea.m_lSegments.Count > 0)
        {
            Segment[] arSegment = new Segment[segmentArea.m_lSegments.Count];
            // Instantiate Scenes
            instantiateScenes(segmentArea, ref arSegment);

            // Segments are activated only after the whole batch has been positioned and linked.
            for (int i = 0; i < arSegment.Length; i++)
            {
                arSegment[i].activate();
            }
        }
    }

    //checks if area was reached where new segments need to be spawned
    private bool bAreaMustBeCreated(float _fCurrPos)
    {
        // Example: 400 laid out with the player at 360 leaves 40, which is within 50, so the
        // result is true.
        float fEndOfCreatedSegments = m_fTotalDistance - _fCurrPos;
        if(fEndOfCreatedSegments <= m_fCreateNewAreaTreshold)
        {
            return true;
        }
        return false;
    }

    //gets segments that need to be loaded next
    private SegmentArea getSegmentArea(float _fCurrPos)
    {
        SegmentArea segmentArea = new SegmentArea();
        float fMaxPos = _fCurrPos + m_fCreateNewAreaTreshold;
        // Walks backwards so that RemoveAt cannot shift indices still to be visited, and inserts
        // at the front so the result keeps the original order; all four pending lists lose the
        // same index to stay aligned.
        for (int i = m_lRemainingSegmentsToSpawn.Count-1; i >= 0 ; i--)
        {
            if(m_lSegmentPositions[i] <= fMaxPos)
            {
                segmentArea.m_lAreaID.Insert(0, m_lAreaID[i]);
                segmentArea.m_lDirection.Insert(0, m_lSegmentDirections[i]);
                segmentArea.m_lSegments.Insert(0, m_lRemainingSegmentsToSpawn[i]);
                m_lRemainingSegmentsToSpawn.RemoveAt(i);
                m_lSegmentPositions.RemoveAt(i);
                m_lSegmentDirections.RemoveAt(i);
                m_lAreaID.RemoveAt(i);
            }
        }
        return segmentArea;
    }

    //determins which segment pools can be used
    private List<SegmentPool> cleanSegmentPool()
    {
        // Walks the pool array from its end, grouping pools with equal start distance and keeping
        // one random pool per group, then reverses the result back to ascending order. For
        // example, distances 0, 100, 100 and 300 give three pools, one of the two 100 pools chosen
        // at random.
        m_lSegmentPool.Clear();
        int iLastEntry = int.MaxValue;
        List<SegmentPool> lSegementPoolReturn = new List<SegmentPool>();
        List<SegmentPool> lTempSegPool = new List<SegmentPool>();
        for (int i = m_arSegmentPool.Length - 1; i >= 0; i-- )
        {
            // A pool whose distance is larger than the group after it matches neither branch and
            // is dropped, so the array must be sorted by ascending start distance.
            if (m_arSegmentPool[i].m_iStartDistance < iLastEntry)
            {
                if(lTempSegPool.Count >= 1)
                {
                    SegmentPool sp = lTempSegPool[UnityEngine.Random.Range(0, lTempSegPool.Count)];
                    lSegementPoolReturn.Add(sp);
                }
                lTempSegPool.Clear();
                iLastEntry = m_arSegmentPool[i].m_iStartDistance;
                lTempSegPool.Add(m_arSegmentPool[i]);
            }
            else if (m_arSegmentPool[i].m_iStartDistance == iLastEntry)
            {
                lTempSegPool.Add(m_arSegmentPool[i]);
            }
        }
        if(lTempSegPool.Count >= 1)
        {
            SegmentPool sp = lTempSegPool[UnityEngine.Random.Range(0, lTempSegPool.Count)];
            lSegementPoolReturn.Add(sp);
        }
        lSegementPoolReturn.Reverse();
        return lSegementPoolReturn;
    }

        

    public void createSegmentsArea(Area _currArea)
    {
        // Re-rolls which of several same-distance pools serve this area.
        m_lSegmentPool = cleanSegmentPool();
        float _fRand = UnityEngine.Random.Range(0f, 1f);
        // This chance grows by 0.4 per area until an area actually receives a special segment, so
        // from the third such area on it is at least 1.2 and always passes.
        m_fSpecialGameplayChanceCurrent += m_fSpecialGameplayChance;
        if(m_fSpecialGameplayChanceCurrent >= _fRand)
        {
            _currArea.bCanHaveSpecialSegment = true;
        }
        m_fSpecialSegmentSpawnChanceCurrent = 0; // reset chanche to have special segment in level
        SegmentArea segmentArea = getSegmentArea(_currArea);
        if(m_bLoadAtGriffinElement){
        	spawnSegments(segmentArea);
        }
    }

    public SegmentPool createQARun()
    {
        // Builds a pool holding every known scene id in table order, with its start distance left
        // at 0.
        List<int> _lSegmentIDs = new List<int>();
        for (int i = 0; i < m_arSceneNameAndID.Length; i++)
        {
            _lSegmentIDs.Add(m_arSceneNameAndID[i].iID);
        }
        return new SegmentPool { m_arIntSegments = _lSegmentIDs.ToArray() };
    }

    public void deleteSegmentsKickStart(Segment _segDontDelete)
    {
        // Destroys the segments of the most recent spawnSegments batch except the given one;
        // spawnSegments must have run first.
        for (int i = 0; i < m_arLastSegments.Length; i++)
        {
            if (m_arLastSegments[i] != null && m_arLastSegments[i] != _segDontDelete)
            {
                Destroy(m_arLastSegments[i].gameObject);
            }
        }
    }

    #region FillSegmentLoader

    //instantiates scenes based on segmentarea
    private void spawnSegments(SegmentArea _segmentArea)
    {
        Segment[] arSegment = new Segment[_segmentArea.m_lSegments.Count];
        // Instantiate Scenes
        instantiateScenes(_segmentArea, ref arSegment);
        for (int i = 0; i < arSegment.Length; i++)
        {
            arSegment[i].activate();
        }
        // The kick-start segment (the batch's last segment) and the start barrel (the first
        // segment's start barrel) are taken from the first batch only.
        if(m_segKickStart == null){
            m_segKickStart = arSegment[arSegment.Length - 1];
        }
        if(!m_bStartBarrelSet)
        {
            m_bStartBarrelSet = true;
            m_barStart = arSegment[0].m_barStart;
        }
        m_arLastSegments = arSegment;
    }

    //gets segments that need to be loaded next
    private SegmentArea getSegmentArea(Area _currArea)
    {
        float fLastPos = 0f;
        bool bEnd = false;
        List<int> lSegments = new List<int>();
        List<Segment.Direction> lDirections = new List<Segment.Direction>();
        List<float> lSegmentPositions = new List<float>();
        List<int> lAreaID = new List<int>();
        // Gameplay segments must fit into this width; background areas lose
        // m_fDistanceBetweenSegments of it, leaving 165 instead of 175.
        float fTempAreaWidth = m_fAreaWidth;
        if(_currArea.m_eAreaType == GraphicSegmentsType.AreaType.background)
        {
            fTempAreaWidth -= m_fDistanceBetweenSegments;
            // first background prefab does not require a space which means the area is 10m wider
        }
        // Each pass picks one segment: if its width still fits, it is accepted; otherwise the pass
        // closes the area with the end segment and the loop stops. Every pass appends one entry
        // each for position, direction, id and area id, so these lists stay parallel.
        while (!bEnd)
        {
            lSegmentPositions.Add(m_fTotalDistance);
            Segment.Direction _eDirection = Segment.Direction.right;
            float _fRand = UnityEngine.Random.Range(0f, 1f);

            // Only the first segment of a background area gets the background direction; every
            // other segment starts as right.
            if (lSegments.Count == 0)
            {
                switch (_currArea.m_eAreaType)
                {
                    case GraphicSegmentsType.AreaType.background:
                        _eDirection = Segment.Direction.background;
                        break;
                    case GraphicSegmentsType.AreaType.inGame:
                        break;
                    // if _currArea is inGame, this snippet is skipped an we use it in the following if statement
                    
                }
            }



            // The level change is tried on copies and written back only when the segment is
            // accepted or the area is closed.
            float _fChanceLevelChancetemp = m_fChangeLevelChanceCurrent;
            bool _bIsUp = m_bIsUp;


            // A right segment may switch level: when up, the accumulated chance plus the down
            // chance is compared with the roll, otherwise the accumulated chance plus the up
            // chance; the switch happens when the sum exceeds the roll.
            if (_eDirection == Segment.Direction.right)
            {
                if (_bIsUp)
                {
                    _fChanceLevelChancetemp += m_fChangeLevelDownChance;
                    if (_fChanceLevelChancetemp > _fRand)
                    {
                        _eDirection = Segment.Direction.down;
                        _bIsUp = false;
                    }
                }
                else
                {
                    _fChanceLevelChancetemp += m_fChangeLevelUpChance;
                    if (_fChanceLevelChancetemp > _fRand)
                    {
                        _eDirection = Segment.Direction.up;
                        _bIsUp = true;
                    }
                }
            }
            float _fSegmentWidth;


            // The area level from GameState controls special-segment eligibility, and the received
            // flag is set through the ref when a special segment is picked.
            int iRand = iGetSegmentForCurrentDistance(m_fTotalDistance, out _fSegmentWidth, _eDirection, _currArea.bCanHaveSpecialSegment,ref _currArea.m_bRecievedSpecialSegment, GameState.Instance.iAreaLevel(_currArea.m_iAreaID) );

            // Example: accepted widths 60, 60 and 50 total 170; a next width of 40 would reach
            // 210, above 175, so the area is closed instead and that pick is dropped.
            if (fLastPos + _fSegmentWidth <= fTempAreaWidth)
            {
                fLastPos += _fSegmentWidth;
                m_fTotalDistance += _fSegmentWidth;
                lSegments.Add(iRand);
                m_lUsedPoolSegments.Add(iRand);
                if(m_FeaturePoolCurrent != null){
                	m_iFeaturePoolSegmentsCurrent ++;
                	if(m_iFeaturePoolSegmentsCurrent >= m_iFeaturePoolSegments){
                		m_iFeaturePoolSegmentsCurrent = 0;
                		m_fFeatureSegmentStartDistance = m_fTotalDistance;
                		m_FeaturePoolCurrent = null;
                	}
                }
                // A level change is committed only here, for an accepted segment, and resets the
                // accumulated chance.
                if (m_bIsUp != _bIsUp)
                {
                    m_fChangeLevelChanceCurrent = 0f;
                    m_bIsUp = _bIsUp;
                }
            }
            else
            {
                // Continuing the example, 200 − 170 leaves 30 for the closing segment's end
                // barrel, or 20 once the gap below is subtracted.
                float _fRestAreaWidth = m_fTotalAreaWidth - fLastPos;
                int iLastSegment = m_spAreaEnd.m_arIntSegments[0];
                lSegments.Add(iLastSegment);
                // A temporary copy of the closing prefab is created only to move its end barrel
                // and read the resulting world position; it is destroyed below.
                GameObject _goSegmentEnd = Instantiate(Resources.Load(getAssetLocation(iLastSegment), typeof(GameObject))) as GameObject;
                Transform _transEndTarget = _goSegmentEnd.GetComponent<Segment>().m_barEnd.transform;
                // In a background area the closing segment becomes foreground; a pending level
                // change is not committed there, and only its chance is stored.
                if (_currArea.m_eAreaType == GraphicSegmentsType.AreaType.background)
                {
                    _fRestAreaWidth -= m_fDistanceBetweenSegments;
                    _eDirection = Segment.Direction.foreground;
                    if (m_bIsUp != _bIsUp)
                    {
                        m_fChangeLevelChanceCurrent = _fChanceLevelChancetemp;
                    }
                }
                else if (m_bIsUp != _bIsUp)
                {
                    _fRestAreaWidth -= m_fDistanceBetweenSegments;
                    m_fChangeLevelChanceCurrent = 0f;
                    m_bIsUp = _bIsUp;
                }
                _transEndTarget.localPosition = new Vector3(_fRestAreaWidth, _transEndTarget.localPosition.y, _transEndTarget.localPosition.z);
                _goSegmentEnd.GetComponent<Segment>().m_barStart.m_transTargetPos.position = _transEndTarget.position;

                // The closing segment's width comes from the width table, not from the remaining
                // space.
                float fLastSegementWidth = calcSegmentWidth(iLastSegment, _eDirection);
                fLastPos += fLastSegementWidth;
                m_fTotalDistance += fLastSegementWidth;
                bEnd = true;
                // Kept for positionElement, which applies it when the real closing segment is
                // instantiated.
                m_fGriffinEndPos = _fRestAreaWidth;
                m_v3GriffinEndPosTarget = _transEndTarget.position;
                if (_goSegmentEnd)
                {
                    Destroy(_goSegmentEnd);
                }
            }
            
            m_lAreaID.Add(_currArea.m_iAreaID);
            lAreaID.Add(_currArea.m_iAreaID);
            lDirections.Add(_eDirection);
        }
        // Resets the gameplay chance only when a special segment was actually placed, not merely
        // allowed.
        if (_currArea.m_bRecievedSpecialSegment)
        {
            m_fSpecialGameplayChanceCurrent = 0;
        }
        _currArea.lDirections = lDirections;
        _currArea.lGameplaySegments = lSegments;
        _currArea.lSegmentPositions = lSegmentPositions;

        // Appends the area to the pending lists; m_lAreaID was already filled inside the loop.
        m_lSegmentDirections.AddRange(lDirections);
        m_lSegmentPositions.AddRange(lSegmentPositions);
        m_lRemainingSegmentsToSpawn.AddRange(lSegments);
        return new SegmentArea { m_lSegments = lSegments , m_lAreaID = lAreaID, m_lDirection = lDirections};
    }

    //gets a random Segment for the current distance in the game
    private int iGetSegmentForCurrentDistance(float _fCurrDistance, out float _fSegmentWidth, Segment.Direction _eDirection, bool _bCanHaveSpecialSegment, ref bool _bHasUsedSpecialSegment, int _iAreaLevel)
    {
        // In an area of high enough level that may have a special segment and has none yet, the
        // special chance grows on every pick, so later picks in the area are more likely to get
        // one; createSegmentsArea resets it per area.
        if(_iAreaLevel >= m_iMinLevelSpecialSegment)
        {
            if (_bHasUsedSpecialSegment == false)
            {
                if (_bCanHaveSpecialSegment)
                {
                    m_fSpecialSegmentSpawnChanceCurrent += m_fSpecialsegmentSpawnChance;
                }
            }
        }

        SegmentPool spCurrentSegmentPool = null;

        if (spCurrentSegmentPool == null)
        {
            float fRandSegment = UnityEngine.Random.Range(0f, 1f);

            // The special pool replaces the distance pool for this one pick and marks the area as
            // served.
            if (_iAreaLevel >= m_iMinLevelSpecialSegment && _bHasUsedSpecialSegment == false && _bCanHaveSpecialSegment && m_fSpecialSegmentSpawnChanceCurrent >= fRandSegment)
            {
                Debug.Log("SPECIAL SEGMENT --------------------------------------------------------------");
                spCurrentSegmentPool = m_SpecialSegments;
                _bHasUsedSpecialSegment = true;
            }
            else
            {
                spCurrentSegmentPool = findSegmentPool(_fCurrDistance);
            }
        }

        // Random start index into the pool; getSegmentID moves forward from it past ids already
        // used.
        int iSearchTries = spCurrentSegmentPool.m_arIntSegments.Length;
        int iRandomnly = UnityEngine.Random.Range(0, iSearchTries);
        int iSegmentID = spCurrentSegmentPool.m_arIntSegments[iRandomnly];
        

        // check if next segment in array to avoid repetition
        iSegmentID = getSegmentID(spCurrentSegmentPool, iRandomnly, iSegmentID, iSearchTries);

        _fSegmentWidth = calcSegmentWidth(iSegmentID, _eDirection);

        return iSegmentID;
    }

    //looks in what distance the segment is from the start
    private SegmentPool findSegmentPool(float _fDistance)
    {
        // A QA run gets a freshly built pool holding every scene on each call.
        if (GameState.Instance.m_bQARun)
        {
            m_SegmentPoolCurrent = createQARun();
            return m_SegmentPoolCurrent;
        }
        if (GameState.Instance.m_bTutorial)
        {
            // Tutorial pools are searched from the end for the last one whose start distance has
            // been reached, so starts 0, 100 and 250 at distance 120 select the 100 pool;
            // selecting the final tutorial pool clears the tutorial flag, and later calls use the
            // regular pools.
            iTutEndWidth = m_arSegmentPoolTutorial[m_arSegmentPoolTutorial.Length - 1].m_iStartDistance;

            for (int i = m_arSegmentPoolTutorial.Length - 1; i >= 0; i--)
            {
                if (_fDistance >= m_arSegmentPoolTutorial[i].m_iStartDistance)
                {
                    // Switching pools starts a fresh no-repeat cycle.
                    if (m_SegmentPoolCurrent != m_arSegmentPoolTutorial[i])
                    {
                        m_lUsedPoolSegments.Clear();
                    }
                    m_SegmentPoolCurrent = m_arSegmentPoolTutorial[i];
                    if(m_arSegmentPoolTutorial[i].m_iStartDistance == iTutEndWidth)
                    {
                        GameState.Instance.m_bTutorial = false;
                    }
                    return m_arSegmentPoolTutorial[i];
                }
            }
        }
        // Same search over this area's pools; the result is null when the distance is below every
        // start distance.
        for (int i = m_lSegmentPool.Count - 1; i >= 0; i--)
        {
            if (_fDistance >= m_lSegmentPool[i].m_iStartDistance)
            {
                if (m_SegmentPoolCurrent != m_lSegmentPool[i])
                {
                    m_lUsedPoolSegments.Clear();
                }
                m_SegmentPoolCurrent = m_lSegmentPool[i];
                return m_lSegmentPool[i];
            }
        }
        return null;
    }

    //looks in what distance the segment is from the start
    private SegmentPool findFeaturePool(float _fDistance)
    {
        // A feature pool is considered only when the chance roll for the distance since the last
        // feature passes.
        if (checkFeaturePoolChance(m_fFeatureSegmentStartDistance, _fDistance))
        {
            int iFeaturePoolValue = int.MaxValue;
            List<SegmentPool> lSegmentPool = new List<SegmentPool>();
            // From the end, the first pool whose start distance has been reached fixes that
            // distance; every pool sharing it is collected and one is chosen at random.
            for (int i = m_arFeatureSegmentPool.Length - 1; i >= 0; i--)
            {
                if (_fDistance >= m_arFeatureSegmentPool[i].m_iStartDistance)
                {
                    if (iFeaturePoolValue == int.MaxValue)
                    {
                        // for the first time, skip pool number. can have more SegmentPools, with same start distance
                        iFeaturePoolValue = m_arFeatureSegmentPool[i].m_iStartDistance;
                    }
                    if (iFeaturePoolValue == m_arFeatureSegmentPool[i].m_iStartDistance)
                    {
                        lSegmentPool.Add(m_arFeatureSegmentPool[i]);
                    }
                }
            }
            if (lSegmentPool.Count > 0)
            {
                int iRand = UnityEngine.Random.Range(0, lSegmentPool.Count);
                if (m_SegmentPoolCurrent != lSegmentPool[iRand])
                {
                    m_lUsedPoolSegments.Clear();
                }
                m_SegmentPoolCurrent = lSegmentPool[iRand];
                Debug.Log("Added Feature pool");
                return m_SegmentPoolCurrent;
            }
        }

        return null;
    }

    private bool checkFeaturePoolChance(float _fPoolStartDistance, float _fCurrentDistance)
    {
        // The last entry whose x is covered by the distance since the last feature decides alone:
        // a roll from 0 to 100 inclusive passes when it is at most y. Entries (0,10) and (100,50)
        // at distance 120 use (100,50), which passes for 51 of 101 rolls. With no covered entry,
        // the result is false.
        float fDistance = _fCurrentDistance - _fPoolStartDistance;
        for (int i = m_lFeatureSegmentChance.Count - 1; i >= 0; i--)
        {
            if (fDistance >= m_lFeatureSegmentChance[i].x)
            {
                int iRand = UnityEngine.Random.Range(0, 101);
                if (m_lFeatureSegmentChance[i].y >= iRand)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        return false;
    }

    //checks if new segment is the same as the last to avoid double segments
    private int getSegmentID(SegmentPool _spPool, int _iRandom, int _iSegmentID, int _iSearchTries)
    {
        // Steps forward cyclically from the random index until an unused id is found, at most one
        // full turn of the pool.
        int iBreak = _iSearchTries;
        while (m_lUsedPoolSegments.Contains(_iSegmentID) && iBreak > 0)
        {
            _iRandom = (_iRandom + 1) % _spPool.m_arIntSegments.Length;
            _iSegmentID = _spPool.m_arIntSegments[_iRandom];
            iBreak--;
        }
        // Zero means every id of the pool is in the used list; the list is cleared to restart the
        // cycle, and a candidate equal to the latest id advances once more so no segment follows
        // itself. Example: pool 4, 7, 9 all used, start index 1: the steps return to 7, which
        // differs from the latest 9, so 7 is kept.
        if(iBreak == 0)
        {
            // In a QA run this means every scene has been shown, which the in-game menu label
            // signals.
            if(GameState.Instance.m_bQARun && MenuHandler.instance)
            {
                MenuHandler.instance.m_menuInGame.m_uiLabelQADone.enabled = true;
            }
            if(m_lUsedPoolSegments[m_lUsedPoolSegments.Count - 1] == _iSegmentID)
            {
                _iRandom = (_iRandom + 1) % _spPool.m_arIntSegments.Length;
                _iSegmentID = _spPool.m_arIntSegments[_iRandom];
            }
            m_lUsedPoolSegments.Clear();
        }

        return _iSegmentID;
    }

    //calculates the width of the current segment, needs direction info for background height
    private float calcSegmentWidth(int iSegmentID, Segment.Direction _eDirection = Segment.Direction.right)
    {
        // The width is looked up by scene id; the direction parameter does not change the result.
        float _fRetWidth = 0f;
        _fRetWidth += m_arSegmentWidth[iSegmentID];
        return _fRetWidth;
    }

    //is not used, wanted to define a random segment id 
    private void calcSegmentID(ref int iRandom, ref int iSegmentID)
    {
        iRandom = UnityEngine.Random.Range(0, m_SegmentPoolCurrent.m_arIntSegments.Length);
        iSegmentID = m_SegmentPoolCurrent.m_arIntSegments[iRandom];
    }

    #endregion FillSegmentLoader


    /// <summary>
    /// Serializable pair linking a scene id to its prefab name; iID defaults to -1.
    /// </summary>
    [Serializable]
    public class SceneNameAndID
    {
        public string strName;
        public int iID = -1;
        public SceneNameAndID(string _strName, int _iID)
        {
            strName = _strName;
            iID = _iID;
        }
    }
}

[Serializable]
public class SegmentPool
{
    public enum Direction
    {
        right,
        up,
        down,
        background,
        foreground
    }
    /// <summary>
    /// The pool becomes eligible once the track distance reaches this value.
    /// </summary>
    public int m_iStartDistance;
    public UnityEngine.Object[] m_arSegments;
    [HideInInspector]
    public int[] m_arIntSegments;
}

/// <summary>
/// Same data as SegmentPool, held in m_arFeatureSegmentPool and selected by findFeaturePool.
/// </summary>
[Serializable]
public class FeatureSegmentPool : SegmentPool { }
