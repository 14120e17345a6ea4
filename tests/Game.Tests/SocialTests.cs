using System;
using System.Collections.Generic;
using System.IO;
using Facebook.MiniJSON;
using UnityEngine;
using Xunit;
using static GameRun;

// Facebook friends, gifts and sent tiles, and the cloud save, through the host's scenes: each test writes a save past
// the first run (highscore 2000) and the Facebook stand-in's data file (Anna with 3000, three friends who play, one
// who does not, Ben's gift) to a temp folder, starts the host on the title menu and goes on as a player.
public class SocialTests : IDisposable
{
	/// <summary>
	/// Anna's 3000 lies above the local 2000 and below Ben's 3400, with Cleo and Dan under her; Eve
	/// has no score and so does not play. Ben's gift carries the item that the accept test counts
	/// under c_eTile.
	/// </summary>
	private const string c_strFacebook = @"{ ""app_id"": ""100200300"", ""user"": { ""id"": ""1001"", ""name"": ""Anna"" }, ""score"": 3000,
		""friends"": [ { ""id"": ""1002"", ""name"": ""Ben"", ""score"": 3400 }, { ""id"": ""1003"", ""name"": ""Cleo"", ""score"": 800 },
			{ ""id"": ""1004"", ""name"": ""Dan"", ""score"": 150 }, { ""id"": ""1005"", ""name"": ""Eve"" } ],
		""apprequests"": [ { ""id"": ""501"", ""from"": { ""id"": ""1002"", ""name"": ""Ben"" }, ""message"": ""Ben sent a gift"",
			""data"": ""\""requesttype\"":2,\""itemid\"":41"", ""created_time"": ""2015-03-01T12:00:00+00:00"" } ] }";

	private const ShopItem.ItemID c_eTile = ShopItem.ItemID.BarrelCannonTile02;

	/// <summary>
	/// These are exceptions the host logged during the run. Every test ends by asserting that this
	/// list is empty.
	/// </summary>
	private readonly List<string> m_listExceptions = new List<string>();
	private string m_strData;

	// the save (changed by _prepare) and the data file (null: none, nobody can sign in), then the host's start
	private void start(string _strFacebook, Action<GameState> _prepare = null)
	{
		// Each test gets a new folder, so no save or data file carries over from another test.
		m_strData = newDataFolder("social");
		writeSave(m_strData, delegate (GameState _gs)
		{
			// This is set before _prepare runs, so a test's own highscore, such as the 4000 below,
			// replaces it.
			_gs.m_iHighscore = 2000;
			if (_prepare != null)
				_prepare(_gs);
		});
		// the Facebook statics as a new process has them
		FBHandler.instance.m_fbRequests.Clear();
		Communicator.close();
		FB.DataFile = null;
		if (_strFacebook != null)
			writeFacebook(_strFacebook);
		// The data file has to exist before the host starts, because the title menu's login reads
		// it.
		startHost(m_strData, m_listExceptions);
		run("frames 30");
	}

	// the Facebook stand-in's data file, in the data folder
	private void writeFacebook(string _strFacebook)
	{
		FB.DataFile = Path.Combine(m_strData, "facebook.json");
		File.WriteAllText(FB.DataFile, _strFacebook);
	}

	// nobody stays signed in for the next tests
	public void Dispose()
	{
		// The requests test sets the hidden-gift action and it is static, so it is cleared here as
		// well.
		FB.Logout();
		FB.DataFile = null;
		FBRequest.s_delegateReceiveHiddenGiftAction = null;
	}

	// the data file as the stand-in wrote it back
	private static Dictionary<string, object> facebook()
	{
		// MiniJSON reads whole numbers as long, which is why the asserts compare against 3000L
		// rather than 3000.
		return (Dictionary<string, object>)Json.Deserialize(File.ReadAllText(FB.DataFile));
	}

	// the rows FriendScores shows, top to bottom: place, name, score
	private static List<string> scoreRows()
	{
		List<FriendScoreObject> listRows = new List<FriendScoreObject>(FriendScores.instance.m_goTable.GetComponentsInChildren<FriendScoreObject>());
		// GetComponentsInChildren does not return display order. Sorting by descending y gives the
		// rows from top to bottom.
		listRows.Sort((a, b) => b.transform.localPosition.y.CompareTo(a.transform.localPosition.y));
		// For example "1. Ben 3.400": the score label uses a dot as its thousands separator.
		return listRows.ConvertAll(row => row.m_uiLabelPlace.text + ". " + row.m_uiLabelName.text + " " + row.m_uiLabelScore.text);
	}

	// ---- login ----

	// the title menu's login: the user's name, requests and scores are asked; the local player becomes Anna with her
	// Facebook score (the lower local highscore is not posted); UserHandler holds the friends who play, by score; on
	// the main menu FriendScores shows the top three and the player's neighbours, the player's row climbing from its
	// old score to its place. Logging out in the options returns to the local player, who keeps the score.
	[Fact]
	public void loginFromAFileListsTheFriendsByScoreAndLogoutReturnsToTheLocalPlayer()
	{
		start(c_strFacebook);
		run("press MenuStart onSelectFB", "frames 30");
		Assert.True(FB.IsLoggedIn);
		NoahUser player = UserHandler.instance.playerUser;
		Assert.Equal("Anna", player.m_strName);
		Assert.Equal("1001", player.m_strUserID);
		Assert.Equal(NoahUser.eType.facebookPlayer, player.m_eUserType);
		// The Facebook score stays as it was, because the lower local 2000 is not posted.
		Assert.Equal(3000L, facebook()["score"]);
		// This is Ben's gift from the data file.
		Assert.Single(FBHandler.instance.m_fbRequests);

		run("press MenuStart onSelectStart", "frames 5");
		// Eve is missing because a friend without a score is not one who plays.
		Assert.Equal(new List<string> { "Ben 3400", "Anna 3000", "Cleo 800", "Dan 150" },
			UserHandler.instance.lUserList.ConvertAll(user => user.m_strName + " " + user.m_iScore));
		// After 5 frames the labels already show the final places, but Anna's row still sits below
		// Cleo's, at its old score.
		Assert.Equal(new List<string> { "1. Ben 3.400", "3. Cleo 800", "2. Anna 3.000" }, scoreRows());
		// Seven seconds is enough for the climb to finish and the rows to take their final order.
		run("wait 7");
		Assert.Equal(new List<string> { "1. Ben 3.400", "2. Anna 3.000", "3. Cleo 800" }, scoreRows());
		Assert.Equal(PlayerLevel.State.done, PlayerLevel.m_eCurrState);
		// a friend list as Facebook's callback hands it on: the friends who play are taken out, the rest kept to invite
		UserHandler.instance.updateNonAppUsers(new List<NoahUser> { new NoahUser { m_strUserID = "1005", m_strName = "Eve" },
			new NoahUser { m_strUserID = "1003", m_strName = "Cleo" } });
		// Cleo is dropped because she is already in lUserList as a player; only Eve is left to
		// invite.
		Assert.Equal(new List<string> { "Eve" }, UserHandler.instance.lNonAppUsers.ConvertAll(user => user.m_strName));

		run("press MenuMain onSelectBack", "frames 30", "press MenuStart onSelectOptions", "frames 30", "press MenuOptions onSelectLogout", "frames 10");
		Assert.False(FB.IsLoggedIn);
		// The same object is kept; logging out changes its type but does not replace it.
		Assert.Same(player, UserHandler.instance.playerUser);
		Assert.Equal(NoahUser.eType.normalPlayer, player.m_eUserType);
		Assert.Equal(new List<NoahUser> { player }, UserHandler.instance.lUserList);
		// The Facebook score, 3000, became the local highscore during login, and it is kept after
		// logout.
		Assert.Equal(3000, GameState.Instance.m_iHighscore);
		Assert.Empty(FBHandler.instance.m_fbRequests);
		Assert.Empty(m_listExceptions);
	}

	// the login's branches: without a data file the dialog answers cancelled (the info popup closes, nobody is signed
	// in); with one, a local highscore higher than the Facebook score is posted and is the player's score
	[Fact]
	public void loginWithoutAFileIsCancelledAndAHigherLocalHighscoreIsPosted()
	{
		// Here 4000 is above Anna's 3000, so the second login has to post it.
		start(null, delegate (GameState _gs) { _gs.m_iHighscore = 4000; });
		run("press MenuStart onSelectFB", "frames 30");
		Assert.False(FB.IsLoggedIn);
		// Without a file the dialog is cancelled and the menu stays on the title screen.
		Assert.Equal(MenuHandler.State.MenuStart, MenuHandler.CurrentState);
		Assert.Equal(NoahUser.eType.normalPlayer, UserHandler.instance.playerUser.m_eUserType);
		Assert.Single(UserHandler.instance.lUserList);

		// The file is written while the host is already running, so only the next login sees it.
		writeFacebook(c_strFacebook);
		run("press MenuStart onSelectFB", "frames 30");
		Assert.Equal(4000L, facebook()["score"]);
		Assert.Equal(4000, UserHandler.instance.playerUser.m_iScore);
		Assert.Empty(m_listExceptions);
	}

	// with more rows than three (Fay above Anna, so Cleo is Anna's neighbour) the player's row still starts below the
	// friends it passes and climbs to its place
	[Fact]
	public void thePlayersRowStartsBelowEachFriendItPasses()
	{
		Dictionary<string, object> data = (Dictionary<string, object>)Json.Deserialize(c_strFacebook);
		((List<object>)data["friends"]).Add(new Dictionary<string, object> { { "id", "1006" }, { "name", "Fay" }, { "score", 3200 } });
		start(Json.Serialize(data));
		run("press MenuStart onSelectFB", "frames 30", "press MenuStart onSelectStart", "frames 5");
		// The places are already final (Anna 3, Cleo 4) while Anna's row is still drawn below
		// Cleo's.
		Assert.Equal(new List<string> { "1. Ben 3.400", "2. Fay 3.200", "4. Cleo 800", "3. Anna 3.000" }, scoreRows());
		run("wait 7");
		Assert.Equal(new List<string> { "1. Ben 3.400", "2. Fay 3.200", "3. Anna 3.000", "4. Cleo 800" }, scoreRows());
		Assert.Empty(m_listExceptions);
	}

	// ---- requests ----

	// Ben's gift is listed; accepting it deletes the request on Facebook and grants its tile
	[Fact]
	public void acceptingAGiftDeletesTheRequestAndGrantsItsTile()
	{
		start(c_strFacebook);
		run("press MenuStart onSelectFB", "frames 30", "press MenuStart onSelectStart", "wait 3", "press MenuTopBar onSelectMessages", "frames 30");
		Assert.Equal("Ben sent you a barrel piece!", MenuHandler.instance.m_menuPopupFBMessages.GetComponentInChildren<FBRequestObject>().m_uiMessage.text);
		// There is no tile before the gift, so the 1 asserted below comes only from the gift.
		Assert.Equal(0, GameState.Instance.m_listShopItemAmountLists[(int)c_eTile]);

		run("press FBRequestObject onSelectOk", "frames 30");
		Assert.Empty((List<object>)facebook()["apprequests"]);
		Assert.Empty(FBHandler.instance.m_fbRequests);
		Assert.Equal(1, GameState.Instance.m_listShopItemAmountLists[(int)c_eTile]);
		Assert.Empty(m_listExceptions);
	}

	// what the request list rests on (login on the main menu, through MenuPopupNoFBLogin): requests of another app and
	// invites are not listed, a hidden gift is handed with its item to the hidden-gift action and, given, deleted at
	// once, a help request is listed and accepting it sends a gift back to its sender
	[Fact]
	public void requestsOfTheAppAreListedAndAHelpRequestSendsAGiftBack()
	{
		Dictionary<string, object> data = (Dictionary<string, object>)Json.Deserialize(c_strFacebook);
		// Request 601 is of another app ("999"), 602 is an invite, 603 is Cleo's help request and
		// 604 a hidden gift.
		Dictionary<string, object> hiddenGift = request("604", 3, null);
		// The hidden gift carries c_eTile, so the item handed to the action below can be checked.
		hiddenGift["data"] = "\"requesttype\":3,\"itemid\":" + (int)c_eTile;
		data["apprequests"] = new List<object> { request("601", 2, "999"), request("602", 4, null), request("603", 1, null), hiddenGift };
		start(Json.Serialize(data));
		// There is no login on the title menu here; it happens on the main menu through the popup.
		run("press MenuStart onSelectStart", "wait 3");
		// in place of FBMenu's own hidden-gift action, which takes none
		List<ShopItem.ItemID> listHiddenGifts = new List<ShopItem.ItemID>();
		// The action returns true, meaning the gift was given, so the request is deleted at once.
		FBRequest.s_delegateReceiveHiddenGiftAction = delegate (ShopItem.ItemID _eItemID) { listHiddenGifts.Add(_eItemID); return true; };
		run("popup MenuPopupNoFBLogin", "frames 30", "press MenuPopupNoFBLogin fbLogin", "frames 30");
		Assert.Equal(MenuHandler.State.MenuMain, MenuHandler.CurrentState);
		Assert.Equal(new List<string> { "REQUESTFORHELP Cleo" }, FBHandler.instance.m_fbRequests.ConvertAll(r => r.requestType + " " + r.strSenderName));
		Assert.Equal(new List<ShopItem.ItemID> { c_eTile }, listHiddenGifts);
		// Four requests become three: only the hidden gift is deleted, while the other app's
		// request and the invite stay on Facebook.
		Assert.Equal(3, ((List<object>)facebook()["apprequests"]).Count);

		// The request is kept so that the signed-out gift further down can answer it.
		FBRequest requestHelp = FBHandler.instance.m_fbRequests[0];
		run("press MenuTopBar onSelectMessages", "frames 30", "press FBRequestObject onSelectOk", "frames 30");
		Dictionary<string, object> sent = (Dictionary<string, object>)((List<object>)facebook()["sent_requests"])[0];
		Assert.Equal(new List<object> { "1003" }, sent["to"]);
		// The gift back carries the item named in the help request's own data, which is 144 from
		// request().
		Assert.Equal("\"requesttype\":2,\"itemid\":144", sent["data"]);
		// Accepting the help request deleted it, leaving two.
		Assert.Equal(2, ((List<object>)facebook()["apprequests"]).Count);

		// signed out (the options' logout action), a gift for that request with an item signs in first and then goes to
		// its sender with the item
		FBHandler.instance.action(FBHandler.FBAction.LOGOUT);
		run("frames 10");
		Assert.False(FB.IsLoggedIn);
		// No frames pass between the action and the assert, so the action signs in by itself
		// before sending.
		FBHandler.instance.action(FBHandler.FBAction.GIFT, requestHelp, string.Empty, 0, null, c_eTile);
		Assert.True(FB.IsLoggedIn);
		sent = (Dictionary<string, object>)((List<object>)facebook()["sent_requests"])[1];
		Assert.Equal(new List<object> { "1003" }, sent["to"]);
		Assert.Equal("\"requesttype\":2,\"itemid\":" + (int)c_eTile, sent["data"]);
		Assert.Empty(m_listExceptions);
	}

	// a request from Cleo of that type (of another application where given)
	private static Dictionary<string, object> request(string _strId, int _iType, string _strApp)
	{
		// Every request made here comes from Cleo (1003), who plays, so the listing depends only
		// on type and application.
		Dictionary<string, object> request = new Dictionary<string, object> { { "id", _strId }, { "message", "Cleo" },
			{ "from", new Dictionary<string, object> { { "id", "1003" }, { "name", "Cleo" } } },
			{ "data", "\"requesttype\":" + _iType + ",\"itemid\":144" }, { "created_time", "2015-03-02T12:00:00+00:00" } };
		if (_strApp != null)
			request["application"] = new Dictionary<string, object> { { "id", _strApp } };
		return request;
	}

	// an invite sent earlier to Dan, who now plays: it is listed as accepted, accepting it opens a chest, which the
	// tracking file records
	[Fact]
	public void anAcceptedInviteOpensAChestThatIsTracked()
	{
		// The invite went to Dan (1004), who has a score in the data file and so counts as a
		// player.
		start(c_strFacebook, delegate (GameState _gs) { _gs.m_lSendedFBInvites.Add("1004"); });
		run("press MenuStart onSelectFB", "frames 30", "press MenuStart onSelectStart", "wait 3", "press MenuTopBar onSelectMessages", "frames 30");
		Assert.Equal("Dan accepted your invitation!", MenuHandler.instance.m_menuPopupFBMessages.GetComponentInChildren<FBInviteObject>().m_uiMessage.text);
		// The invite is moved to the received list because Dan now plays.
		Assert.Equal(new List<string> { "1004" }, GameState.Instance.m_lReceivedFBInvites);

		run("press FBInviteObject onSelectOk", "frames 30");
		// The chest is shown through the level-up popup.
		Assert.Equal(MenuBase.MenuState.Active, MenuHandler.instance.m_menuPopupLevelUp.CurrentMenuState);
		Assert.Empty(GameState.Instance.m_lUserInvites);
		// The tracking file's name includes the player's tracking id.
		Communicator tracking = SaveLoad.Load<Communicator>("tracking_noah_" + GameState.Instance.m_iTrackingID);
		Assert.Equal(GameState.Instance.m_Chest.m_lShopItem, tracking.m_lChests[0].m_lItems);
		Assert.Empty(m_listExceptions);
	}

	// ---- sending a tile ----

	// a second Cannon tile is sent to Cleo: the request to her is written to the file, the tile count drops by one
	// and the experience is added. The pictures asked of Facebook on the way load through WWW: Anna's (at login) and
	// Cleo's (in the friend picker) are files the data file names and load with their size; Ben's is at Facebook's
	// address and fails as without network (Unity's 8x8 question mark).
	[Fact]
	public void sendingATileToAFriendWritesTheRequestAndTradesTheTileForExperience()
	{
		Dictionary<string, object> data = (Dictionary<string, object>)Json.Deserialize(c_strFacebook);
		// The picture lives outside the data folder, under a random name so that runs do not
		// collide. Its file URI lets WWW load it from disk.
		string strPicture = Path.Combine(Path.GetTempPath(), "noah-social-" + Path.GetRandomFileName() + ".png");
		File.WriteAllBytes(strPicture, new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 75, 0, 0, 0, 75 });
		((Dictionary<string, object>)data["user"])["picture"] = new Uri(strPicture).AbsoluteUri;
		((Dictionary<string, object>)((List<object>)data["friends"])[1])["picture"] = new Uri(strPicture).AbsoluteUri;
		start(Json.Serialize(data));
		// Two tiles are set after start, because the save written before start holds its own
		// count, and one tile should remain after sending.
		GameState.Instance.m_listShopItemAmountLists[(int)c_eTile] = 2;
		run("press MenuStart onSelectFB", "frames 30", "press MenuStart onSelectStart", "wait 3", "popup MenuPopupSendBarrelTile BarrelCannon", "frames 30");
		Assert.Equal(75, UserHandler.instance.playerUser.tProfilePicture.width);
		Assert.Equal("x1", MenuHandler.instance.m_menuPopupSendBarrelTile.m_arLabelAmount[2].text);

		run("press MenuPopupSendBarrelTile OnSelectBarrelTile02", "wait 2");
		FriendUserObject[] arFriends = MenuHandler.instance.m_menuPopupFBFriendSelector.GetComponentsInChildren<FriendUserObject>();
		// Eve is not offered, since only friends who play can get a tile.
		Assert.Equal(new string[] { "Ben", "Cleo", "Dan" }, Array.ConvertAll(arFriends, friend => friend.noahUser.m_strName));
		Assert.Equal(75, UserHandler.instance.getUser("1003").tProfilePicture.width);
		// Ben's picture failed to load, and Unity's fallback texture is 8 pixels wide.
		Assert.Equal(8, UserHandler.instance.getUser("1002").tProfilePicture.width);
		// Index #1 is Cleo, the second row in the order asserted above.
		run("press FriendUserObject#1 onClickOk", "frames 30");

		Dictionary<string, object> sent = (Dictionary<string, object>)((List<object>)facebook()["sent_requests"])[0];
		Assert.Equal(new List<object> { "1003" }, sent["to"]);
		// Type 5 marks a sent tile, and the data carries c_eTile's id.
		Assert.Equal("\"requesttype\":5,\"itemid\":" + (int)c_eTile, sent["data"]);
		Assert.Equal(1, GameState.Instance.m_listShopItemAmountLists[(int)c_eTile]);
		// the 100 experience fill the first level (the host's settings)
		Assert.Equal(1, UserHandler.instance.playerUser.m_iLevel);
		Assert.Equal(0f, UserHandler.instance.playerUser.m_fExperience);
		Assert.Empty(m_listExceptions);
	}

	// the friend picker in its invite mode (the friends asked of Facebook; Eve does not play): choosing a friend sends
	// the invite and its answer closes the info popup, back to the picker
	[Fact]
	public void anInviteFromTheFriendPickerClosesTheInfoPopupOnItsAnswer()
	{
		start(c_strFacebook);
		run("press MenuStart onSelectFB", "frames 30", "press MenuStart onSelectStart", "wait 3");
		// The friend list is requested before the picker opens, so the picker has friends to show.
		FBHandler.instance.action(FBHandler.FBAction.FRIENDLIST);
		MenuHandler.instance.m_menuPopupFBFriendSelector.showPopupFriendSelector(MenuHandler.State.MenuPopupFBFriendSelector, MenuBase.MenuTransition.Forward,
			MenuHandler.instance.m_menuMain, MenuPopupFBFriendSelector.Type.inviteFriends, ShopItem.ItemID.COUNT, 0);
		run("wait 2", "press FriendUserObject onClickOk", "frames 30");
		Assert.Equal("Invite your friends", ((Dictionary<string, object>)((List<object>)facebook()["sent_requests"])[0])["title"]);
		// The answer closed only the info popup, so the picker is still the current state.
		Assert.Equal(MenuHandler.State.MenuPopupFBFriendSelector, MenuHandler.CurrentState);
		Assert.Empty(m_listExceptions);
	}

	// ---- cloud save ----

	// the options' cloud button: Google Play signs in the local player, the save becomes the saved game in the data
	// folder and the success is shown; a saved game newer than the save (another device's) is loaded on the next sync;
	// one that cannot be written shows the failure, with retry and continue
	[Fact]
	public void cloudSaveIsWrittenAndReadBackAndAFailureIsShown()
	{
		// No Facebook file is needed; Google Play signs in the local player on its own.
		start(null);
		run("press MenuStart onSelectOptions", "frames 30", "press MenuOptions onSelectCloud", "frames 30");
		string strSave = SaveLoad.strPathForFile(GameState.getFileName());
		// The saved game uses the save's own file name, inside a SavedGames folder in the data
		// folder.
		string strSavedGame = Path.Combine(m_strData, "SavedGames", Path.GetFileName(strSave));
		Assert.Equal(File.ReadAllText(strSave), File.ReadAllText(strSavedGame));
		MenuPopupCloud menuCloud = MenuHandler.instance.m_menuPopupCloud;
		Assert.Equal(Localization.instance.Get(LocaText.Str.label_message_cloud_sync_success.ToString()), menuCloud.m_uiLabelCloudMessage.text);
		Assert.True(menuCloud.m_gobjSuccess.activeSelf);

		// This relies on the save holding premium 50 under exactly this tag. Otherwise Replace
		// changes nothing and the 777 assert fails.
		File.WriteAllText(strSavedGame, File.ReadAllText(strSave).Replace("<m_iPremium>50</m_iPremium>", "<m_iPremium>777</m_iPremium>"));
		// Dating the file a minute ahead makes the saved game newer than the save, so it is loaded
		// rather than overwritten.
		File.SetLastWriteTimeUtc(strSavedGame, DateTime.UtcNow.AddMinutes(1));
		run("press MenuPopupCloud onSelectYes", "frames 30", "press MenuOptions onSelectCloud", "frames 30");
		Assert.Equal(777, GameState.Instance.m_iPremium);
		Assert.Equal(File.ReadAllText(strSavedGame), File.ReadAllText(strSave));

		File.Delete(strSavedGame);
		// A directory at the saved game's path makes the write fail.
		Directory.CreateDirectory(strSavedGame);
		run("press MenuPopupCloud onSelectYes", "frames 30", "press MenuOptions onSelectCloud", "frames 30");
		Assert.Equal(Localization.instance.Get(LocaText.Str.label_message_cloud_sync_fail.ToString()), menuCloud.m_uiLabelCloudMessage.text);
		Assert.True(menuCloud.m_gobjFailed.activeSelf);
		Assert.True(menuCloud.m_gobjButtonRetry.activeSelf);
		Assert.Empty(m_listExceptions);
	}
}
