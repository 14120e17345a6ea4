// The scene table's part for the title menu, the options, the credits, the tutorial and the music, as the scene
// files would hold it: the title logo's clips (idle loops, a click plays once), the options' yes / no sprites, the
// message label of the popups that show one, the credits popup's scroll view (a clipped panel that CreditsScroll
// moves, holding the labels CreditsBuilder makes from the "credits" text, as the editor made them into the scene,
// and the popup's back as its finish message) and the objects each menu tutorial highlights. Also what `state` adds
// for these menus and sounds.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Scenes
{
	public const float c_fLogoIdle = 2f;
	public const float c_fLogoClick = 0.5f;
	public const string c_strSpriteYes = "icon_yes";
	public const string c_strSpriteNo = "icon_no";
	// the credits panel's clip range (x, y, width, height)
	public static readonly Vector4 c_v4CreditsClip = new Vector4(0f, 0f, 600f, 800f);

	// ---- gui scene ----

	private static void menus(GameObject _goRoot)
	{
		// the title: a logo per language, the logo's idle and click clips
		MenuStart menuStart = _goRoot.GetComponentInChildren<MenuStart>();
		menuStart.m_arTexTitle[0].name = "title_english";
		menuStart.m_arTexTitle[1].name = "title_german";
		menuStart.m_animLogo = add<Animation>(menuStart.gameObject, "Logo");
		menuStart.m_transLogo = menuStart.m_animLogo.transform;
		menuStart.m_animClipIdle = clip("logo_idle", c_fLogoIdle, WrapMode.Loop);
		menuStart.m_animClipClick = clip("logo_click", c_fLogoClick, WrapMode.Once);
		logoSound(menuStart.m_animLogo.gameObject, menuStart.m_animClipClick);

		MenuOptions menuOptions = _goRoot.GetComponentInChildren<MenuOptions>();
		menuOptions.m_strSpriteYes = c_strSpriteYes;
		menuOptions.m_strSpriteNo = c_strSpriteNo;

		// the popups whose text is their message label
		foreach (MenuPopup popup in new MenuPopup[] { _goRoot.GetComponentInChildren<MenuPopupMessage>(), _goRoot.GetComponentInChildren<MenuPopupIAPInfo>(),
			_goRoot.GetComponentInChildren<MenuPopupFBInfo>(), _goRoot.GetComponentInChildren<MenuPopupMoney>(), _goRoot.GetComponentInChildren<MenuPopupRefreshBarrels>() })
			popup.m_uiLabelMessage = add<UILabel>(popup.gameObject, "Message");

		credits(_goRoot.GetComponentInChildren<MenuPopupCredits>());
		tutorials(_goRoot);
	}

	private static AnimationClip clip(string _strName, float _fLength, WrapMode _eWrap)
	{
		AnimationClip clip = new AnimationClip();
		clip.name = _strName;
		clip.length = _fLength;
		clip.wrapMode = _eWrap;
		return clip;
	}

	// the logo's click clip sounds through its animation event (PlaySfxInfoAnimations on the logo)
	private static void logoSound(GameObject _goLogo, AnimationClip _clip)
	{
		PlaySfxInfoAnimations playSfx = _goLogo.AddComponent<PlaySfxInfoAnimations>();
		playSfx.m_arAudioSource = new AudioSource[] { _goLogo.AddComponent<AudioSource>() };
		playSfx.m_arSfxInfo = new SfxInfo[] { Assets.sfx("LogoClick") };
		AnimationEvent evt = new AnimationEvent();
		evt.functionName = "playSfxInfo";
		evt.intParameter = 0;
		_clip.AddEvent(evt);
	}

	// the scroll area holds the scroll view: a clipped panel with CreditsScroll, its labels built from the credits
	private static void credits(MenuPopupCredits _credits)
	{
		_credits.m_gobjScrollArea = child(_credits.gameObject, "ScrollArea").gameObject;
		UIPanel panel = add<UIPanel>(_credits.m_gobjScrollArea, "ScrollView");
		panel.clipRange = c_v4CreditsClip;
		_credits.m_transScrollView = panel.transform;
		CreditsScroll scroll = panel.gameObject.AddComponent<CreditsScroll>();
		scroll.m_goEventReceiverOnFinish = _credits.gameObject;
		scroll.m_strFunctionOnFinish = "onSelectBack";
		CreditsBuilder builder = _credits.m_gobjScrollArea.AddComponent<CreditsBuilder>();
		builder.m_parent = panel.transform;
		builder.m_maxLineWidth = (int)c_v4CreditsClip.z;
		builder.m_iFontSize = 32;
		builder.m_scaleBigHeadings = 1.5f;
		builder.m_scaleHeadings = 1.25f;
		builder.m_scaleNormal = 1f;
		builder.m_scaleSmall = 0.75f;
		builder.buildTextMeshes();
	}

	// what the menu tutorials point at (the level's tutorials are AssetsLevel's)
	private static void tutorials(GameObject _goRoot)
	{
		Dictionary<LocaText.Str, Transform> dictHighlight = new Dictionary<LocaText.Str, Transform>();
		dictHighlight[LocaText.Str.tut_energy_00] = _goRoot.GetComponentInChildren<EnergieBar>().transform;
		dictHighlight[LocaText.Str.tut_energy_01] = dictHighlight[LocaText.Str.tut_energy_00];
		dictHighlight[LocaText.Str.tut_experience] = _goRoot.GetComponentInChildren<PlayerLevel>().transform;
		dictHighlight[LocaText.Str.tut_levelup] = dictHighlight[LocaText.Str.tut_experience];
		dictHighlight[LocaText.Str.tut_booster] = _goRoot.GetComponentInChildren<ItemBar>().transform;
		foreach (MenuShopObject shopObject in _goRoot.GetComponentInChildren<MenuPopupShop>().m_lMenuShopCategory)
		{
			if (shopObject.m_eCategory == ShopItemHandler.Category.Characters)
				dictHighlight[LocaText.Str.tut_characters] = shopObject.m_goCategory.transform;
		}
		foreach (TutorialElement element in _goRoot.GetComponentInChildren<Tutorial>().m_Tutorials)
		{
			Transform trans;
			if (dictHighlight.TryGetValue(element.m_eTutText, out trans))
				element.m_arTransHighlight = new Transform[] { trans };
		}
	}

	// ---- state ----

	// the title's language, logo and flag, the options' settings, the popup's text, the tutorial shown with what it
	// highlights, paused time, the listener, the music's layers and the sounds playing
	public static string menusState()
	{
		string str = "";
		Localization[] arLocalization = Object.FindObjectsOfType<Localization>();
		if (arLocalization.Length > 0)
			str += " | language: " + arLocalization[0].currentLanguage;
		MenuStart menuStart = MenuHandler.instance != null ? MenuHandler.instance.m_menuStart : null;
		if (menuStart != null && menuStart.gameObject.activeInHierarchy)
		{
			string strLogo = "still";
			foreach (AnimationState state in menuStart.m_animLogo)
			{
				if (state.enabled)
					strLogo = state.name;
			}
			str += " (title " + menuStart.m_matTitle.mainTexture.name + ", flag " + menuStart.m_uiSpriteLanguage.spriteName
				+ ", player " + UserHandler.instance.playerUser.m_strName + ", logo " + strLogo + " at scale " + menuStart.m_transLogo.localScale.x.ToString("0.##", CultureInfo.InvariantCulture) + ")";
		}
		MenuOptions menuOptions = MenuHandler.instance != null ? MenuHandler.instance.m_menuOptions : null;
		if (menuOptions != null && menuOptions.m_goButtonsOptions.activeInHierarchy)
			str += " | options: sfx " + menuOptions.m_uiSpriteSFX.spriteName + ", music " + menuOptions.m_uiSpriteMusic.spriteName + ", "
				+ menuOptions.m_uiLabelGodMode.text + ", " + menuOptions.m_uiLabelQAMode.text + ", " + menuOptions.m_uiLabelIAP.text;
		MenuPopup[] arPopups = MenuHandler.instance != null ? new MenuPopup[] { MenuHandler.instance.m_menuPopupMessage,
			MenuHandler.instance.m_menuPopupIAPInfo, MenuHandler.instance.m_menuPopupFBInfo, MenuHandler.instance.m_menuPopupTutorial } : new MenuPopup[0];
		foreach (MenuPopup popup in arPopups)
		{
			if (popup != null && popup.gameObject.activeInHierarchy)
				str += " | " + popup.GetType().Name + ": \"" + popupText(popup) + "\"";
		}
		Tutorial tutorial = Tutorial.instance;
		if (tutorial != null && tutorial.eState != Tutorial.State.off && tutorial.teCurrent != null)
		{
			str += " | tutorial: " + tutorial.teCurrent.m_eTutText + " (" + tutorial.eState + ")";
			foreach (Transform trans in tutorial.teCurrent.m_arTransHighlight)
			{
				if (trans.parent == tutorial.m_transOverlay)
					str += ", highlighting " + trans.name;
			}
		}
		if (Time.timeScale == 0f)
			str += " | time paused";
		str += " | sound: listener " + AudioListener.volume + (AudioListener.pause ? " (paused)" : "");
		// the music's tracks (a layer each) and the other sources sounding, by their owner
		string strSfx = "";
		foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>())
		{
			if (source.GetComponent<MiMusicTrack>() != null)
				str += ", music " + (source.isPlaying && source.clip != null ? source.clip.name : "none") + " at " + source.volume.ToString("0.##", CultureInfo.InvariantCulture);
			else if (source.isPlaying)
				strSfx += " " + (source.name.StartsWith("AudioSource") && source.transform.parent != null ? source.transform.parent.name : source.name);
		}
		if (strSfx != "")
			str += ", playing:" + strSfx;
		return str;
	}

	// a popup's message; the tutorial's is its label of the side it anchors to
	private static string popupText(MenuPopup _popup)
	{
		MenuPopupTutorial menuTutorial = _popup as MenuPopupTutorial;
		if (menuTutorial == null)
			return _popup.m_uiLabelMessage != null ? _popup.m_uiLabelMessage.text : "";
		foreach (UILabel label in menuTutorial.m_uiLabel)
		{
			if (label.gameObject.activeSelf)
				return label.text;
		}
		return "";
	}
}
