/*
 * Player profile holding identity, scores, experience and level, plus a separate "visual"
 * experience and level that the UI animates toward the real values. It is serialized by hand
 * through ISerializable: GetObjectData writes named keys, and the matching constructor reads the
 * same keys back. addXP converts gained experience into level-ups using the per-level thresholds
 * from fTotalXPToCompleteCurrentLevel. A Facebook picture callback extracts an image URL and
 * passes it on for texture loading.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System;
using Facebook.MiniJSON;

[Serializable]
public class NoahUser : ISerializable
{
	public enum eType
	{
		normal,
		gameCenter,
		facebook,
		facebookPlayer,
		gameCenterPlayer,
		normalPlayer
	}

	public eType m_eUserType;

	public string m_strUserID;
	public string m_strName;

	public int m_iOldScore;
	public int m_iCurrentScore;
	public int m_iHighscorePlacement;
	
	private Texture2D m_tProfilePicture;

	public float m_fExperience;
	public int m_iLevel;
	private float m_fXPEarned;
	public float m_fVisExperience;
	public int m_iVisLevel;

	/// <summary>
	/// Creates the local player with a localized name and fixed ID. Visual experience and level
	/// keep their default of zero.
	/// </summary>
	public NoahUser(int _iOldScore, int _iCurrentScore, int _iLevel, float _fExp)
	{
		m_eUserType = eType.normalPlayer;
		m_strUserID = "Player";
		m_strName = Localization.instance.Get("player_name");
		m_iOldScore = _iOldScore;
		m_iCurrentScore = _iCurrentScore;
		m_iLevel = _iLevel;
		Debug.Log ("Created user with level "+m_iLevel);
		m_fExperience = _fExp;
	}

	/// <summary>
	/// Deserialization constructor that reads the keys GetObjectData writes. Assigning m_iScore
	/// goes through its setter, so it also overwrites m_iOldScore with the current score read just
	/// before it.
	/// </summary>
	public NoahUser(SerializationInfo _info, StreamingContext _context)
	{
		m_strName = (string)_info.GetValue("strName", typeof(string));
		m_strUserID = (string)_info.GetValue("strUserID", typeof(string));
		m_eUserType = (eType)_info.GetValue("eUserType", typeof(eType));
		m_iCurrentScore = (int)_info.GetValue("iCurrentScore", typeof(int));
		m_iOldScore = (int)_info.GetValue("iOldScore", typeof(int));
		m_iScore = (int)_info.GetValue("iScore", typeof(int));
		m_fExperience = (float)_info.GetValue("fExperience", typeof(float));
		m_iLevel = (int)_info.GetValue("iLevel", typeof(int));
		m_fVisExperience = (float)_info.GetValue("fVisExperience", typeof(float));
		m_iVisLevel = (int)_info.GetValue("iVisLevel", typeof(int));
	}

	public NoahUser()
	{
		m_strName = "player";
		m_strUserID = "localPlayerID";
		m_eUserType = eType.normalPlayer;
		
		m_iCurrentScore = 0;
		m_iOldScore = 0;
		m_iScore = 0;
		
		m_fExperience = 0;
		m_iLevel = 0;
		
		m_fVisExperience = 0;
		m_iVisLevel = 0;
	}

	/// <summary>
	/// Setting the score shifts the previous current score into m_iOldScore. For example, with
	/// current 40, setting 55 gives old 40 and current 55.
	/// </summary>
	public int m_iScore
	{
		get { return m_iCurrentScore;}
		set{
			m_iOldScore = m_iCurrentScore;
			m_iCurrentScore = value;
		}
	}

	[XmlIgnore]
	public Texture2D tProfilePicture{
		get{
			return m_tProfilePicture;
		}
		set{
			m_tProfilePicture = value;
		}	
	}
	
	/// <summary>
	/// Skips everything when the result carries an error. Otherwise it expects JSON with a "data"
	/// object containing a "url" and hands that URL to FBPictures to load this user's texture.
	/// </summary>
	public void getPictureCallback ( FBResult _result )
	{
		FBHandler.logCallback ( _result);
		if (string.IsNullOrEmpty(_result.Error))
			
		{
			var dict = Json.Deserialize(_result.Text) as Dictionary<string, object>;
			
			object obj;
			
			if (dict.TryGetValue ("data", out obj))
			{
				var picdict = obj as Dictionary<string, object>;
				
				if (picdict.TryGetValue ("url", out obj))
				{
					FBPictures.instance.loadTexture (this, (string) obj);
				}
				
			}
		}
	}
	
	public float fXPEarned
	{
		get { return m_fXPEarned; }
		set { m_fXPEarned = value; }	
	}

	/// <summary>
	/// Records the full amount as m_fXPEarned, then spends it level by level. Example with
	/// thresholds 100 and 150, current 80, adding 200: 280 reaches 100, so 180 remains and the
	/// player reaches level 1. Then 180 reaches 150, so 30 remains and the player reaches level 2,
	/// where the leftover 30 is stored if it is below that level's threshold. Each level-up is
	/// reported to ParseCommunicator when one exists.
	/// </summary>
	public void addXP(float _fExperience)
	{
		XPSettings xpSettings = UserHandler.instance.xpSetting;
		m_fXPEarned = _fExperience;
		while(_fExperience > 0)
		{
			float fTotalXPToGetLevel = fTotalXPToCompleteCurrentLevel(xpSettings, m_iLevel);
			float fTempExperience = m_fExperience + _fExperience;
			if(fTempExperience < fTotalXPToGetLevel)
			{
				m_fExperience += _fExperience;
				_fExperience = 0;
			}
			else if(fTempExperience >= fTotalXPToGetLevel)
			{
				_fExperience -= fTotalXPToGetLevel - m_fExperience;
				m_fExperience = 0;
				m_iLevel++;
				if(ParseCommunicator.instance)
				{
					ParseCommunicator.instance.userLevelCurrent(m_iLevel);
				}
			}
		}
	}
	
	/// <summary>
	/// Levels beyond the end of the list reuse the last entry. With three entries, level 5 uses
	/// index 2.
	/// </summary>
	public float fTotalXPToCompleteCurrentLevel(XPSettings xpSettings, int _iCurrentLevel)
	{
		List<int> lLevelEXRequirement = xpSettings.m_lExperienceToNextLevel;
		return lLevelEXRequirement.Count <= _iCurrentLevel ? lLevelEXRequirement[lLevelEXRequirement.Count -1] : lLevelEXRequirement[_iCurrentLevel];
	}

	/// <summary>
	/// Keys here must match the ones the deserialization constructor reads.
	/// </summary>
	public void GetObjectData(SerializationInfo _info, StreamingContext _context)
	{
		_info.AddValue("strName", m_strName);
		_info.AddValue("strUserID", m_strUserID);
		_info.AddValue("eUserType", m_eUserType);
		_info.AddValue("iCurrentScore", m_iCurrentScore);
		_info.AddValue("iOldScore", m_iOldScore);
		_info.AddValue("iScore", m_iScore);
		_info.AddValue("fExperience", m_fExperience);
		_info.AddValue("iLevel", m_iLevel);
		_info.AddValue("fVisExperience", m_fVisExperience);
		_info.AddValue("iVisLevel", m_iVisLevel);
	}
}
