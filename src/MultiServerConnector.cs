/*
 * Runs one four-seat card table, judged by Big2Rules, on top of a multi-peer client that is either
 * networked or a local one filled with bots. Start picks the peer, subscribes GameplayEventHandler
 * and OperationHandler to it, maps seats, and for single player may restore a saved game through
 * LoadGame. Incoming events feed GotHand, GotMove and GotScore, which share the turn state next,
 * moveToBeat, consecutivePass, lastWinner, firstMove and gameOver. sendMove checks that same state
 * before forwarding a play, and the board only changes when the peer's Move event comes back.
 * Seats from the peer are absolute, while players and tableCards are indexed by relative seat
 * (absolute - player.position + 4) % 4.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using ExitGames.Client.Photon.Lite;

public class MultiServerConnector : ServerConnector {
	/// <summary>
	/// Start may override the inspector value: Practice is kept, otherwise it becomes MultiPlayer
	/// when a networked client object exists and SinglePlayer when it does not.
	/// </summary>
	public enum GameType: byte
	{
		SinglePlayer,
		Practice,
		MultiPlayer
	}
	/// <summary>
	/// Peer chosen in Start; every table action goes out through it and every event comes in from
	/// it.
	/// </summary>
	private MultiPeerClientInterface _multiPeer;
	public UserGamePlayer player;
	
	public GameType _gameType = GameType.MultiPlayer;
	/// <summary>
	/// When true, a SinglePlayer Start tries to restore the saved game instead of waiting for a
	/// fresh deal.
	/// </summary>
	public static bool _loadGame = true;
	
	/// <summary>
	/// Absolute seat whose turn it is; -1 means unknown, which makes sendMove skip its turn and
	/// opening-card checks.
	/// </summary>
	public int next = -1;
	/// <summary>
	/// Last non-pass play of the current trick; null means the next player may lead anything.
	/// </summary>
	public int[] moveToBeat;
	/// <summary>
	/// Passes since the last real play; the third one ends the trick in GotMove.
	/// </summary>
	public int consecutivePass;
	
	//for scoreprofile
	public int lastWinner = -1;
	/// <summary>
	/// True until the first move of a hand arrives; with lastWinner at -1 it makes sendMove require
	/// card 0.
	/// </summary>
	public bool firstMove = true;
	/// <summary>
	/// Set when the seat right after the local player (relative seat 1) is down to one card;
	/// GotHand clears it.
	/// </summary>
	private bool nextGuyLastCard = false;
	public ScoreCardScript scoreCard;
	/// <summary>
	/// True after this client asks for the next game, cleared when a hand is dealt or a player
	/// leaves between hands; reported by ReadyWaitingForOthers.
	/// </summary>
	public bool _ready = false;
	
	private TopBarScript _topBarScript;
	
	//local scoreboard stuff
	private int _totalScore;
	private int _gamesWon;
	private int _playedSince30;
	private int _winstreak;
	/// <summary>
	/// Current streak for this session only, starting at 0; _winstreak is the stored best and is
	/// raised whenever this passes it.
	/// </summary>
	private int winningStreak;
	
	/// <summary>
	/// Serializes sendMove so its checks and the send happen as one step.
	/// </summary>
	private readonly object syncLock = new object();
	
	// Use this for initialization
	void Start () {
		//local scoreboard stuff
		_totalScore = PreferenceHelper.GetLocalScore();
		_gamesWon = PreferenceHelper.GetLocalWin();
		_playedSince30 = PreferenceHelper.GetLocalPlayed();
		_winstreak = PreferenceHelper.GetLocalStreak();
		
		winningStreak = 0;
		
		// Points are hidden while at the table; OnDestroy sets _showPoints to bring them back.
		GameObject topBar = GameObject.Find ("1TopBar");
		if(topBar){
			_topBarScript = topBar.GetComponent<TopBarScript>();
			_topBarScript.HidePoints();
		}
		//end of local scoreboard stuff
		
		scoreList = new List<int[]>();
		// GotScore always reads the last row, so scoreList must never be empty.
		scoreList.Add(new int[4]);
		
		GameObject multiClient = GameObject.Find("11MultiClient");
		GameObject localClient = GameObject.Find("13LocalMultiClient");
		// Practice and single player both activate the local client, make it the server and seat
		// bots; multiplayer uses the networked client and destroys the local one.
		if(_gameType == GameType.Practice) {
			localClient.SetActive(true);
			_multiPeer = localClient.GetComponent<LocalMultiPeerClient>();
			_multiPeer.becomeAServer();
			_multiPeer.FillTableWithBots();
		} else if(multiClient) {
			_gameType = GameType.MultiPlayer;
			_multiPeer = multiClient.GetComponent<MultiPeerClientInterface>();
			if(localClient) {
				localClient.SetActive(false);
				Destroy(localClient);
			}
		} else {
			_gameType = GameType.SinglePlayer;
			localClient.SetActive(true);
			_multiPeer = localClient.GetComponent<LocalMultiPeerClient>();
			_multiPeer.becomeAServer();
			_multiPeer.FillTableWithBots();
		}
		// OnDestroy removes a new delegate for the same method, which C# matches by target and
		// method, so it detaches this subscription.
		_multiPeer._eventHandler += new MultiPeerEventHandler(GameplayEventHandler);
		_multiPeer._operationHandler += OperationHandler;
		
		player.position = _multiPeer._tablePosition;
		
		// Index i is the relative seat and (player.position + i) % 4 the absolute one; with the
		// player at seat 2, i = 1 is seat 3 and i = 3 is seat 1.
		for (int i = 0; i < 4; i++) {
			MultiPeerClientInterface.UserInfo info = _multiPeer.userInfos[(player.position+i)%4];
			if(info.connected) {
				players[i].position = (player.position+i)%4;
				players[i].SetGamePlayerInfo(info);
			} else {
				players[i].SetGamePlayerInfo (info);
			}
		}		
		_ready = false;
		ResetScoreCard();
		next = -1;
		lastWinner = -1;
		moveToBeat = null;
		nextGuyLastCard = false;
		// Starting as game over means a LeaveTable before the first deal only clears that seat,
		// and rejected moves are not shown.
		gameOver = true;
		
		player.setConnector(this);
		player.GotTable("Multipeer Table", _multiPeer._tablePosition);
		tableName = "Multipeer Table";
		tableCards = new List<int>[4];
		for(int i = 0; i < 4; i++) {
			tableCards[i] = null;
		}
		//Attempt to load table from save (local games only)
		if(_gameType == GameType.SinglePlayer && _loadGame){
			GameState state = _multiPeer.loadGame();
			if(state == null){
				//No state so reset all of the things we just did.
				next = -1;
				lastWinner = -1;
				moveToBeat = null;
				ResetScoreCard();
				return;
			}
			
			int[] cardsLeft = new int[4];
			for(int i = 0; i < 4; i++){
				cardsLeft[i] = state.hands[i].Count;
			}
			next = state.turn;
			lastWinner = state.lastWinner;
			moveToBeat = null;
			consecutivePass = 0;
			// Walks back from the seat before next; empty seats count as passes until a real play
			// is found. With next 0, seat 3 empty and seat 2 holding [5,6], consecutivePass is 1
			// and moveToBeat is [5,6]; three empty seats give 3 and null.
			for(int i = 1; i < 4; i ++){
				if(state.tableCards[(next-i+4)%4] != null && state.tableCards[(next-i+4)%4].Count != 0){
					moveToBeat = state.tableCards[(next-i+4)%4].ToArray();
					break;
				} else {
					consecutivePass++;
				}
			}
			LoadGame("Multipeer Table", _multiPeer._tablePosition, state.scores, state.round, state.inGame, state.lastWinner, state.hands[0].ToArray(),
				state.turn, cardsLeft, consecutivePass, moveToBeat);
			// The peer is told only after the local view has been rebuilt.
			_multiPeer.savedGameLoaded(state);
			
		}
	}
	
	void OnDestroy()
	{
		if(_topBarScript){
			_topBarScript._showPoints = true;//This will trigger fadeout
		}
		if(_multiPeer != null) {
			_multiPeer._eventHandler -= new MultiPeerEventHandler(GameplayEventHandler);
			_multiPeer._operationHandler -= this.OperationHandler;
		}
	}
	
	public void OperationHandler(IDictionary message)
	{
		// Code 113 and unknown codes are ignored; only Move responses are acted on.
		byte responseCode = Convert.ToByte(message["responseType"]);
		switch(responseCode)
		{
			case 113:
				break;
			case (byte)ServerConnector.ResponseType.Move:
			{
				Debug.Log("Sendmove response");
				HandleMoveResponse(message);
			}	
				break;
			default:
				break;
		}
	}
	
	private void HandleMoveResponse(IDictionary message){
		// An accepted move needs nothing here; the board changes only when the Move event reaches
		// GameplayEventHandler.
		bool result = (bool)message["result"];
		if(result){
		} else {
			player.ShowToast("Server rejected move", (string)message["reason"]);
			player.RejectedMove(false, "server rejected move "+(string)message["reason"]);
		}
	}
	
	//Handlers
	public void GameplayEventHandler(IDictionary message){
		AlrilioLog.LogDebug("Event data in MultiServerConnector "+message);
		byte responseCode = Convert.ToByte(message["eventType"]);
		
		switch(responseCode) {
		case (byte)ServerConnector.EventType.JoinTable: // player joined
		{
			//Note: Seat is Absolute on Client Side
			int absolutePosition = Convert.ToInt32(message["seat"]);
			// Converts the absolute seat to a player slot; seat 1 seen by a player at seat 3 gives
			// (1 - 3 + 4) % 4 = 2.
			int relativePosition = (absolutePosition-player.position+4)%4;
			MultiPeerClientInterface.UserInfo userInfo = _multiPeer.userInfos[absolutePosition];
			players[relativePosition].SetGamePlayerInfo(userInfo);

			players[relativePosition].position = absolutePosition;
			//Set Game Score & Rank
			scoreCard.UpdateProfiles();
			// A new player restarts the score history at zero.
			ResetScoreCard();
			break;
		}
		case (byte)ServerConnector.EventType.LeaveTable: // player left
		{
			Debug.Log("TODO : Leave Event in multiServerConnector "+message);
			// absolute seat
			int seat = Convert.ToInt32(message["seat"]);
			scoreCard.deselectAllPregameItems(seat);
			int relativeSeat = (seat-player.position+4)%4;
			
			// Between hands only the leaving seat is cleared (position -1), turn state and READY
			// messages are reset and the score card is shown; during a hand the whole table is
			// abandoned through leaveTable.
			if(gameOver){
				Debug.Log("GAME OVER!!!! "+relativeSeat+" "+seat);
				next = -1;
				lastWinner = -1;
				firstMove = true;
				player.resetGameState();
				MultiPeerClientInterface.UserInfo userInfo = _multiPeer.userInfos[seat];
				players[relativeSeat].SetGamePlayerInfo(userInfo);
				players[relativeSeat].position = -1;
				//Set Game Score & Rank
				scoreCard.UpdateProfiles();
				ResetScoreCard();
				scoreCard.ShowScoreCard();
				for(int i=0; i<4; i++){
					players[i].SetMessage (string.Empty);
				}
				_ready = false;
				AlrilioLog.LogDebug("Setting ready to false");
			} else {
				Debug.Log("NOT GAME OVER!!!!");
				AlertPanel.Instance().addAlert("Alert.ConnectionError", "Alert.SomeoneGotDisconnectedFromTable", "Alert.OK");
				leaveTable();
				if(_multiPeer){
					Destroy (_multiPeer.gameObject);
				}
			}
			break;
		}
		case 111:
		{
			break;
		}
		case (byte)ServerConnector.EventType.NextGame: // next game
		{
			Debug.Log("Next game event = "+message["seat"].GetType());
			int seat;
			// The seat may arrive as a string or as a number; both become an int.
			if(message["seat"].GetType() == typeof(string)){
				seat = int.Parse((string)message["seat"]);
			} else {
				seat = Convert.ToInt32(message["seat"]);
			}
			Debug.Log("NEXT GAME EVENT BY "+seat);
			players[(seat-player.position+4)%4].SetMessage("READY");
			break;
		}
		case 108: // new hand
		{
			// Each element is unboxed as Int64 and then narrowed to int.
			List<object> hand = (List<object>)message["hand"];
			int[] handInts = new int[hand.Count];
			for(int i=0;i<hand.Count;i++){
				handInts[i] = Convert.ToInt32((Int64)hand[i]);
			}
			GotHand(handInts);
			break;
		}
		case (byte)ServerConnector.EventType.Move: // move
		{
			int seat;
			if(message["seat"].GetType() == typeof(string)){
				seat = int.Parse((string)message["seat"]);
			} else {
				seat = Convert.ToInt32(message["seat"]);
			}
			List<object> cardsObj = (List<object>)message["cards"];
			int[] cards = new int[cardsObj.Count];
			for(int i=0;i<cardsObj.Count;i++){
				cards[i] = Convert.ToInt32((Int64)cardsObj[i]);
			}
			int remaining;
			if(message["remaining"].GetType() == typeof(string)){
				remaining = int.Parse((string)message["remaining"]);
			} else {
				remaining = Convert.ToInt32(message["remaining"]);
			}
			// Moves from the network carry no achievements and a point multiplier of 1.
			GotMove(seat, cards, remaining, new int[0], 1);
			break;
		}
		case 110: // score
		{
			List<object> scoresObj = (List<object>)message["scores"];
			int[] scores = new int[scoresObj.Count];
			for(int i=0;i<scoresObj.Count;i++){
				scores[i] = Convert.ToInt32((Int64)scoresObj[i]);
			}
			
			List<object> winningMoveObj = (List<object>)message["cards"];
			int[] winningMove = new int[winningMoveObj.Count];
			for(int i=0;i<winningMoveObj.Count;i++){
				winningMove[i] = Convert.ToInt32((Int64)winningMoveObj[i]);
			}
			int[] achievementIds = new int[0];
			// With every multiplier and insurance at 1, GotScore adds the raw scores.
			float[] scoreMultiplier = new float[] {1f,1f,1f,1f};
			float[] scoreInsurances = new float[] {1f,1f,1f,1f};
			int pointMultiplier = 1;
			bool didNotDingDai = Convert.ToBoolean(message["didNotDingDai"]); 
			GotScore(scores, winningMove, achievementIds, scoreMultiplier, scoreInsurances, pointMultiplier, didNotDingDai);
			break;
		}
		}
	}
	public override bool isTableFull(){
		return _multiPeer.isTableFull();
	}
	public override bool canInvitePeople(){
		return false;
	}
	/// <summary>
	/// canInvitePeople is always false, so this does nothing.
	/// </summary>
	public override void invitePeople(){
		if(canInvitePeople()){
		}
	}
	public override void clearTable(){
		for(int i = 0; i < 4; i ++){
			// -1 cards left and null played cards clear every seat's display.
			players[i].SetCardsLeft (-1);
			players[i].SetPlayedCards(null);
			tableCards[i] = null;
		}
		player.ClearHand();
	}
	public override void nextGame(int[] pregameItems){
		// Only a full table starts a new game; otherwise the score card is refreshed and shown
		// again.
		if(isTableFull()){
			firstMove = true;
			consecutivePass = 0;
			moveToBeat = null;
			// Relative seat 0 is the local player.
			players[0].myCards.Clear ();
			for(int i = 0; i < 4; i ++){
				tableCards[i] = null;
			}
			
			_ready = true;
			
			_multiPeer.NextGame(pregameItems);
			scoreCard.UpdateButtons();
		} else {
			scoreCard.UpdateButtons();
			scoreCard.ShowScoreCard();
		}
	}
	public void GotHand(int[] hand){
		_ready = false;
		firstMove = true;
		consecutivePass = 0;
		moveToBeat = null;
		gameOver = false;
		nextGuyLastCard = false;
		for(int i = 0; i < 4; i ++){
			players[i].SetCardsLeft(13);
			tableCards[i] = null;
		}
		// In the first hand the holder of card 0 leads, and only the local hand is visible, so
		// next is set only when that card is here and otherwise keeps its old value. Later hands
		// are led by the last winner. The loop reads 13 entries of hand.
		if(lastWinner == -1){
			for(int i = 0; i < 13; i ++){
				if(hand[i] == 0){
					next = player.position;
				}
			}
		} else {
			next = lastWinner;
		}
		player.DealtHand(hand);
		for(int i=0; i<4; i++){
			players[i].SetMessage(string.Empty);
		}
	}
	
	public override void sendMove(int position, int[] cards){
		lock (syncLock) {
			bool validMove = true;
			string reason = string.Empty;
			// With next at -1 only the rules check below applies.
			if(((next!= -1))){
				if(next != position){
					Debug.Log ("NOT HIS TURN next "+next+" pos = "+position);
					reason = "Not his turn next " + next + " pos = "+position;
					validMove = false;
				}
				//Things that only matter they are the start of a game
				if(lastWinner == -1 && firstMove){
					bool hasDiamond = false;
					for(int i = 0; i < cards.Length; i ++){
						if(cards[i] == 0){
							hasDiamond = true;
							break;
						}
					}
					if(!hasDiamond){
						reason = "No 3 of D";
						validMove = false;
					}
				}
			}
			
			// canPlay returns Valid for a legal play. Any other value rejects the move, whatever the
			// turn checks found.
			if(Big2Rules.canPlay(cards, moveToBeat) != Big2Rules.Big2ErrorCode.Valid){
				int moveToBeatLength = moveToBeat != null ? moveToBeat.Length : 0;
				validMove = false;
				reason = "Big 2 Rules violation "+cards.Length+" moveTobeat = "+moveToBeatLength+" "+Big2Rules.canPlay(cards, moveToBeat);
				Debug.Log ("Big 2 Rules violation "+(cards)+" moveToBeat = "+moveToBeat);
				Debug.Log (" cards count = "+cards.Length+" moveToBeat "+moveToBeatLength);
				for(int i = 0; i < cards.Length; i ++){
					Debug.Log ("cards = "+cards[i]);
				}
				for(int i = 0; i < moveToBeatLength; i ++){
					Debug.Log ("moveToBeat = "+moveToBeat[i]);
				}
			}
			
			// Rejections are shown to the player only while a hand is in progress; either way
			// nothing is sent.
			if(!validMove){
				if(!gameOver){
					player.RejectedMove(true, reason);
				}
				return;
			}
			// Local turn state is not changed here; it changes when the peer's Move event arrives.
			_multiPeer.SendMove(cards, position);
		}
	}
	
	//Game Events
	private void GotMove(int position, int[] cards, int remaining, int[] achievementIds, int pointMultiplier){
		firstMove = false;
		players[(position - player.position+4)%4].SetCardsLeft(remaining);
		// The play is stored at the mover's relative seat, the turn passes to the next absolute
		// seat, and that seat's old play is cleared; a move from seat 3 makes next 0.
		tableCards[(position - player.position+4)%4] = new List<int>(cards);
		next = (position + 1)%4;
		tableCards[(next+4-player.position)%4] = null;
		// An empty play is a pass. After one play and three passes the loop clears all four seats
		// and moveToBeat, so the player whose play stood leads freely.
		if(cards.Length == 0){
			consecutivePass++;
			if(consecutivePass == 3){
				for(int i = 0; i < 4; i ++){
					tableCards[(i+4-player.position)%4] = null;
				}
				moveToBeat = null;
				consecutivePass = 0;
			}
		} else {
			consecutivePass = 0;
			moveToBeat = cards;
		}
		for(int i = 0; i < 4; i ++){
			players[i].GotMove(position, remaining, cards, achievementIds, pointMultiplier);
		}
		
		if(remaining == 1){
			if((position - player.position+4)%4 == 1){
				nextGuyLastCard = true;
			}
		} else if(remaining == 0){
			// The player who goes out ends the hand and leads the next one through GotHand.
			gameOver = true;
			lastWinner = position;
		}
	}
	private void GotScore(int[] scores, int[] winningMove, int[] achievementIds, float[] scoreMultiplier, float[] scoreInsurances, int pointMultiplier, bool didNotDingDai){
		for(int i = 0; i < 4; i ++){
			players[i].SendScore(scores, winningMove, achievementIds, scoreMultiplier, scoreInsurances, pointMultiplier, didNotDingDai);
		}
		
		int[] prevScore;
		prevScore = scoreList[scoreList.Count -1];
		
		int[] newScore;
		newScore = new int[4];
		
		// Positive scores are scaled by scoreMultiplier and the rest by scoreInsurances, then
		// truncated to int; a previous total of 10 with -7 at insurance 1 gives 3.
		for(int i = 0; i < 4; i ++){
			if(scores[i] > 0){
				newScore[i] = prevScore[i] + (int)(scores[i] * scoreMultiplier[i]);
			} else {
				newScore[i] = prevScore[i] + (int)(scores[i] * scoreInsurances[i]);
			}
		}
		scoreList.Add(newScore);
		scoreCard.Refresh();
		
		//local scoreboard stuff
		_totalScore += scores[player.position];
		_playedSince30 ++;
		
		if(scores[player.position] > 0) {
			_gamesWon ++;
			
			winningStreak ++;
			if(winningStreak > _winstreak) {
				_winstreak = winningStreak;
			}
		} else {
			winningStreak = 0;
		}
		
		PreferenceHelper.UpdateStat(_totalScore, _playedSince30, _gamesWon, _winstreak);
		//end of local scoreboard stuff
	}
	
	public override void leaveTable(){
		Destroy(_multiPeer.gameObject);
		// Closes the score card with a different target for Practice than for the other game
		// types.
		if(_gameType == GameType.Practice) {
			scoreCard.TurnScoreCardOff("05OnlineGamePlay3");
		} else {
			scoreCard.TurnScoreCardOff("02Menu2_02");
		}
	}
	public override ServerType getServerType() {
		// The host reports MultiHost and a joining client MultiJoin.
		if(_multiPeer.isMultiPeerServer){
			return ServerType.MultiHost;
		} else {
			return ServerType.MultiJoin;
		}
	}
	private void ResetScoreCard(){
		// Replaces the history with a single zero row, which keeps GotScore's last-row read valid.
		scoreList.Clear();
		int[] scoreStart = new int[4];
		for(int i = 0; i < 4; i ++){
			scoreStart[i] = 0;
		}
		scoreList.Add(scoreStart);
		scoreCard.Refresh();	
	}
	
	public void SendChatMessage(string message){
		Debug.Log("TODO Send chat message");
	}
	public bool isWaitingForClient(){
		// Only a host whose table still has free seats is waiting.
		return _multiPeer.isMultiPeerServer && !isTableFull();
	}

	public override bool ReadyWaitingForOthers(){
		return _ready;
	}
	
	public void StopInvitingAndFillWithBots(){
		_multiPeer.FillTableWithBots();
	}
	
	public bool isSinglePlayer () {
		// Practice counts as single player here, but SaveGame accepts only SinglePlayer.
		return _gameType == GameType.SinglePlayer || _gameType == GameType.Practice;
	}
	
	public void SaveGame(){
		if(_gameType == GameType.SinglePlayer){
			_multiPeer.saveGame();
		} else {
			Debug.LogError("We shouldn't be calling save game on multiplayer game");
		}
	}
	
	/// <summary>
	/// Rebuilds the board from saved state; newTable is indexed by absolute seat and converted to
	/// relative slots at the end.
	/// </summary>
	private void LoadGame(string tableName, int position, int[] scores, int round, bool inGame, int lastWinner, int[] hand, int turn, int[] cardsLeft, int consecutivePass, int[] moveToBeat) {
		Debug.Log("Loading Remote Game State");
		this.tableName = tableName;
		scoreList.Clear ();
		
		scoreList.Add (scores);
		scoreCard.Refresh();
		gameOver = !inGame;
		this.lastWinner = lastWinner;
		next = turn;
		this.moveToBeat = moveToBeat;
		
		List<int>[] newTable = new List<int>[4];
		
		// The consecutivePass seats before turn get empty plays and the seat before them gets
		// moveToBeat. With turn 2, one pass and moveToBeat [x], seat 1 is empty and seat 0 holds
		// [x].
		for(int i = 0; i < consecutivePass; i++){
			newTable[(turn-i-1+4)%4] = new List<int>();
		}
		if(moveToBeat != null){
			newTable[(turn-1-consecutivePass+4)%4] = new List<int>(moveToBeat);
		} else {
			newTable[(turn-consecutivePass+4)%4] = new List<int>();
		}
		//Set first move state
		int remainingCards = cardsLeft[0] + cardsLeft[1] + cardsLeft[2] + cardsLeft[3];
		// All 52 cards still in hand means nobody has played, so the opening-card rule applies.
		if(remainingCards == 52){
			firstMove = true;
		} else {
			firstMove = false;
		}
		//End first move state
		
		player.setConnector(this);
		player.GotTable(tableName, position);
		int[] playedCards;
		for(int i=0; i<4; i++){
			if(newTable[i] != null){
				playedCards = newTable[i].ToArray();
			} else {
				playedCards = null;
			}

			// Only the local seat receives full game state; the others get score, round, card
			// count and played cards.
			if(i == position){
				player.setCurrentGameState(position, next, cardsLeft, moveToBeat,consecutivePass, hand, lastWinner, playedCards);
			}
			// scores doubles as the only row of scoreList, so these are the restored cumulative
			// totals.
			players[(i-position+4)%4].SetScoreAndRound(scores[i], round, 0);
			players[(i-position+4)%4].SetCardsLeft(cardsLeft[i]);
			if(playedCards != null){
				for(int j = 0; j < playedCards.Length; j ++){
					Debug.Log("card = "+playedCards[j]);
				}
			}
			players[(i-position+4)%4].SetPlayedCards(playedCards);
			tableCards[(i-position+4)%4] = newTable[i];

		}
		
		scoreCard.UpdateProfiles();
	}
}
