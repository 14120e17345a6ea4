/*
 * Shows the player's highscore. When the highscore has grown past the last shown value, CoroCount
 * counts the label up from that value; otherwise the label is set directly.
 */
using UnityEngine;

using System.Globalization;
using System.Collections.Generic;

public class MenuFriendScores : MonoBehaviour
{
static MenuFriendScores 		s_instance;
						CoroCount	m_coroCount;
public static MenuFriendScores instance		{ get{ return s_instance; } }
public 	UILabel				m_uiLabelScore;
CultureInfo				m_cultureInfo;
	List<int>				m_lHighscore		= new List<int>();

void Awake()
{
	s_instance = this;
	m_coroCount = gameObject.AddComponent<CoroCount>();
	m_cultureInfo = CultureInfo.GetCultureInfo("de-DE");
	refreshFriendScores();
}

void refreshHighScores()
{
	if(GameState.Instance.m_iHighscore > GameState.Instance.m_iHighscoreTemp)
	{
		m_coroCount.startCount(	GameState.Instance.m_iHighscoreTemp,
		                       GameState.Instance.m_iHighscore,
		                       refreshHighScoreLabel,3);
		// Stored right away so the next refresh does not count up again.
		GameState.Instance.m_iHighscoreTemp = GameState.Instance.m_iHighscore;
	}
	else
		refreshHighScoreLabel(GameState.Instance.m_iHighscore);
}

void refreshHighScoreLabel(float _fScore)
{
	// Formatted with German separators, e.g. 12345 shows as 12.345.
	m_uiLabelScore.text = string.Format(m_cultureInfo, "{0:n0}", _fScore);
}

public void refreshFriendScores()
{
	refreshHighScores();
}
}
