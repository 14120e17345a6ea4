using UnityEngine;
using System.Runtime.Serialization;
using System.Collections.Generic;

[System.Serializable]
public class Communicator : ISerializable
{
    /// Communicator is main class of the game tracking --- single Instance
    /// 
    /// Tracking in Noah is made by a Communicator, which holds Runs, Segments and Chests tracked in the game.
    /// Each Runobject is a run that was finished/cancelled in the Noah-runner game. It includes Indices of the chest
    /// opened after the run, gained distance etc.
    
    public int m_iPlayedGames;          // count of played runs
    public int m_iHighestArea;          // area max finished
    public int m_iPremiumEarned;        // total count of earned premium currency in chests

    public float m_fLongestDistance;    // longest distance finished in a run/game
    public float m_fTotalDistance;      // total distance ran
    public float m_fAverageDistance;    // average distance ran
    
    public List<Run>             m_lRuns;       // all runs tracked (Rundata)
    public List<SegmentTracking> m_lSegments;   // all segments tracked
    public List<ChestTracking>   m_lChests;     // all chests tracked

    /// <summary>
    /// The single instance, created lazily by Instance and dropped by close.
    /// </summary>
    private static Communicator  s_Communicator = null;

    private static string s_strFileName = "tracking_noah_";
    
    //Instance for singleton pattern
    public static Communicator Instance
    {
        get
        {
            // Loaded from a file per tracking id. A load failure is logged, and a new empty
            // instance takes its place.
            if (s_Communicator == null)
            {
                try
                {

                    string strfilename = s_strFileName + GameState.Instance.m_iTrackingID.ToString();
                    s_Communicator = SaveLoad.Load<Communicator>(strfilename);
                    
                }
                catch (System.Exception ex)
                {
                    Debug.LogError("EXCEPTION: " + ex.ToString() + " STACK " + ex.StackTrace.ToString());
                }
            }

            if (s_Communicator == null)
            {
                s_Communicator = new Communicator();
                GameState.save(false);
            }

            return s_Communicator;
        }
    }

    public Communicator()
    {
        m_iHighestArea = 0;
        m_iPlayedGames = 0;

        m_iPremiumEarned = 0;

        m_fLongestDistance = 0;
        m_fAverageDistance = 0;
        m_fTotalDistance = 0;

        m_lRuns = new List<Run>();
        m_lSegments = new List<SegmentTracking>();
        m_lChests = new List<ChestTracking>();
        

    }

    /// <summary>
    /// Segment funcs
    /// </summary>
    public void segmentDataSet(string _strSegment, int _iCollectables, int _iDiedInSegment)
    {
        SegmentTracking segTrack = getSegmentData(_strSegment);
        if (segTrack == null)
        {
            segTrack = newSegmentTracking(_strSegment, segTrack);
        }
            
        segTrack.m_iSegmentPlayed++;
        segTrack.m_iTimesDiedInSegment += _iDiedInSegment;

        // A running average in integer math. After 2 plays with average 3, a 6 gives (3*2+6)/3 =
        // 4, while 3 and then 4 gives (3*1+4)/2 = 3 because the fraction is truncated. The play
        // count is zero for a new segment, so the first divisor is 1.
        segTrack.m_iAvgCollectables = (segTrack.m_iAvgCollectables * (segTrack.m_iSegmentPlayed - 1) + _iCollectables) / segTrack.m_iSegmentPlayed;
    }

    private SegmentTracking newSegmentTracking(string _strSegment, SegmentTracking segTrack)
    {
        segTrack = new SegmentTracking();
        segTrack.m_strSegmentName = _strSegment;
        m_lSegments.Add(segTrack);
        return segTrack;
    }

    private SegmentTracking getSegmentData(string _strSegment)
    {
        for (int idx = 0; idx < m_lSegments.Count; idx++)
        {
            if (m_lSegments[idx].m_strSegmentName == _strSegment)
            {
                return m_lSegments[idx];
            }
        }
        
        return null;
    }


    /// <summary>
    /// Run functions
    /// </summary>
    public void runDataSet(int _iReachedArea, int _iCollectables, float _fDistance, bool _bUsedTrade, bool _bUsedCollectable, float _fPlayTime, bool _bLeftGame = false)
    {
        //dataGetters
        Run r = new Run();
        r.m_iArea = _iReachedArea;
        r.m_iCollectables = _iCollectables;
        r.m_fDistance = _fDistance;
        r.m_bUsedTrade = _bUsedTrade;
        r.m_bUsedCollectable = _bUsedCollectable;
        r.m_bLeftGame = _bLeftGame;
        r.m_fPlayTime = _fPlayTime;

        //add datas to list
        m_lRuns.Add(r);

        updateAvgData(r);
    }

