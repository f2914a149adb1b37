// The menu's own objects: the submenu with its menu buttons, side bars and right-hand panels, the home
// button, the language buttons with localized texts, the music with its mute button, the sound player,
// and the alert panel's notification prefab.
using SmartLocalization;
using UnityEngine;

static partial class Menu
{
	/// <summary>
	/// Menu.Build runs MenuMenus first, which sets these fields. Later hooks read them, for example
	/// MenuAchievements passes Music.
	/// </summary>
	public static SubMenuControl SubMenu;
	public static MusicControlScript Music;

	static partial void MenuMenus()
	{
		global::Build.Add<AudioManager>("0AudioManager");

		Music = global::Build.Add<MusicControlScript>("0Music");
		// The music object plays through its own AudioSource.
		Music._Music = Music.gameObject.AddComponent<AudioSource>();
		Music._maxVolume = 1f;
		MuteButton mute = global::Build.Add<MuteButton>("MuteButton");
		mute.gameObject.AddComponent<ButtonSound>();
		// The mute button is pinned to the right edge and the home button to the left.
		mute.gameObject.AddComponent<Anchor2D>().achor = Anchor2D.AnchorTo.Right;
		mute._music = Music;
		// The music and the mute button each hold a reference to the other.
		Music._mutebutton = mute;

		SubMenu = global::Build.Add<SubMenuControl>("SubMenu");
		SubMenu.gameObject.AddComponent<Animator>();
		SubMenu.gameObject.AddComponent<CoinScript>();
		// The title is a localized text with a TitleLight child, and it starts inactive.
		MenuTitle title = global::Build.Text("MenuTitle", SubMenu.gameObject).gameObject.AddComponent<MenuTitle>();
		title.gameObject.AddComponent<AlrilioLocalizeTextMesh>();
		global::Build.Sprite("TitleLight", title.gameObject);
		title.gameObject.SetActive(false);
		SubMenu._menuTitle = title;

		// The active light starts hidden and knows the title.
		MenuActiveLight light = global::Build.Add<MenuActiveLight>("ActiveLight");
		light._title = title;
		light.gameObject.SetActive(false);
		HomeButton home = global::Build.Add<HomeButton>("HomeButton");
		home.gameObject.AddComponent<Anchor2D>().achor = Anchor2D.AnchorTo.Left;
		home.submenu = SubMenu;
		home.activeLight = light;

		// The stat panel holds eight texts, four career and four local, and starts inactive.
		StatPanelScript stats = global::Build.Add<StatPanelScript>("StatPanel");
		stats.gameObject.AddComponent<Animator>();
		stats._big2Client = Big2PhotonClient.Instance();
		stats.CareerScore = global::Build.Text("CareerScore", stats.gameObject);
		stats.CareerAverage = global::Build.Text("CareerAverage", stats.gameObject);
		stats.CareerWinPercentage = global::Build.Text("CareerWinPercentage", stats.gameObject);
		stats.CareerStreak = global::Build.Text("CareerStreak", stats.gameObject);
		stats.LocalScoreText = global::Build.Text("LocalScore", stats.gameObject);
		stats.LocalAverageText = global::Build.Text("LocalAverage", stats.gameObject);
		stats.LocalWinPercentageText = global::Build.Text("LocalWinPercentage", stats.gameObject);
		stats.LocalStreakText = global::Build.Text("LocalStreak", stats.gameObject);
		stats.gameObject.SetActive(false);

		LeadersPanel leaders = global::Build.Add<LeadersPanel>("LeadersPanel");
		leaders.gameObject.AddComponent<Animator>();
		leaders._totalLoading = global::Build.Obj("TotalLoading", leaders.gameObject);
		leaders._totalLoading.AddComponent<SpinnerScript>();
		leaders._avgLoading = global::Build.Obj("AverageLoading", leaders.gameObject);
		leaders._avgLoading.AddComponent<SpinnerScript>();
		leaders._totalList = global::Build.Obj("TotalList", leaders.gameObject);
		leaders._avgList = global::Build.Obj("AverageList", leaders.gameObject);
		// Each list gets ten numbered texts, TotalName1 to TotalName10.
		leaders._totalLeaderNames = MenusTexts("TotalName", leaders._totalList);
		leaders._totalLeaderScores = MenusTexts("TotalScore", leaders._totalList);
		leaders._avgLeaderNames = MenusTexts("AverageName", leaders._avgList);
		leaders._avgLeaderScores = MenusTexts("AverageScore", leaders._avgList);
		leaders.gameObject.SetActive(false);

		// Stats and leaders open a right panel. Settings passes null, and its side bar is reused
		// as the parent of the language items.
		MenusButton(title, light, "StatsButton", "Menu.Stats", stats);
		MenusButton(title, light, "LeadersButton", "Menu.Leaders", leaders);
		GameObject settings = MenusButton(title, light, "SettingsButton", "Menu.Settings", null)._leftbar;
		AlrilioLocalizeTextMesh language = MenusLocalized("LanguageLabel", settings, "Menu.Language");
		// The arrow follows the right side of the language label, and the underline aligns to its
		// left.
		global::Build.Text("LanguageArrow", settings, ">").gameObject.AddComponent<FollowText2D>().toRightOf = language;
		global::Build.Sprite("LanguageUnderline", settings).gameObject.AddComponent<TextAlignLeft>().leftAlignTo = language;
		global::Build.Text("English", settings, "English").gameObject.AddComponent<LanguageEnButton>();
		global::Build.Text("HongKong", settings, "繁體中文 (香港)").gameObject.AddComponent<LanguageHkButton>();
		global::Build.Text("Taiwan", settings, "繁體中文 (台灣)").gameObject.AddComponent<LanguageTwButton>();

		// This can only be set once SubMenu exists.
		TopBar._subMenu = SubMenu;

		// The notification template gets a sprite renderer, a title and a message before it
		// becomes the alert panel's prefab.
		NotificationItemScript note = global::Build.Add<NotificationItemScript>("Notification");
		note.gameObject.AddComponent<SpriteRenderer>();
		note._title = global::Build.Text("NotificationTitle", note.gameObject);
		note._message = global::Build.Text("NotificationMessage", note.gameObject);
		Alert._notificationPrefab = EngineHost.MakePrefab(note.gameObject);
	}

