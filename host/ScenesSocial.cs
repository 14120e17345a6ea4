// The scene table's part for Facebook friends and gifts, as the scene files would hold it: the friends'
// scores as a column (one row high as far as a row moves when the player climbs past it), the rows the Facebook popups
// add (a received request, an accepted invite, a friend to send to) as prefabs under a column grid, the send popup's
// four tiles, the item popup's item, and the main menu's Facebook button: the wobble of its message sign (a rotation
// tween; MenuMain turns the sign back to identity when it stops).
using UnityEngine;

public static partial class Scenes
{
	// ---- gui scene ----

	private static void social(GameObject _goRoot)
	{
		FriendScores friendScores = _goRoot.GetComponentInChildren<FriendScores>();
		column(friendScores.m_goTable.GetComponent<UIGrid>(), friendScores.m_goFriendScore.GetComponent<FriendScoreObject>().m_fMoveDistance);

		MenuPopupFBMessages menuMessages = _goRoot.GetComponentInChildren<MenuPopupFBMessages>();
		menuMessages.m_uiGrid = column(add<UIGrid>(menuMessages.gameObject, "Grid"), 200f);
		menuMessages.m_gobjGrid = menuMessages.m_uiGrid.gameObject;
		menuMessages.m_gobjGridElement = Assets.prefab("FBRequest", typeof(FBRequestObject));
		menuMessages.m_gobjMessagesInvite = Assets.prefab("FBInvite", typeof(FBInviteObject));

		MenuPopupFBFriendSelector menuSelector = _goRoot.GetComponentInChildren<MenuPopupFBFriendSelector>();
		menuSelector.m_uiScrollView = add<UIScrollView>(menuSelector.gameObject, "ScrollView");
		menuSelector.m_uiGrid = column(add<UIGrid>(menuSelector.m_uiScrollView.gameObject, "Grid"), 200f);
		menuSelector.m_gobjGrid = menuSelector.m_uiGrid.gameObject;
		menuSelector.m_gobjFriendUserObject = Assets.prefab("FriendUser", typeof(FriendUserObject));

		// each tile's button, picture and count
		MenuPopupSendBarrelTile menuSend = _goRoot.GetComponentInChildren<MenuPopupSendBarrelTile>();
		menuSend.m_uiTextureBarrel = new UITexture[4];
		menuSend.m_arLabelAmount = new UILabel[4];
		menuSend.m_arTileButtons = new UIButton[4];
		for (int i = 0; i < 4; i++)
		{
			menuSend.m_arTileButtons[i] = add<UIButton>(menuSend.gameObject, "Tile0" + i);
			menuSend.m_uiTextureBarrel[i] = add<UITexture>(menuSend.m_arTileButtons[i].gameObject, "Texture");
			menuSend.m_arLabelAmount[i] = add<UILabel>(menuSend.m_arTileButtons[i].gameObject, "Amount");
		}

		// a received gift, the experience for a sent tile
		MenuPopupItem menuItem = _goRoot.GetComponentInChildren<MenuPopupItem>();
		menuItem.m_gobjShowItem = Assets.prefab("LevelUpItem", typeof(LevelUpItem));
	}

	// a grid whose rows go down
	private static UIGrid column(UIGrid _grid, float _fCellHeight)
	{
		_grid.arrangement = UIGrid.Arrangement.Vertical;
		_grid.cellHeight = _fCellHeight;
		return _grid;
	}

	// ---- main scene ----

	private static void socialMain(FacebookParenting _facebookParenting)
	{
		_facebookParenting.m_gobjMessages = child(_facebookParenting.gameObject, "Messages").gameObject;
		MiTweenRot tweenMessage = _facebookParenting.m_gobjMessages.AddComponent<MiTweenRot>();
		tweenMessage.m_eStyle = MiTween.Style.PingPong;
		tweenMessage.m_v3Start = new Vector3(0f, 0f, -10f);
		tweenMessage.m_v3End = new Vector3(0f, 0f, 10f);
		_facebookParenting.m_tweenMessage = tweenMessage;
	}
}