    public void addXPTracking(float _fXP, bool _bXPActive)
    {
        // Writes into the latest run, so runDataSet must come first; with no runs this throws
        // ArgumentOutOfRangeException.
        m_lRuns[m_lRuns.Count-1].m_fXPEarned = _fXP;
        m_lRuns[m_lRuns.Count-1].m_bXPBoostActive = _bXPActive;
        save();
    }


    /// <summary>
    /// chest stuff
    /// </summary>
    public void levelUp(List<ShopItem.ItemID> _lChestItems)
    {
        //update chest list
        m_lChests.Add(new ChestTracking());

        //set values for logging
        ChestTracking c = m_lChests[m_lChests.Count - 1];

        // A chest's id is its index. The run index is -1 if no run was tracked yet.
        c.m_iChestTrackID = m_lChests.Count - 1;
        c.m_iLevelUpAfterRun = m_lRuns.Count - 1;

        // A copy, so later changes to the caller's list are not tracked.
        c.m_lItems = new List<ShopItem.ItemID>(_lChestItems);

        for (int idx = 0; idx < _lChestItems.Count; idx++)
        {
            ShopItem siItem = ShopItemHandler.instance.siGetShopItem(_lChestItems[idx]);
            if (siItem.m_eCategory == ShopItemHandler.Category.PremiumDrop)
            {
                // Premium values are truncated to whole numbers when added.
                m_iPremiumEarned += (int)siItem.fValue;
            }
        }
        save();

    }

    // update when run finished
    private void updateAvgData(Run _lastRun)
    {
        m_iPlayedGames++;

        // if distance > longest dist --- longest distance
        if (_lastRun.m_fDistance > m_fLongestDistance)
            m_fLongestDistance = _lastRun.m_fDistance;
        if (_lastRun.m_iArea > m_iHighestArea)
            m_iHighestArea = _lastRun.m_iArea;

        m_fTotalDistance += _lastRun.m_fDistance;

        // The count was incremented above, so this never divides by zero.
        m_fAverageDistance = m_fTotalDistance / (m_iPlayedGames);

        save();
    }

    public void GetObjectData(SerializationInfo _info, StreamingContext _context) 
    {
    }

    public static void reachedDistance(float _fDistance)
    {
    }

    // Saving communicator data onto disk
    public static void save(bool _bQuitting = false)
    {
        string strfilename = s_strFileName + GameState.Instance.m_iTrackingID.ToString();
        // Goes through Instance, so saving after close loads or recreates the data first.
        SaveLoad.Save<Communicator>(Communicator.Instance, strfilename);
    }

    // delete communicatorfile, e.g. when "delete datafile at exit"
    public static void delete()
    {
        string strfilename = s_strFileName + GameState.Instance.m_iTrackingID.ToString();
        SaveLoad.Delete(strfilename);
        // Dropping the instance keeps the next Instance access from returning the deleted data.
        Communicator.close();
    }

    public static void close()
    {
        //dump existing communicator
        s_Communicator = null;
    }

}

[System.Serializable]
public class Run : ISerializable
{
    public int m_iArea;         //reached area
    public int m_iCollectables; //collected collectables
    public float m_fDistance;     //finished dist
    public float m_fPlayTime;
    public float m_fXPEarned = 0.0f;
    public bool m_bXPBoostActive = false;
    public bool m_bUsedTrade;   //used trade or not
    public bool m_bUsedCollectable; //used collectable or not
    public bool m_bLeftGame; //touched pause menu and left game, ignore these

    public Run()
    {
        m_iArea = 0;
        m_iCollectables = 0;
        m_fDistance = 0.0f;
        m_bUsedTrade = false;
        m_bUsedCollectable = false;
        m_bLeftGame = false;
        m_fPlayTime = 0.0f;
    }

    public void GetObjectData(SerializationInfo _info, StreamingContext _context)
    {
    }
}

[System.Serializable]
public class SegmentTracking : ISerializable
{
    public string m_strSegmentName;
    public int m_iSegmentPlayed;
    public int m_iTimesDiedInSegment;
    public int m_iAvgCollectables;

    public SegmentTracking()
    {
        m_strSegmentName = string.Empty;
        m_iTimesDiedInSegment = 0;
        m_iAvgCollectables = 0;
    }

    public void GetObjectData(SerializationInfo _info, StreamingContext _context)
    {

    }

}
[System.Serializable]
public class ChestTracking : ISerializable
{
    public int m_iChestTrackID;
    public int m_iLevelUpAfterRun; //level up after x-run
    public List<ShopItem.ItemID> m_lItems;

    public ChestTracking()
    {
        // MaxValue marks a chest whose ids levelUp has not set yet.
        m_iChestTrackID = int.MaxValue;
        m_lItems = new List<ShopItem.ItemID>();
        m_iLevelUpAfterRun = int.MaxValue;
    }

    public void GetObjectData(SerializationInfo _info, StreamingContext _context)
    {
    }

}
