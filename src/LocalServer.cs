/*
 * Runs one table's game on this device: MiniJSON messages from clients arrive through
 * GotMessageFromClient, and Move checks each play against the hand, turn and Big2Rules before
 * updating hands, table, turn and scores. Each change goes to human seats as events through SendTo
 * and to bot components as direct calls. A hand is dealt once every human seat has sent NextGame,
 * and it is scored when a seat empties its hand. Remote seats join through networkPlayerConnected
 * and are freed on disconnect or after 30 seconds without a ping. Saves go through PlayerPrefs,
 * and savedGameLoaded rebuilds the turn state from one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The authoritative local game, for single-player, practice and the Bluetooth host. Seat 0 is the
/// host's own client; empty seats get BotGamePlayer bots. Messages are MiniJSON texts with the codes
/// of ServerConnector.EventType and ResponseType, and seats are absolute.
/// </summary>
public class LocalServer : MonoBehaviour
{
	/// <summary>
	/// The whole game is kept as one JSON string; LoadSavedGame deletes it on reading, so a save is
	/// restored once.
	/// </summary>
	const string SaveKey = "LocalSavedGame";

	public MultiPeerClientInterface _client;
	public ServerConnector _connector;

	/// <summary>
	/// Seats with a person, seat 0 from the start; only these get events and only these must be
	/// ready before a deal.
	/// </summary>
	bool[] _human = new bool[] { true, false, false, false };
	BotGamePlayer[] _bots = new BotGamePlayer[4];
	bool[] _ready = new bool[4];
	/// <summary>
	/// Per seat, whether its latest play was a single below its own highest card while the next
	/// seat held one card.
	/// </summary>
	bool[] _noDingDai = new bool[4];

	List<int>[] _hands = new List<int>[] { new List<int>(), new List<int>(), new List<int>(), new List<int>() };
	/// <summary>
	/// Latest play per seat since the table was cleared: null for none, an empty list for a pass.
	/// </summary>
	List<int>[] _table = new List<int>[4];
	int[] _scores = new int[4];
	int _round;
	bool _inGame;
	/// <summary>
	/// -1 until a hand is won; until then the holder of card 0 leads.
	/// </summary>
	int _lastWinner = -1;
	int _turn = -1;
	int[] _moveToBeat;
	int _consecutivePass;
	bool _firstMove;
	// Remote seats: their transport connection and the time of their last ping.
	int[] _hostIds = new int[4], _connectionIds = new int[] { -1, -1, -1, -1 }, _channelIds = new int[4];
	System.DateTime[] _lastPings = new System.DateTime[4];

	public void SaveGameState()
	{
		// The move to beat, pass count, first-move flag and readiness are not saved;
		// savedGameLoaded derives them.
		List<object> hands = new List<object>();
		List<object> table = new List<object>();
		for (int i = 0; i < 4; i++) {
			hands.Add(new List<int>(_hands[i]));
			table.Add(_table[i] == null ? null : new List<int>(_table[i]));
		}
		Hashtable state = new Hashtable();
		state.Add("scores", _scores.Clone());
		state.Add("round", _round);
		state.Add("inGame", _inGame);
		state.Add("lastWinner", _lastWinner);
		state.Add("turn", _turn);
		state.Add("hands", hands);
		state.Add("tableCards", table);
		PlayerPrefs.SetString(SaveKey, MiniJSON.Json.Serialize(state));
		PlayerPrefs.Save();
	}

	public void FillTableWithBots()
	{
		// Seat 0 and any seat with a person or a bot are skipped, so a repeat call adds no seat
		// twice.
		for (int seat = 1; seat < 4; seat++) {
			if (_human[seat] || _bots[seat])
				continue;
			GameObject go = new GameObject("Bot" + seat);
			go.transform.parent = transform;
			BotGamePlayer bot = go.AddComponent<BotGamePlayer>();
			bot.position = seat;
			bot.setConnector(_connector);
			_bots[seat] = bot;
			Hashtable join = Event((int)ServerConnector.EventType.JoinTable);
			join.Add("seat", seat);
			join.Add("isBot", true);
			join.Add("peerId", "Bot " + seat);
			SendEvent(join);
		}
	}

	/// <summary>
	/// The saved game, or null; it is used once.
	/// </summary>
	public GameState LoadSavedGame()
	{
		string json = PlayerPrefs.GetString(SaveKey, "");
		if (json.Length == 0)
			return null;
		// The key goes before parsing, so a save that fails to parse is not tried again.
		PlayerPrefs.DeleteKey(SaveKey);
		IDictionary saved = (IDictionary)MiniJSON.Json.Deserialize(json);
		List<int>[] hands = new List<int>[4];
		List<int>[] table = new List<int>[4];
		IList savedHands = (IList)saved["hands"];
		IList savedTable = (IList)saved["tableCards"];
		for (int i = 0; i < 4; i++) {
			hands[i] = Ints(savedHands[i]);
			table[i] = savedTable[i] == null ? null : Ints(savedTable[i]);
		}
		return new GameState(Ints(saved["scores"]).ToArray(), System.Convert.ToInt32(saved["round"]), (bool)saved["inGame"],
			System.Convert.ToInt32(saved["lastWinner"]), System.Convert.ToInt32(saved["turn"]), hands, table);
	}

	public void savedGameLoaded(GameState gs)
	{
		_scores = (int[])gs.scores.Clone();
		_round = gs.round;
		_inGame = gs.inGame;
		_lastWinner = gs.lastWinner;
		_turn = gs.turn;
		int[] cardsLeft = new int[4];
		List<int> unplayed = new List<int>();
		for (int i = 0; i < 4; i++) {
			_hands[i] = new List<int>(gs.hands[i]);
			_table[i] = gs.tableCards[i] == null ? null : new List<int>(gs.tableCards[i]);
			cardsLeft[i] = _hands[i].Count;
			unplayed.AddRange(_hands[i]);
			// During a hand all seats count as ready; between hands humans must send NextGame
			// again.
			_ready[i] = _inGame || !_human[i];
		}
		// 52 cards still in hands, 4 seats of 13, means nothing has been played yet.
		_firstMove = unplayed.Count == 52;
		// As MultiServerConnector does: walking back from the turn, empty seats are passes and the
		// first seat with cards holds the move to beat.
		_moveToBeat = null;
		_consecutivePass = 0;
		// With _turn 2 the walk looks at seats 1, 0, 3; if seat 1 passed and seat 0 played a pair,
		// the pair is the move to beat and the pass count is 1.
		for (int i = 1; i < 4; i++) {
			List<int> played = _table[(_turn - i + 4) % 4];
			if (played != null && played.Count > 0) {
				_moveToBeat = played.ToArray();
				break;
			}
			_consecutivePass++;
		}
		// Three empty seats mean the turn holder leads, so the count restarts as it does in Move.
		if (_consecutivePass == 3)
			_consecutivePass = 0;
		for (int seat = 0; seat < 4; seat++) {
			if (_bots[seat])
				_bots[seat].setCurrentGameState(seat, _turn, cardsLeft, _moveToBeat, _consecutivePass, _hands[seat].ToArray(), _lastWinner,
					_inGame, unplayed.ToArray(), _table[seat] == null ? null : _table[seat].ToArray());
		}
	}

	public void GotMessageFromClient(string json)
	{
		IDictionary message = (IDictionary)MiniJSON.Json.Deserialize(json);
		// The seat is read from the message; event codes other than NextGame, Move and 199 are
		// ignored.
		int seat = System.Convert.ToInt32(message["seat"]);
		switch (System.Convert.ToInt32(message["eventType"])) {
		case (int)ServerConnector.EventType.NextGame:
			Ready(seat);
			break;
		case (int)ServerConnector.EventType.Move:
			Move(seat, Ints(message["cards"]).ToArray());
			break;
		case 199:
			_lastPings[seat] = System.DateTime.UtcNow;
			break;
		}
	}

	public void BroadcastPing()
	{
		for (int seat = 0; seat < 4; seat++) {
			if (_connectionIds[seat] != -1)
				SendTo(seat, "GotMultiEvent", Event(199));
		}
	}

	/// <summary>
	/// Must be called repeatedly; a connected seat silent for more than 30 seconds is freed.
	/// </summary>
	public void CheckClientDisconnect()
	{
		for (int seat = 0; seat < 4; seat++) {
			if (_connectionIds[seat] != -1 && (System.DateTime.UtcNow - _lastPings[seat]).TotalSeconds > 30)
				FreeSeat(seat);
		}
	}

	/// <summary>
	/// Seats the joiner in the first empty seat: response 113 to it alone, then event 103 to the other seats.
	/// </summary>
	public void networkPlayerConnected(int hostId, int connectionId, int channelId)
	{
		// The search starts past the host's seat 0; bot seats count as taken, so a table full of
		// bots refuses a joiner.
		int seat = 1;
		while (seat < 4 && (_human[seat] || _bots[seat]))
			seat++;
		Hashtable result = new Hashtable();
		result.Add("responseType", 113);
		result.Add("result", seat < 4);
		if (seat == 4) {
			_client.SendMessageToClient(hostId, connectionId, channelId, "GotOperationResponse", MiniJSON.Json.Serialize(result));
			return;
		}
		_human[seat] = true;
		_ready[seat] = false;
		_hostIds[seat] = hostId;
		_connectionIds[seat] = connectionId;
		_channelIds[seat] = channelId;
		// Starting the ping clock now keeps CheckClientDisconnect from freeing the seat at once,
		// as the default time is long past.
		_lastPings[seat] = System.DateTime.UtcNow;
		bool[] connected = new bool[4];
		string[] names = new string[4];
		for (int i = 0; i < 4; i++) {
			connected[i] = _human[i] || _bots[i];
			names[i] = i == seat ? "Player " + seat : _client.userInfos[i].alias ?? string.Empty;
		}
		result.Add("seat", seat);
		result.Add("serverId", LocalMultiPlayer.getLocalPeerId());
		result.Add("connected", connected);
		result.Add("names", names);
		SendTo(seat, "GotOperationResponse", result);
		Hashtable join = Event((int)ServerConnector.EventType.JoinTable);
		join.Add("seat", seat);
		join.Add("isBot", false);
		join.Add("peerId", "Player " + seat);
		for (int i = 0; i < 4; i++) {
			if (_human[i] && i != seat)
				SendTo(i, "GotMultiEvent", join);
		}
	}

	public void networkPlayerDisconnected(int connectionId)
	{
		for (int seat = 0; seat < 4; seat++) {
			if (_connectionIds[seat] == connectionId)
				FreeSeat(seat);
		}
	}

	/// <summary>A remote seat is gone: it is emptied and event 104 tells the other seats.</summary>
	void FreeSeat(int seat)
	{
		// No bot takes over; the seat stays empty until someone joins or FillTableWithBots runs.
		_human[seat] = false;
		_ready[seat] = false;
		_connectionIds[seat] = -1;
		Hashtable leave = Event((int)ServerConnector.EventType.LeaveTable);
		leave.Add("seat", seat);
		SendEvent(leave);
	}

	void Ready(int seat)
	{
		if (_inGame)
			return;
		_ready[seat] = true;
		Hashtable ready = Event((int)ServerConnector.EventType.NextGame);
		ready.Add("seat", seat);
		SendEvent(ready);
		// Bots are never waited for; the last human seat to turn ready triggers the deal.
		for (int i = 0; i < 4; i++) {
			if (_human[i] && !_ready[i])
				return;
		}
		Deal();
	}

	void Deal()
	{
		int[,] dealt = new DeckOfCards().getHands(4, 13);
		_inGame = true;
		_firstMove = true;
		_moveToBeat = null;
		_consecutivePass = 0;
		// The last winner leads; with no winner yet, the loop gives the turn to the seat holding
		// card 0.
		_turn = _lastWinner;
		for (int seat = 0; seat < 4; seat++) {
			_hands[seat] = new List<int>();
			for (int i = 0; i < 13; i++)
				_hands[seat].Add(dealt[seat, i]);
			_table[seat] = null;
			_noDingDai[seat] = false;
			_ready[seat] = !_human[seat];
			if (_lastWinner == -1 && _hands[seat].Contains(0))
				_turn = seat;
		}
		for (int seat = 0; seat < 4; seat++) {
			if (_human[seat]) {
				Hashtable hand = Event(108);
				hand.Add("hand", _hands[seat]);
				SendTo(seat, "GotMultiEvent", hand);
			} else {
				_bots[seat].DealtHand(_hands[seat].ToArray());
			}
		}
		StartBot(_connector.firstMoveTime);
	}

	void Move(int seat, int[] cards)
	{
		string reason = null;
		List<int> hand = _hands[seat];
		// A count below the number sent means a card missing from the hand or sent twice: [5, 5]
		// with 5 in hand gives one distinct card and is rejected.
		List<int> distinct = new List<int>();
		foreach (int card in cards) {
			if (hand.Contains(card) && !distinct.Contains(card))
				distinct.Add(card);
		}
		Big2Rules.Big2ErrorCode rule = Big2Rules.canPlay((int[])cards.Clone(), _moveToBeat);
		// The checks run in order and the first failing one gives the reason.
		if (!_inGame)
			reason = "The hand is over";
		else if (seat != _turn)
			reason = "Not your turn";
		else if (_firstMove && _lastWinner == -1 && !distinct.Contains(0))
			reason = "The first move must hold the 3 of diamonds";
		else if (distinct.Count != cards.Length)
			reason = "Those cards are not in your hand";
		else if (rule != Big2Rules.Big2ErrorCode.Valid)
			reason = rule.ToString();
		if (reason != null) {
			Hashtable rejected = new Hashtable();
			rejected.Add("responseType", (int)ServerConnector.ResponseType.Move);
			rejected.Add("result", false);
			rejected.Add("reason", reason);
			SendTo(seat, "GotOperationResponse", rejected);
			// A bot seat is told directly too, as events reach only human seats.
			if (_bots[seat])
				_bots[seat].RejectedMove(false, reason);
			return;
		}

		int next = (seat + 1) % 4;
		// Set before the cards leave the hand, so Highest still sees the card played: holding 3,
		// 20 and 40, playing 3 while the next seat has one card sets it.
		_noDingDai[seat] = cards.Length == 1 && _hands[next].Count == 1 && cards[0] < Highest(hand);
		foreach (int card in cards)
			hand.Remove(card);
		_firstMove = false;
		_table[seat] = new List<int>(cards);
		if (cards.Length == 0) {
			_consecutivePass++;
			// If seat 0 plays and seats 1, 2 and 3 pass, the third pass clears the table and seat
			// 0, next in turn, leads afresh.
			if (_consecutivePass == 3) {
				_consecutivePass = 0;
				_moveToBeat = null;
				_table = new List<int>[4];
			}
		} else {
			_consecutivePass = 0;
			_moveToBeat = cards;
		}
		_turn = next;

		Hashtable move = Event((int)ServerConnector.EventType.Move);
		move.Add("seat", seat);
		move.Add("cards", cards);
		move.Add("remaining", hand.Count);
		SendEvent(move);
		for (int i = 0; i < 4; i++) {
			if (_bots[i])
				_bots[i].GotMove(seat, hand.Count, cards, new int[0], 1);
		}

		if (hand.Count > 0) {
			StartBot(_connector.oneMoveTime);
			return;
		}
		// Each loser is charged scoreForCardsLeft of its remaining cards and the winner gains
		// their sum, so the hand's scores total zero.
		int[] scores = new int[4];
		for (int i = 0; i < 4; i++) {
			if (i != seat) {
				scores[i] = -Big2Rules.scoreForCardsLeft(_hands[i].Count);
				scores[seat] -= scores[i];
			}
		}
		// (seat + 3) % 4 is the seat before the winner; its flag marks a low single played while
		// the winner held one card.
		bool didNotDingDai = _noDingDai[(seat + 3) % 4];
		for (int i = 0; i < 4; i++)
			_scores[i] += scores[i];
		_round++;
		_inGame = false;
		_lastWinner = seat;
		_turn = -1;
		// Event 110 carries this hand's scores, not the running totals.
		Hashtable scored = Event(110);
		scored.Add("scores", scores);
		scored.Add("cards", cards);
		scored.Add("didNotDingDai", didNotDingDai);
		SendEvent(scored);
		float[] ones = new float[] { 1f, 1f, 1f, 1f };
		for (int i = 0; i < 4; i++) {
			if (_bots[i])
				_bots[i].SendScore(scores, cards, new int[0], ones, ones, 1, didNotDingDai);
		}
	}

	void StartBot(float moveTime)
	{
		if (_bots[_turn])
			_bots[_turn].StartSendingMove(moveTime);
	}

	static int Highest(List<int> hand)
	{
		int highest = -1;
		foreach (int card in hand) {
			if (card > highest)
				highest = card;
		}
		return highest;
	}

	static List<int> Ints(object list)
	{
		List<int> ints = new List<int>();
		foreach (object o in (IList)list)
			ints.Add(System.Convert.ToInt32(o));
		return ints;
	}

	static Hashtable Event(int type)
	{
		Hashtable e = new Hashtable();
		e.Add("eventType", type);
		return e;
	}

	void SendEvent(Hashtable e)
	{
		for (int seat = 0; seat < 4; seat++) {
			if (_human[seat])
				SendTo(seat, "GotMultiEvent", e);
		}
	}

	/// <summary>
	/// The host's own seat gets the message directly; a remote seat gets it over its connection.
	/// </summary>
	void SendTo(int seat, string method, Hashtable message)
	{
		string json = MiniJSON.Json.Serialize(message);
		// The client's _tablePosition marks the host's seat, which gets the text through a direct
		// call.
		if (seat == _client._tablePosition) {
			if (method == "GotMultiEvent")
				_client.GotMultiEvent(json);
			else
				_client.GotOperationResponse(json);
		} else if (_connectionIds[seat] != -1) {
			_client.SendMessageToClient(_hostIds[seat], _connectionIds[seat], _channelIds[seat], method, json);
		}
	}
}
