public class LocaText
{
	// the keys of the language files (the enum name is the key); GameState saves the seen tutorials as these values
	public enum Str
	{
		None = 0,
		tut_shoot,
		tut_perfect,
		tut_superbar,
		tut_damage,
		tut_enemy,
		tut_magnet,
		tut_godmode,
		tut_griffingame,
		tut_shoot_2,
		tut_experience,
		tut_energy_00,
		tut_levelup,
		tut_openchest,
		tut_barrelpiece_00,
		tut_barrelpiece_01,
		tut_premium_00,
		tut_barrel_upgrade,
		tut_barrel_new,
		tut_energy_01,
		tut_booster,
		tut_barrel_bonus,
		tut_barrel_refresh,
		tut_barrel_trade,
		tut_barrel_trade_nofb,
		tut_continue,
		tut_characters,
		tut_invite,
		tut_barrel_friend,
		ing_Hits,
		ing_Meters,
		ing_perfect,
		label_fb_info_login,
		label_message_premium,
		label_message_cloud_update,
		label_message_cloud_sync_fail,
		label_message_cloud_sync_success,
		label_send_barrel_piece_question_00,
		COUNT
	}

	public static string getText(Str _eStr)
	{
		return Localization.instance.Get(_eStr.ToString());
	}
}
