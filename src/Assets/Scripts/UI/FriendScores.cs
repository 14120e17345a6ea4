/*
 * Builds and animates the friend highscore list. recreateHighscore gets the entries to show from
 * UserHandler, merges back the users shown before, sorts them and fills or reuses rows under the
 * grid. A needsUpdate flag then makes LateUpdate reposition the grid over one frame before the
 * panel is marked static. checkHighscoreAfterRepos waits for that. If the player's score changed,
 * it scales the player row up, swaps it upward one place at a time by placement, scales it down
 * and scrolls back to the top. Rows and users stay index-aligned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;


public class FriendScores : MiBehaviour
{
public enum HighscoreState
{
	done,
	animating,
}

public enum StaticCheck
{
	isStatic,
	needsUpdate,
	isUpdating,
	updated,
}

private const int c_iFriendsCount = 10;
public	int 	m_iHighscoresFromTop		= 3;
public	int 	m_iHigschoresAbove			= 1;
public int 	m_iHighscoresBelow			= 1;
public const	string c_strFriendScore		= "FriendScore";
public const string c_strPlayer = "Player";
List<NoahUser>		m_listHighScores			= new List<NoahUser>();
List<FriendScoreObject>		m_listFriendScoreObjects	= new List<FriendScoreObject>();
static FriendScores s_instance;
public static FriendScores instance { get { return s_instance; } }
public GameObject 	m_goFriendScore;
public UIPanel		m_uiPanelScrollArea;
GameObject			m_goScrollArea;
public GameObject	m_goTable;
public BoxCollider	m_colDrag;
CultureInfo		m_cultureInfo;
float				m_fCellHeight = 215;
HighscoreState		m_eHighscoreState;
FriendScoreObject	m_fsoPlayer;
StaticCheck			m_eStaticCheck;

protected override void Awake()
{
	base.Awake();
	// Survives scene loads; each new instance replaces the static reference.
	Object.DontDestroyOnLoad(this.gameObject);
	s_instance = this;
	m_goScrollArea = m_uiPanelScrollArea.cachedGameObject;
	// German culture uses period thousand separators, so 1234567 prints as 1.234.567.
	m_cultureInfo = CultureInfo.GetCultureInfo("de-DE");
	m_fCellHeight = m_goTable.GetComponent<UIGrid>().cellHeight;
}



void Start ()
{	
}


public void recreateHighscore()
{
	
	UserHandler.instance.sortList();
	UserHandler.instance.updatePlacementValues();
	// Copy of the users shown so far; mergeHighscoreListsAndSort adds back any that the new
	// selection dropped.
	List<NoahUser>		lOldHighscoreList  = new List<NoahUser>(m_listHighScores);
	m_listHighScores = UserHandler.instance.getHighScoreToShow(m_iHighscoresFromTop, m_iHigschoresAbove, m_iHighscoresBelow);
	mergeHighscoreListsAndSort(lOldHighscoreList);
	
	createFriendSelection();
	m_eStaticCheck = StaticCheck.needsUpdate;
}

public FriendScoreObject findFriendScoreObjectPlayer()
{
	// Searches from the end and returns the row at the index of the player entry found there; null
	// if the list holds no player.
	for(int i = m_listHighScores.Count -1; i >= 0; i--)
	{
		if(m_listHighScores[i].m_eUserType == NoahUser.eType.normalPlayer || m_listHighScores[i].m_eUserType == NoahUser.eType.facebookPlayer)
			return m_listFriendScoreObjects[i];
	}
	return null;
}

public void checkIfHighscoreHasToBeAnimated()
{
	PlayerLevel.m_eCurrState = PlayerLevel.State.vis;
	StartCoroutine(checkHighscoreAfterRepos());
}

public IEnumerator checkHighscoreAfterRepos()
{
	// Waits until LateUpdate has repositioned the grid and marked the panel static.
	while(m_eStaticCheck != StaticCheck.isStatic)
		yield return null;
	// check if all objects are in place before executing the spring panel function
	NoahUser player = UserHandler.instance.playerUser;
	if(player.m_iOldScore != player.m_iScore)
	{
		m_colDrag.enabled = false;
		m_eHighscoreState = HighscoreState.animating;
		SpringPanel.Begin(m_goScrollArea, new Vector3(0,0,0), 1000);
		// Synced here so a later check does not animate the same gain again.
		player.m_iOldScore = player.m_iScore;
		StartCoroutine(moveElementUp());
	}
	else 
	{
		SpringPanel.Begin(m_goScrollArea, new Vector3(0,0,0), 1000);
		PlayerLevel.m_eCurrState = PlayerLevel.State.done;
		MenuHandler.instance.m_menuMain.refreshPlayerLevel();
		m_eStaticCheck = StaticCheck.needsUpdate;
	}
}

void springPanelFriendScoreObjectPlayerPos()
{
	FriendScoreObject fsoPlayer = findFriendScoreObjectPlayer();
	// Rows at or above the origin are scrolled to y 0, rows within one cell below stay put, and
	// lower rows scroll by y plus one cell; y -600 with 215 cells scrolls by 385.
	if(fsoPlayer.trans.localPosition.y >= 0)
	{
		SpringPanel.Begin(	m_goScrollArea,
							new Vector3(0, 
										fsoPlayer.trans.localPosition.y * -1,
										0),
							1000);
	}
	else if(fsoPlayer.trans.localPosition.y < 0 && fsoPlayer.trans.localPosition.y > -m_fCellHeight)
	{
		// is at position zero
		return;
	}
	else
	{
		SpringPanel.Begin(	m_goScrollArea,
							new Vector3(0, 
										(fsoPlayer.trans.localPosition.y + m_fCellHeight) * -1,
										0),
							1000);
	}
}

public void sortList()
{
	// Sorts by score descending, but player entries use m_iOldScore, so the player sits at the
	// previous place before the climb animation.
	m_listHighScores.Sort( delegate(NoahUser u1, NoahUser u2)
	                       {
		NoahUser.eType type = u1.m_eUserType;
		NoahUser.eType type2 = u2.m_eUserType;
		int iScore2 = (type2 == NoahUser.eType.facebookPlayer || type2 == NoahUser.eType.normalPlayer) ? u2.m_iOldScore : u2.m_iScore;
		if(type == NoahUser.eType.facebookPlayer || type == NoahUser.eType.normalPlayer)
			return iScore2.CompareTo(u1.m_iOldScore);
		else
			return iScore2.CompareTo(u1.m_iScore);
	});
}

void clearHighscoreListToNormalSize()
{
	m_listHighScores = UserHandler.instance.getHighScoreToShow(m_iHighscoresFromTop, m_iHigschoresAbove, m_iHighscoresBelow);
	createFriendSelection();
}

void mergeHighscoreListsAndSort(List<NoahUser> _lOldHighscoreList)
{
	for(int i = 0; i < _lOldHighscoreList.Count; i++)
	{
		if(!m_listHighScores.Contains(_lOldHighscoreList[i]))
		{
			m_listHighScores.Add(_lOldHighscoreList[i]);
		}
	}
	sortList();
}

bool bIDExists(List<NoahUser> _lNoahUser, NoahUser _user)
{
	for(int i = 0; i < _lNoahUser.Count; i++)
	{
		if(_lNoahUser[i].m_strUserID.Equals(_user.m_strUserID) || _lNoahUser[i].m_strName.Equals(_user.m_strName))
			return true;
	}
	return false;
}

void LateUpdate()
{
	if(m_eHighscoreState == HighscoreState.animating)
		springPanelFriendScoreObjectPlayerPos();
	// needsUpdate starts a one-frame repos coroutine that ends in updated; the following
	// LateUpdate freezes the widgets and sets isStatic.
	if(m_eStaticCheck == StaticCheck.needsUpdate)
	{
		m_uiPanelScrollArea.widgetsAreStatic = false;
		StartCoroutine(repos());
	}
	else if(m_eStaticCheck == StaticCheck.updated)
	{
		m_uiPanelScrollArea.widgetsAreStatic = true;
		m_eStaticCheck = StaticCheck.isStatic;
	}
}


void createFriendSelection()
{
	for(int i = 0; i < m_listHighScores.Count; i++)
	{
		GameObject goTempFriendScoreObject;
		
		FriendScoreObject fso;
		// Reuses the existing row at index i if there is one, otherwise instantiates a new one
		// under the grid.
		if(m_listFriendScoreObjects.Count - 1 >= i)
		{
			goTempFriendScoreObject = m_listFriendScoreObjects[i].gameObject;
			fso = m_listFriendScoreObjects[i];
			goTempFriendScoreObject.SetActive(true);
		}
		else
		{
			goTempFriendScoreObject = NGUITools.AddChild(m_goTable, m_goFriendScore);
			fso = goTempFriendScoreObject.GetComponent<FriendScoreObject>();
		}
	
		// Zero-padded so names sort in row order, e.g. row 3 becomes 03FriendScore.
		goTempFriendScoreObject.name = (i + 1).ToString("00") + c_strFriendScore;
		fso.m_User = UserHandler.instance.getUser(m_listHighScores[i].m_strUserID);
		fso.m_uiLabelScore.text = string.Format(m_cultureInfo, "{0:n0}", m_listHighScores[i].m_iScore);
		if(fso.m_User != null)
			fso.m_uiLabelName.text = fso.m_User.m_strName;

		if(UserHandler.instance.getUser(m_listHighScores[i].m_strUserID) != null)
		{
			if(UserHandler.instance.getUser(m_listHighScores[i].m_strUserID).tProfilePicture != null)
			{
				fso.m_uiTextureProfilePic.mainTexture = UserHandler.instance.getUser(m_listHighScores[i].m_strUserID).tProfilePicture;
			}
			else
			{
				// No picture cached, so the row's state is reset to empty, from which a picture
				// request can be made.
				fso.refreshPicture();
			}
		}

		// Placement is zero-based, so placement 0 shows as 1.
		fso.m_uiLabelPlace.text = (m_listHighScores[i].m_iHighscorePlacement + 1).ToString();
		
		if(m_listFriendScoreObjects.Count <= i)
			m_listFriendScoreObjects.Add(fso);
	}
	// Surplus rows from a longer earlier list are hidden, not destroyed, so they can be reused.
	if(m_listFriendScoreObjects.Count > m_listHighScores.Count)
	{
		for(int i = m_listFriendScoreObjects.Count - 1; i >= m_listHighScores.Count; i--)
		{
			m_listFriendScoreObjects[i].gameObject.SetActive(false);
		}
	}
	SpringPanel.Begin(m_goScrollArea, new Vector3(0,0,0), 1000);
}

void refreshFriendSelection()
{
	for(int i = 0; i < m_listFriendScoreObjects.Count; i++)
	{
		m_listFriendScoreObjects[i].gameObject.name = (i + 1).ToString("00") + c_strFriendScore;
	}
}

IEnumerator moveElementUp()
{
	m_uiPanelScrollArea.widgetsAreStatic = false;
	m_goTable.GetComponent<UIGrid>().Reposition();
	yield return null;
	findFriendScoreObjectPlayer().scale(playerObjectScaledUp);
}

void playerObjectScaledUp()
{
	StartCoroutine(movePlayerObjectToTop());
}

IEnumerator movePlayerObjectToTop()
{
	bool bMoveElements = true;
	float fTimeWait = 0;
	while(bMoveElements)
	{
		bool bReplaced = false;
		// Each pass moves the player up at most one place. If the entry above has a higher
		// placement number, the users and rows swap: the player row moves up and the other row
		// down. The loop then waits for the move time. A pass with no swap ends the loop.
		for(int i = m_listHighScores.Count -1; i >= 0; i--)
		{
			if(m_listHighScores[i].m_eUserType == NoahUser.eType.normalPlayer || m_listHighScores[i].m_eUserType == NoahUser.eType.facebookPlayer)
			{
				if(i-1 >= 0 && m_listHighScores[i-1].m_iHighscorePlacement > m_listHighScores[i].m_iHighscorePlacement)
				{
					NoahUser userTemp = m_listHighScores[i-1];
					m_listHighScores[i-1] = m_listHighScores[i];
					m_listHighScores[i] = userTemp;
					m_listFriendScoreObjects[i].move(false);
					FriendScoreObject fsoTemp = m_listFriendScoreObjects[i-1];
					m_listFriendScoreObjects[i-1] = m_listFriendScoreObjects[i];
					m_listFriendScoreObjects[i] = fsoTemp;
					fsoTemp.move();
					fTimeWait = fsoTemp.m_fMoveTime;
					MenuHandler.instance.m_uiSounds.newRank();
					bReplaced = true;
					break;
				}
			}
		}
		// fTimeWait keeps the last move time, so the final pass without a swap waits that long
		// again before stopping.
		yield return new WaitForSeconds(fTimeWait);
		bMoveElements = bReplaced;
	}
	// Shrinks the player row back; its callback finishes the sequence.
	for(int i = m_listHighScores.Count -1; i >= 0; i--)
	{
		if(m_listHighScores[i].m_eUserType == NoahUser.eType.normalPlayer || m_listHighScores[i].m_eUserType == NoahUser.eType.facebookPlayer)
		{
			m_listFriendScoreObjects[i].scale(playerObjectScaledDown,false);
		}
	}
	
}

void playerObjectScaledDown()
{
	m_eHighscoreState = HighscoreState.done;
	refreshFriendSelection();
	m_eStaticCheck = StaticCheck.needsUpdate;
	StartCoroutine(waitAfterFin());
}

IEnumerator waitAfterFin()
{
	yield return new WaitForSeconds(1.2f);
	// A slow spring (strength 5) back to the top; dragging is re-enabled when it finishes.
	SpringPanel spring = SpringPanel.Begin(m_goScrollArea, new Vector3(0,0,0), 5);
	spring.onFinished = moveUpFinished;
}

void moveUpFinished()
{
	PlayerLevel.m_eCurrState = PlayerLevel.State.done;
	m_colDrag.enabled = true;
	MenuHandler.instance.m_menuMain.refreshPlayerLevel();
}

IEnumerator repos()
{
	// Set before yielding so LateUpdate does not start another repos next frame.
	m_eStaticCheck = StaticCheck.isUpdating;
	yield return null;
	m_goTable.GetComponent<UIGrid>().Reposition();
	m_eStaticCheck = StaticCheck.updated;
}

public void refreshFriendScores()
{
	recreateHighscore();
}

public void resetFriendScores()
{
	// Clearing first means no users shown before are merged back.
	m_listHighScores.Clear();
	recreateHighscore();
}

void destroyFriendScores()
{
	for(int i = 0; i < m_listFriendScoreObjects.Count; i++)
	{
		Destroy(m_listFriendScoreObjects[i].gameObject);
	}
	m_listFriendScoreObjects.Clear();
}

public void facebookLogOut()
{
	recreateHighscore();
}
}
