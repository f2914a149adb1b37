// The online lobby and the scenes it leads to:
// "03OnlineLobby" (index 3; from the login overlay's SkipButton): the room label, the open tables (rows "0TableRow",
//   "1TableRow"... in a scroll view; `click 0TableRow` joins, `drag 0TableRow 0 40` scrolls), the private table field
//   (`type table_name NAME`, `call PrivateTable CreatePrivateTable` / `JoinPrivateTable`), and
//   `call LobbyScene JoinAnyTable` / `BackToMainMenu` / `Logout`; watching: `call Big2PhotonClient LookAtTable NAME`.
// "05OnlineGamePlay3" (index 5): the waiting room, seats "Seat0".."Seat3"; `call PracticeButton TableReady` (the
//   table-top animation's event) goes to practice.
// "06LookAtTable" (index 6): the watched table with its seats and score card; `click JoinButton` takes a free seat,
//   `call LookAtServerConnector leaveTable` goes back to the lobby.
// "Practice" (index 9): the single-player table in Practice mode; `click LeavePracticeButton` or a full table goes
//   back to the waiting room.
using UnityEngine;

static class ScenesLobby
{
	static void Register()
	{
		EngineHost.RegisterScene(3, "03OnlineLobby", Lobby);
		EngineHost.RegisterScene(5, "05OnlineGamePlay3", WaitingRoom);
		EngineHost.RegisterScene(6, "06LookAtTable", LookAtTable);
		EngineHost.RegisterScene(9, "Practice", Practice);
	}

	static void Lobby()
	{
		Common();
		Build.Add<AlrilioRevMobBanner>("0Revmob");
		LobbySceneScript lobby = Build.Add<LobbySceneScript>("LobbyScene");
		lobby._roomNameMesh = Build.Text("RoomName", lobby.gameObject);

		AlrilioScrollView scroll = Build.Add<AlrilioScrollView>("TableScroll");
		OpenTablesTable tables = lobby._openTables = Build.Add<OpenTablesTable>("OpenTables", scroll.gameObject);
		scroll._content = tables.transform;
		tables._lobbyScene = lobby;
		tables._scrollView = scroll;
		tables._emptyLabel = Build.Text("NoTables", lobby.gameObject, "No tables").gameObject;
		LobbyTableRow row = Build.Add<LobbyTableRow>("TableRow");
		row.background = Build.Sprite("Background", row.gameObject);
		row.tablenameMesh = Build.Text("TableName", row.gameObject);
		row.seatMesh = Build.Text("Seats", row.gameObject);
		tables._rowPrefab = EngineHost.MakePrefab(row.gameObject);

		PrivateTableScript privateTable = Build.Add<PrivateTableScript>("PrivateTable");
		privateTable._photonClient = Big2PhotonClient.Instance();
		privateTable._tableField = Build.Sprite("TableField", privateTable.gameObject).gameObject;
		privateTable._tableWaterMark = Build.Obj("TableWaterMark", privateTable.gameObject);
		privateTable.textFieldStyle = new GUIStyle();
	}

	static void WaitingRoom()
	{
		Common();
		WaitingSceneScript waiting = Build.Add<WaitingSceneScript>("WaitingRoom");
		waiting.playerInfos = new PlayerInfoScript[4];
		for (int i = 0; i < 4; i++) waiting.playerInfos[i] = Seat(i, waiting.gameObject, Build.Obj("Join" + i));
		TableTopAnimationEvent practice = Build.Add<TableTopAnimationEvent>("PracticeButton");
		practice.gameObject.AddComponent<Animator>();
		practice._targetScene = "Practice";
	}

	static void LookAtTable()
	{
		Common();
		LookAtServerConnector lookAt = Build.Add<LookAtServerConnector>("LookAtServerConnector");
		lookAt.players = new GamePlayer[4];
		for (int i = 0; i < 4; i++) lookAt.players[i] = Build.Add<GamePlayer>("Player" + i, lookAt.gameObject);
		ScoreCardScript scoreCard = lookAt.scoreCard = Build.Add<ScoreCardScript>("ScoreCard");
		scoreCard._connector = lookAt;
		scoreCard._rows = Build.Text("ScoreRows", scoreCard.gameObject);
		scoreCard._readyButton = Build.Obj("ReadyButton", scoreCard.gameObject);
		scoreCard._players = new PlayerInfoScript[4];
		for (int i = 0; i < 4; i++) scoreCard._players[i] = Seat(i, scoreCard.gameObject, null);
		Build.Add<JoinButtonScript>("JoinButton")._lookAtServer = lookAt;
	}

	static void Practice()
	{
		ScenesTable.Table();
		ScenesTable.Connector._gameType = MultiServerConnector.GameType.Practice;
		Build.Add<FullTableListener>("FullTableListener");
		Build.Add<LeavePracticeButton>("LeavePracticeButton");
	}

	// The top bar (its menu closed) and the alert panel with its spinner, with the achievement popups.
	static void Common()
	{
		TopBarScript bar = Build.TopBar();
		bar._subMenu = Build.Add<SubMenuControl>("SubMenu");
		bar._subMenu.gameObject.AddComponent<Animator>();
		bar._subMenu.gameObject.SetActive(false);
		AlertPanel alert = Build.Alert();
		alert._spinnerPanel = Build.Obj("Spinner", alert.gameObject);
		alert._spinnerPanel.SetActive(false);
		GameObject music = GameObject.Find("0Music");
		ScenesAchievements.Add(bar, alert, music ? music.GetComponent<MusicControlScript>() : null);
	}

	static PlayerInfoScript Seat(int i, GameObject parent, GameObject joinButton)
	{
		PlayerInfoScript seat = Build.Seat(i, parent);
		if (joinButton) joinButton.transform.parent = seat.transform;
		seat._joinButton = joinButton;
		return seat;
	}
}