	/// <summary>A menu button with its localized label and its (hidden) side bar in the submenu.</summary>
	static MenuButton MenusButton(MenuTitle title, MenuActiveLight light, string name, string key, RightPanel panel)
	{
		MenuButton button = global::Build.Add<MenuButton>(name);
		button.gameObject.AddComponent<Animator>();
		button.gameObject.AddComponent<ButtonSound>();
		MenusLocalized(name + "Label", button.gameObject, key);
		button._submenu = SubMenu;
		// The side bar's name swaps Button for Bar, so "StatsButton" gives "StatsBar". It sits
		// under the submenu, hidden.
		button._leftbar = global::Build.Obj(name.Replace("Button", "Bar"), SubMenu.gameObject);
		button._leftbar.SetActive(false);
		button._rightPanel = panel;
		button._title = title;
		button._titleKey = key;
		button._activeLight = light;
		return button;
	}

	static AlrilioLocalizeTextMesh MenusLocalized(string name, GameObject parent, string key)
	{
		// The label's text is left empty here, and its localizedKey holds the lookup key.
		AlrilioLocalizeTextMesh text = global::Build.Text(name, parent).gameObject.AddComponent<AlrilioLocalizeTextMesh>();
		text.localizedKey = key;
		return text;
	}

	static TextMesh[] MenusTexts(string name, GameObject parent)
	{
		TextMesh[] texts = new TextMesh[10];
		// The names count from 1, so i = 0 gives name + "1".
		for (int i = 0; i < 10; i++) texts[i] = global::Build.Text(name + (i + 1), parent);
		return texts;
	}
}
