// The single-player table (build index 2, "LocalGamePlay2"): the local client with its server, the
// connector and its four seats, the user's hand and controls, the table, the score card, the top bar
// and the alert panel. Hand cards are named after their card ("D3", "S2"), so `click D3` selects one;
// `show Hand` lists the hand and `show Table` the cards on the table.
using UnityEngine;

static partial class ScenesTable
{
	public static TopBarScript TopBar;
	public static AlertPanel Alert;
	public static LocalMultiPeerClient Client;
	public static MultiServerConnector Connector;
	public static ScoreCardScript ScoreCard;

	static void Register()
	{
		EngineHost.RegisterScene(2, "LocalGamePlay2", Table);
	}

	/// <summary>Builds the table; other scenes of play build on it. Other areas add their objects in the partial hooks.</summary>
	public static void Table()
	{
		TopBarScript topBar = TopBar = Build.TopBar();
		topBar.gameObject.AddComponent<AllSettingsScript>();
		Alert = Build.Alert();

		Cards();

		// The local client and its server come before the connector, whose Start needs the client started.
		LocalMultiPeerClient client = Client = Build.Add<LocalMultiPeerClient>("13LocalMultiClient");
		LocalServer server = client.gameObject.AddComponent<LocalServer>();
		client._localServer = server;
		client.userAvatar = new Sprite();
		client.botAvatars = new Sprite[] { new Sprite(), new Sprite() };
		server._client = client;

		// The user's seat and its view.
		UserGamePlayer user = Build.Add<UserGamePlayer>("UserPlayer");
		UserPlayerUI ui = UserSeat(user);

		MultiServerConnector connector = Connector = Build.Add<MultiServerConnector>("MultiServerConnector");
		connector.player = user;
		connector.players = new GamePlayer[] { user, Build.Add<GamePlayer>("Opponent1"), Build.Add<GamePlayer>("Opponent2"), Build.Add<GamePlayer>("Opponent3") };
		connector.firstMoveTime = 30;
		connector.oneMoveTime = 20;
		server._connector = connector;

		TableUI table = Build.Add<TableUI>("Table");
		table._connector = connector;
		table._nameTagsObjects = new GameObject[0];
		table._tableCardsObjects = new TableCardHolder[4];
		for (int i = 0; i < 4; i++) table._tableCardsObjects[i] = Build.Add<TableCardHolder>("Table" + i, table.gameObject);
		Build.Add<TableShortcuts>("TableArea").userPlayer = user;

		// The score card starts after the connector, as it reads whether a hand is on.
		ScoreCardScript scoreCard = ScoreCard = Build.Add<ScoreCardScript>("ScoreCard");
		connector.scoreCard = scoreCard;
		scoreCard._connector = connector;
		scoreCard._rows = Build.Text("ScoreRows", scoreCard.gameObject);
		scoreCard._players = new PlayerInfoScript[4];
		for (int i = 0; i < 4; i++) scoreCard._players[i] = Build.Seat(i, scoreCard.gameObject);
		scoreCard._powerUps = Build.Add<PowerUpsPanelScript>("PowerUps", scoreCard.gameObject);
		scoreCard._powerUps._groups = new PregameItemsGroup[0];
		scoreCard._readyButton = Build.Text("ReadyButton", scoreCard.gameObject, "READY").gameObject;
		TheyWinAnimationEvent win = Build.Add<TheyWinAnimationEvent>("WinOverlay", scoreCard.gameObject);
		win._title = Build.Text("WinTitle", win.gameObject);
		win._score = Build.Text("WinScore", win.gameObject);
		win._scoreCard = scoreCard;
		win.gameObject.SetActive(false);
		ui._TheyWin = win;
		TablePowerUps();
		TableAchievements();
	}

