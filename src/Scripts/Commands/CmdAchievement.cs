using UnityEngine;

public class CmdAchievement : MiCommand
{
	public enum Achievement
	{
		// ######################################
		// set your achievements here
		Achievement1,

		Achievement2,

		Achievement3,
		// ######################################
	};

	public Achievement			m_achievement;

	public override void trigger( float _fOffset = 0)
	{
		triggerAchievement( m_achievement);
	}

	/// <summary>
	/// The logged ID is the enum index plus one, so Achievement1 logs ID 1 and Achievement3 logs ID
	/// 3.
	/// </summary>
	public static void triggerAchievement( CmdAchievement.Achievement _achievement)
	{
		// ######################################
		// call the social site achievement function here. They have a enum listing from 1 - Max Index here
		Debug.Log( "#### Achievement unlocked: " + _achievement + " - ID: " + ((int)_achievement + 1) + " ####");
		// ######################################
	}
}
