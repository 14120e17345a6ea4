using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Singleton holding the highscore user list. Awake adds the local player first, and
/// DontDestroyOnLoad keeps it across scenes.
/// </summary>
public class UserHandler
	: MiBehaviour
{
	static private UserHandler m_Instance						= null;
	public	bool				m_bTestHighscoreUser			= false;		// Set to true to create test highscore list
	public	XPSettings			m_xpSettings;
	public	XPSettings			m_xpSettingsPremiumApp;
	public	int					m_iInviteExperience				= 100;
	public	bool				m_bAnimateScore					= false;

	List<NoahUser>				m_lUserList						= null;
	NoahUser					m_Player						= new NoahUser();
	List<NoahUser>				m_lNonAppUsers					= null;

    static public UserHandler instance
    {
		get {return m_Instance;}
    }
	protected override void Awake()
    {
        base.Awake();
        m_Instance = this;
        m_lUserList = new List<NoahUser>();
        addPlayerToUserList();
		DontDestroyOnLoad(gameObject);

		// This loop can be used to create a certain number test highscore users
		if(m_bTestHighscoreUser)
		{
			// Five test users with scores 0, 200, 400, 600 and 800.
			for(int i = 0; i < 5; i++)
			{
				NoahUser _user = new NoahUser();
				_user.m_strName 		= "Player_" + i;
				_user.m_strUserID 		= "Player_" + i;
				_user.m_eUserType 		= NoahUser.eType.facebook;
				_user.m_iScore			= i * 200;
				addUser(_user);
			}
		}
    }

	public XPSettings xpSetting
	{
		get{
			return GameState.Instance.m_bPremiumApp ? m_xpSettingsPremiumApp : m_xpSettings;
		}
	}

	public NoahUser playerUser
	{
		get { return m_Player;}
	}
    public void addPlayerToUserList()
    {
		// addUser returns an existing entry with the same ID, so m_Player always points at the
		// list entry.
		m_Player = addUser(GameState.Instance.m_NoahUser);
		m_Player.m_strName = Localization.instance.Get("player_name");
    }
    public List<NoahUser> lUserList
    {
		get {return m_lUserList;}
    }
	public List<NoahUser> lNonAppUsers
	{
		get {return m_lNonAppUsers;}
	}

	/// <summary>
	/// Removes known users from the caller's list itself. Iterating backwards keeps RemoveAt from
	/// skipping entries.
	/// </summary>
	public void updateNonAppUsers(List<NoahUser> _lNoahUser)
	{
		m_lNonAppUsers = new List<NoahUser>();

		for(int i = _lNoahUser.Count - 1; i >= 0; i--)
		{
			for(int j = 0; j < m_lUserList.Count; j++)
			{
				if(m_lUserList[j].m_strUserID == _lNoahUser[i].m_strUserID)
				{
					_lNoahUser.RemoveAt(i);
					break;
				}
			}
		}

		m_lNonAppUsers = new List<NoahUser>(_lNoahUser);
	}

	public void checkInvites()
	{
		GameState gameState = GameState.Instance;
		int iAcceptions = 0;

		// An invite counts as accepted when the ID was sent but not yet received. Moving it to
		// received counts it once, and saving happens only if something changed.
		for(int i = m_lUserList.Count - 1; i >= 0; i--)
		{
			if(gameState.m_lSendedFBInvites.Contains(m_lUserList[i].m_strUserID) && 
			   !gameState.m_lReceivedFBInvites.Contains(m_lUserList[i].m_strUserID))
			{
				Debug.Log("user accepted invite! " + m_lUserList[i].m_strName);
				iAcceptions++;
				gameState.m_lSendedFBInvites.Remove(m_lUserList[i].m_strUserID);
				gameState.m_lReceivedFBInvites.Add(m_lUserList[i].m_strUserID);
				gameState.m_lUserInvites.Add(m_lUserList[i]);
			}
		}

		if(iAcceptions > 0)
		{
			GameState.save(false);
		}
	}

    public NoahUser addUser(NoahUser _user)
    {
		// Add it only if the ID doesn't exist yet
		for(int i = 0; i < m_lUserList.Count; i++)
		{
			if(m_lUserList[i].m_strUserID == _user.m_strUserID)
			{
				return m_lUserList[i];
			}
		}
		
		m_lUserList.Add(_user);
		return _user;
    }
	
	/// <summary>
	/// Will add a user, if a user with the same ID is already in, it will update it
	/// </summary>
	/// <param name="_user">User to add/update on list</param>
	/// <param name="_bUpdateUserName">If true, you can update the username, normally we never change the username unless the user is logging in into his first noahServer account </param>
	/// <param name="_bScoreUpdate">update highscore, update only necessary</param>
    public NoahUser addUser(NoahUser _user, bool _bUpdateUserName, bool _bScoreUpdate)
    {
		// Add it only if the ID doesn't exist yet
		for(int i = 0; i < m_lUserList.Count; i++)
		{
			// Matches on the same ID, or merges any incoming facebookPlayer into the first
			// normalPlayer entry.
			if(m_lUserList[i].m_strUserID == _user.m_strUserID || (m_lUserList[i].m_eUserType == NoahUser.eType.normalPlayer && _user.m_eUserType == NoahUser.eType.facebookPlayer))
			{
				// Update the user type if it got one
				if(m_lUserList[i].m_eUserType != _user.m_eUserType)
				{
					m_lUserList[i].m_eUserType = _user.m_eUserType;
				}

				// only update user name if we need to
				if(_bUpdateUserName)
				{
					m_lUserList[i].m_strName = _user.m_strName;
				}

				// Update score only if we need to
				if(_bScoreUpdate)
				{
					// Scores are only ever raised, never lowered.
					if(m_lUserList[i].m_iScore < _user.m_iScore)
					{
						m_lUserList[i].m_iScore = _user.m_iScore;
					}

					// compare if local highscore is higher then fb highscore, only for local user
					if(_user.m_eUserType == NoahUser.eType.facebookPlayer && (m_lUserList[i].m_eUserType == NoahUser.eType.normalPlayer || m_lUserList[i].m_eUserType == NoahUser.eType.facebookPlayer))
					{
						if(m_lUserList[i].m_iScore < GameState.Instance.m_iHighscore)
						{
							m_lUserList[i].m_iScore = GameState.Instance.m_iHighscore;
						}

						compareFBLocalScore(_user, i);
					}
				}

				// A merged facebook player gives the entry its type, name and ID, and that entry
				// becomes m_Player.
				if(_user.m_eUserType == NoahUser.eType.facebookPlayer && (m_lUserList[i].m_eUserType == NoahUser.eType.normalPlayer || m_lUserList[i].m_eUserType == NoahUser.eType.facebookPlayer))
				{
					m_lUserList[i].m_eUserType = _user.m_eUserType;
					m_lUserList[i].m_strName = _user.m_strName;
					m_lUserList[i].m_strUserID = _user.m_strUserID;
					m_Player = m_lUserList[i];
				}

				return m_lUserList[i];
			}
		}
		
		m_lUserList.Add(_user);
		return _user;
    }

	void compareFBLocalScore(NoahUser _user, int _index)
	{
		int iLocalScore = GameState.Instance.m_iHighscore;
		// Submits only for the stored local user, and only when the local highscore beats its
		// current score.
		if(GameState.Instance.m_NoahUser.m_strUserID == _user.m_strUserID && iLocalScore > _user.m_iCurrentScore)
		{
			m_lUserList[_index].m_iScore = iLocalScore;

			// submit highscore to facebook server
			FBHandler.instance.action(FBHandler.FBAction.SCORESUBMIT, null, string.Empty, iLocalScore, null, ShopItem.ItemID.COUNT, null);
		}
	}
	
	// Find a user by getting him by his ID
	// returns null when not found
    public NoahUser getUser(string _strID)
    {
		for(int i = 0; i < m_lUserList.Count; i ++)
		{
			if(m_lUserList[i].m_strUserID == _strID)
			{
				return m_lUserList[i];
			}
		}
		
		return null;
    }
	
	public void facebookLogOut()
	{
		for(int i = 0; i < m_lUserList.Count; i++)
		{
			if(m_lUserList[i].m_eUserType == NoahUser.eType.facebookPlayer)
			{
				m_lUserList[i].m_eUserType = NoahUser.eType.normalPlayer;
				// The facebook entry reverts to a local player with ID "Player", and a higher
				// score is kept as the highscore.
				m_lUserList[i].m_strUserID = "Player";
				m_lUserList[i].m_strName = Localization.instance.Get("player_name");

				if(GameState.Instance.m_iHighscore < m_Player.m_iScore)
				{
					GameState.Instance.m_iHighscore = m_Player.m_iScore;
					GameState.save(false);
				}

				m_Player = m_lUserList[i];
			}
			m_lUserList[i].tProfilePicture = null;
		}

		// After logout the list holds only m_Player, and every profile picture has been cleared.
		m_lUserList.Clear();
		m_lUserList.Add(m_Player);
	}

	public void clearPlayer()
	{
		m_lUserList.Clear();
		m_Player = GameState.Instance.m_NoahUser;
	}
	
	public void sortList()
	{
		m_lUserList.Sort(delegate(NoahUser u1, NoahUser u2){
			// Sorts descending by score. List.Sort is not stable, so users with equal scores may
			// swap order.
			return u2.m_iScore.CompareTo(u1.m_iScore);
		});
	}
	
	public void updatePlacementValues()
	{
		for(int i = 0; i < m_lUserList.Count; i++)
		{
			// Placements are zero-based and valid only after sortList.
			m_lUserList[i].m_iHighscorePlacement = i;
		}
	}
	
	/// <summary>
	/// Returns the top entries plus a window around the first player entry. With the defaults and
	/// the player at index 6, this gives 0, 1, 2, 5, 6, 7. With no player entry, the upper bound
	/// overflows, so only the top entries are returned.
	/// </summary>
	public List<NoahUser> getHighScoreToShow(int _iPlacesFromFirst = 3, int _iPlacesAbove = 1, int _iPlacesBelow = 1)
	{
		List<NoahUser> lUsers = new List<NoahUser>();
		int iPlayerPlacement = int.MaxValue;

		for(int i = 0; i < m_lUserList.Count; i++)
		{
			if(m_lUserList[i].m_eUserType == NoahUser.eType.normalPlayer ||
			   m_lUserList[i].m_eUserType == NoahUser.eType.facebookPlayer)
			{
				iPlayerPlacement = i;
				break;
			}
		}

		for(int i = 0; i < m_lUserList.Count; i++)
		{
			if(i < _iPlacesFromFirst)
			{
				lUsers.Add(m_lUserList[i]);
				continue;
			}

			if(i >= iPlayerPlacement - _iPlacesAbove && i <= iPlayerPlacement + _iPlacesBelow)
			{
				if(!lUsers.Contains(m_lUserList[i]))
				{
					lUsers.Add(m_lUserList[i]);
				}
				continue;
			}
		}
		
		return lUsers;
	}

	public IEnumerator waitForLogout()
	{
		// Polls every 0.1 s until the platform reports logged out.
		while(FB.IsLoggedIn)
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		FBHandler.instance.logoutFinished();
	}
}