	/// <summary>Blank card sprites, the clickable hand card prefab with its holder "Hand", and one table card per value.</summary>
	public static void Cards()
	{
		CardsFactory factory = Build.Add<CardsFactory>("CardsFactory");
		factory.cardSprites = new Sprite[52];
		factory.miniCardSprites = new Sprite[52];
		CardManager_old manager = Build.Add<CardManager_old>("CardManager");
		manager.cardPrefabs = new GameObject[52];
		for (int i = 0; i < 52; i++)
		{
			factory.cardSprites[i] = new Sprite();
			factory.miniCardSprites[i] = new Sprite();
			manager.cardPrefabs[i] = EngineHost.MakePrefab(Build.Sprite(new CardObject(i).getPrefabName(), null).gameObject);
		}
		manager.passPrefab = EngineHost.MakePrefab(Build.Text("Pass", null, "PASS").gameObject);
		CardObjectUI card = Build.Add<CardObjectUI>("Card");
		card.gameObject.AddComponent<Animator>();
		card.gameObject.AddComponent<CardName>();
		card._cardRenderer = card.gameObject.AddComponent<SpriteRenderer>();
		factory.cardPrefab = EngineHost.MakePrefab(card.gameObject);
		factory.cardHolder = Build.Obj("Hand");
	}

	/// <summary>The user's view of a seat: played cards, bubble, Play and Pass buttons, countdown, toast and pregame items.</summary>
	public static UserPlayerUI UserSeat(UserGamePlayer user)
	{
		UserPlayerUI ui = Build.Add<UserPlayerUI>("UserPlayerUI");
		user.playerInfoUI = ui;
		ui.playedCards = new SpriteRenderer[7];
		for (int i = 0; i < 7; i++)
		{
			ui.playedCards[i] = Build.Sprite("Played" + i, ui.gameObject);
			ui.playedCards[i].gameObject.SetActive(false);
		}
		ui._messageBubble = Build.Add<BubbleScript>("Bubble", ui.gameObject);
		ui._messageBubble._textMesh = Build.Text("BubbleText", ui._messageBubble.gameObject);
		ui._messageBubble.gameObject.SetActive(false);
		ui._playButton = Build.Add<PlayButton>("PlayButton", ui.gameObject);
		ui._playButton._player = user;
		ui._playButton.gameObject.SetActive(false);
		ui._passButton = Build.Add<PassButton>("PassButton", ui.gameObject);
		ui._passButton._player = user;
		ui._passButton.gameObject.SetActive(false);
		ui._progBar = Build.Sprite("CountDown", ui.gameObject);
		ui._progBar.gameObject.SetActive(false);
		ui._inGameAlert = Build.Add<InGameAlert>("InGameAlert", ui.gameObject);
		ui._inGameAlert._title = Build.Text("ToastTitle", ui._inGameAlert.gameObject);
		ui._inGameAlert._message = Build.Text("ToastMessage", ui._inGameAlert.gameObject);
		ui._inGameAlert.gameObject.SetActive(false);
		ui._pregameItems = Build.Add<PregameItemsUI>("PregameItems", ui.gameObject);
		ui._pregameItems._timeExtension = Build.Sprite("TimeExtension", ui._pregameItems.gameObject);
		ui._pregameItems._pointMultiplier = Build.Sprite("PointMultiplier", ui._pregameItems.gameObject);
		ui._pregameItems._scoreMultiplier = Build.Sprite("ScoreMultiplier", ui._pregameItems.gameObject);
		ui._pregameItems._scoreInsurance = Build.Sprite("ScoreInsurance", ui._pregameItems.gameObject);
		ui._pregameItems.ResetItems();
		return ui;
	}

	static partial void TablePowerUps();
	static partial void TableAchievements();
}

/// <summary>Host helper on the hand card: names the card after its value once it is dealt.</summary>
class CardName : MonoBehaviour
{
	void Start()
	{
		gameObject.name = new CardObject(GetComponent<CardObjectUI>().getCardValue()).getPrefabName();
	}
}
