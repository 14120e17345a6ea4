// The typed commands for Facebook and gifts:
// - `friends`: the friends' scores as FriendScores shows them (place, name, score of each row, top to bottom) and
//   the users UserHandler holds (the player marked with *, a loaded picture with its size);
// - `labels TYPE`: the texts of the active labels under the active object with that component (a popup's message,
//   its rows);
// - `popup TYPE [ITEM]`: shows a popup whose opener is not among the game's scripts, as that opener would, over the current
//   menu: MenuPopupNoFBLogin (nothing shows it),
//   MenuPopupSendBarrelTile with a barrel ITEM (its tiles to send; ShopItemObjectBarrel.onSelectFB shows "soon"),
//   MenuWorldMap (no opener, no menu state: the current menu's state is kept).
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Program
{
	public static string friends()
	{
		string str = "friend scores:";
		if (FriendScores.instance != null) {
			List<FriendScoreObject> listRows = new List<FriendScoreObject>(FriendScores.instance.m_goTable.GetComponentsInChildren<FriendScoreObject>());
			// GetComponentsInChildren follows the hierarchy, not the layout. Sorting by local y,
			// highest first, lists the rows top to bottom as shown.
			listRows.Sort((a, b) => b.transform.localPosition.y.CompareTo(a.transform.localPosition.y));
			foreach (FriendScoreObject row in listRows)
				str += " | " + row.m_uiLabelPlace.text + ". " + row.m_uiLabelName.text + " " + row.m_uiLabelScore.text;
		}
		str += "\nusers:";
		if (UserHandler.instance != null) {
			foreach (NoahUser user in UserHandler.instance.lUserList)
				str += " | " + (user == UserHandler.instance.playerUser ? "*" : "") + user.m_strName + " (" + user.m_strUserID + ", "
					+ user.m_eUserType + ") " + user.m_iScore + (user.tProfilePicture != null ? ", picture " + user.tProfilePicture.width + "x" + user.tProfilePicture.height : "");
		}
		return str;
	}

	private static string labels(string _strType)
	{
		Component comp = activeComponent(_strType);
		if (comp == null)
			return "labels: no active " + _strType;
		string str = _strType + ":";
		// Without includeInactive only active labels are listed, the component's own object
		// included.
		foreach (UILabel label in comp.GetComponentsInChildren<UILabel>())
			str += " | " + label.text;
		return str;
	}

	private static void popup(string _strArg)
	{
		string[] parts = _strArg.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// A bad argument (no ITEM, an unknown id) or a missing menu only logs the exception; a
		// frame is stepped either way.
		try {
			showPopup(parts);
		}
		catch (Exception e) {
			Debug.LogException(e);
		}
		EngineHost.Step(1);
	}

	private static void showPopup(string[] parts)
	{
		MenuHandler menuHandler = MenuHandler.instance;
		MenuBase menuCurrent = menuHandler.getMenuBaseByState(MenuHandler.CurrentState);
		switch (parts.Length > 0 ? parts[0] : "") {
		case "MenuPopupNoFBLogin":
			menuHandler.m_menuPopupNoFBLogin.showPopup(MenuHandler.State.MenuPopupNoFBLogin, MenuBase.MenuTransition.Forward, menuCurrent);
			break;
		case "MenuPopupSendBarrelTile":
			// parts[1] must name an ItemID with tiles: the popup is shown with the texture of its
			// first one.
			ShopItem shopItem = ShopItemHandler.instance.siGetShopItem((ShopItem.ItemID)Enum.Parse(typeof(ShopItem.ItemID), parts[1]));
			Vector4 v4Tile = Vector4.zero;
			menuHandler.m_menuPopupSendBarrelTile.showPopupSendBarrel(MenuHandler.State.MenuPopupSendBarrelTile, MenuBase.MenuTransition.Forward, menuCurrent,
				shopItem, ShopItemHandler.instance.getBarrelTileTex(shopItem.m_arDependentItems[0], ref v4Tile));
			break;
		case "MenuWorldMap":
			// includeInactive finds the world map while it is hidden. It is shown under the
			// current state, which stays.
			menuHandler.GetComponentsInChildren<MenuWorldMap>(true)[0].showMenu(MenuHandler.CurrentState, MenuBase.MenuTransition.Forward, menuCurrent);
			break;
		default:
			Console.WriteLine("usage: popup MenuPopupNoFBLogin | MenuPopupSendBarrelTile BARREL | MenuWorldMap");
			break;
		}
	}

	private static Component activeComponent(string _strType)
	{
		// Only the game's assembly is searched here, unlike press, and only the first active
		// object is returned.
		Type type = typeof(GameHandler).Assembly.GetType(_strType);
		Object[] arObjects = type != null ? Object.FindObjectsOfType(type) : new Object[0];
		return arObjects.Length > 0 ? (Component)arObjects[0] : null;
	}
}
