/*
 * Runs the local user's seat on the client side: DealtHand, GotMove, RejectedMove, SendScore and
 * setCurrentGameState take the server's news, track the turn, move to beat and passes, and drive
 * the UI. SendMove sends the selected cards through the connector and disables play until GotMove
 * or RejectedMove answers. While it is the user's turn, Update runs a countdown that plays
 * automatically when time runs out. Achievements are checked on the user's own moves and wins.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The user's seat: drives UserPlayerUI, sends the selected cards and plays the move countdown.
/// An attempted move stays hidden until the server echoes it or rejects it.
/// </summary>
public class UserGamePlayer : GamePlayer
{
	/// <summary>
	/// True from SendMove until the echo or rejection; the countdown pauses meanwhile.
	/// </summary>
	bool _attempted;
	bool _countingDown;
	float _moveTime;
	float _timeLeft;
	/// <summary>
	/// Index into SelectNextAvailable's list; -1 so the first press takes index 0, and reset on
	/// every move.
	/// </summary>
	int _nextAvailable = -1;

	UserPlayerUI userUI { get { return (UserPlayerUI)playerInfoUI; } }

	void Update()
	{
		if (!_countingDown || _attempted)
			return;
		_timeLeft -= Time.deltaTime;
		playerInfoUI.SetCountDownPercentage(_timeLeft / _moveTime);
		if (_timeLeft > 0)
			return;
		// Out of time: a pass, or the lowest single when leading.
		StopMoveCountDown();
		DeselectAll();
		// When leading, the first card of myCards is played; otherwise the empty selection is a
		// pass.
		if (moveToBeat == null || moveToBeat.Length == 0)
			userUI.SelectMove(new int[] { myCards[0].cardValue });
		SendMove();
	}

	public override void DealtHand(int[] cards)
	{
		int[] sorted = (int[])cards.Clone();
		System.Array.Sort(sorted);
		myCards = new List<CardObject>(sorted.Length);
		foreach (int card in sorted)
			myCards.Add(new CardObject(card));
		for (int i = 0; i < 4; i++)
			cardsLeft[i] = sorted.Length;
		firstMove = true;
		moveToBeat = null;
		consecutivePass = 0;
		_attempted = false;
		// Card 0 is the lowest value, so in the first hand the user leads only if sorted[0] is 0;
		// otherwise the leader is unknown, -1, until a move arrives.
		if (lastWinner == -1)
			next = sorted[0] == 0 ? position : -1;
		else
			next = lastWinner;
		playerInfoUI.SetPlayedCards(null);
		playerInfoUI.SetCards(myCards.ToArray());
		if (IsMyTurn())
			EnablePlay();
		else
			playerInfoUI.DisablePlay();
	}

	public override void GotMove(int pos, int remaining, int[] cards, int[] achievementIds, int pointMultiplier)
	{
		// Kept before moveToBeat changes, for the beat-move achievement.
		int[] beaten = moveToBeat;
		firstMove = false;
		cardsLeft[pos] = remaining;
		_nextAvailable = -1;
		if (cards.Length == 0) {
			consecutivePass++;
			if (consecutivePass == 3) {
				consecutivePass = 0;
				moveToBeat = null;
			}
		} else {
			consecutivePass = 0;
			moveToBeat = cards;
		}
		next = (pos + 1) % 4;
		if (pos == position) {
			foreach (int card in cards)
				myCards.Remove(new CardObject(card));
			_attempted = false;
			StopMoveCountDown();
			playerInfoUI.SetCards(myCards.ToArray());
			SetPlayedCards(cards);
			EarnAchievement(AchievementManager.Instance().checkForMoveAchievement(cards), pointMultiplier);
			EarnAchievement(AchievementManager.Instance().checkForBeatMoveAchievement(cards, beaten), pointMultiplier);
		} else if ((position - pos + 4) % 4 == 1) {
			SetPlayedCards(null);
		}
		if (remaining == 0) {
			next = -1;
			// Recorded so the next DealtHand gives the lead to this winner.
			lastWinner = pos;
			StopMoveCountDown();
			playerInfoUI.DisablePlay();
		} else if (IsMyTurn()) {
			EnablePlay();
		}
	}

	public override void RejectedMove(bool shouldResend, string reason)
	{
		_attempted = false;
		playerInfoUI.UnhideAttemptedMove();
		ShowToast("Move rejected", reason);
		if (IsMyTurn())
			playerInfoUI.EnablePlay();
	}

	public override void SendScore(int[] scores, int[] cards, int[] achievementIds, float[] scoreMultiplier, float[] scoreInsurance, int pointMultiplier, bool didNotDingDai)
	{
		base.SendScore(scores, cards, achievementIds, scoreMultiplier, scoreInsurance, pointMultiplier, didNotDingDai);
		if (scores[position] > 0) {
			playerInfoUI.ShowPlayerWin(this, cards, scores[position], 0, achievementIds, scoreMultiplier[position], pointMultiplier);
			EarnAchievement(AchievementManager.Instance().checkForStreakAchievement(streak), pointMultiplier);
			EarnAchievement(AchievementManager.Instance().checkForScoreAchievement(scores, position), pointMultiplier);
		} else {
			// players is indexed from the user: with position 2 and lastWinner 1, the winner is
			// index 3 and the seat before, absolute seat 0, is index 2.
			GamePlayer winner = _connector.players[(lastWinner - position + 4) % 4];
			GamePlayer seatBefore = _connector.players[(lastWinner - position + 3) % 4];
			playerInfoUI.ShowOtherPlayerWin(winner, cards, scores[position], 0, achievementIds, scoreMultiplier[position], scoreInsurance[position], didNotDingDai, seatBefore);
		}
	}

	public override void setCurrentGameState(int position, int next, int[] cardsLeft, int[] moveToBeat, int consecutivePass, int[] cards, int lastWinner, int[] tableCards)
	{
		base.setCurrentGameState(position, next, cardsLeft, moveToBeat, consecutivePass, cards, lastWinner, tableCards);
		_attempted = false;
		playerInfoUI.SetCards(myCards.ToArray());
		// Play is never enabled once the connector reports the game over.
		if (IsMyTurn() && !_connector.gameOver)
			EnablePlay();
		else
			playerInfoUI.DisablePlay();
	}

	/// <summary>
	/// An achievement not yet earned is saved, shown and lit on the top bar's panel; -1 is none.
	/// </summary>
	void EarnAchievement(int id, int pointMultiplier)
	{
		AchievementManager manager = AchievementManager.Instance();
		// -1 or an achievement already earned does nothing.
		if (id < 0 || manager.hasEarned(id))
			return;
		manager.earnedAchievements(new int[] { id });
		playerInfoUI.ShowAchievement(manager.getAchievements()[id], 0, pointMultiplier);
		GameObject topBar = GameObject.Find("1TopBar");
		if (topBar)
			topBar.GetComponent<TopBarScript>().SetAchievementEarned(id, true);
	}

	public void ShowToast(string title, string message)
	{
		userUI.ShowToast(title, message);
	}

	public void resetGameState()
	{
		next = -1;
		lastWinner = -1;
		moveToBeat = null;
		consecutivePass = 0;
		firstMove = true;
		_attempted = false;
		StopMoveCountDown();
		playerInfoUI.DisablePlay();
	}

	public void ClearHand()
	{
		myCards.Clear();
		playerInfoUI.SetCards(new CardObject[0]);
	}

	/// <summary>
	/// Selects the next playable combination of the hand, singles first.
	/// </summary>
	public void SelectNextAvailable()
	{
		List<int[]> moves = new List<int[]>();
		// Leading lists sizes 1, 2, 3 and 5; otherwise only the size of the move to beat.
		foreach (int size in new int[] { 1, 2, 3, 5 }) {
			if (moveToBeat == null || moveToBeat.Length == 0 || moveToBeat.Length == size)
				AddMoves(size, 0, new List<int>(), moves);
		}
		if (moves.Count == 0)
			return;
		// With three moves, presses select 0, 1, 2, then 0 again.
		_nextAvailable = (_nextAvailable + 1) % moves.Count;
		userUI.SelectMove(moves[_nextAvailable]);
	}

	/// <summary>
	/// Tries every combination of size cards in myCards order, so 13 cards and size 5 mean 1287
	/// calls to canPlay.
	/// </summary>
	void AddMoves(int size, int from, List<int> picked, List<int[]> moves)
	{
		if (picked.Count == size) {
			int[] move = picked.ToArray();
			// The first play of the first hand must include card 0.
			if (Big2Rules.canPlay((int[])move.Clone(), moveToBeat) == Big2Rules.Big2ErrorCode.Valid && (!firstMove || lastWinner != -1 || picked.Contains(0)))
				moves.Add(move);
			return;
		}
		for (int i = from; i < myCards.Count; i++) {
			picked.Add(myCards[i].cardValue);
			AddMoves(size, i + 1, picked, moves);
			picked.RemoveAt(picked.Count - 1);
		}
	}

	public void DeselectAll()
	{
		playerInfoUI.DeselectAll();
	}

	/// <summary>
	/// Locks or unlocks the selected cards; locked cards sort first.
	/// </summary>
	public void UpdateLocks()
	{
		foreach (CardObject card in myCards) {
			if (card.selected)
				card.SetLock(!card.cardlock);
		}
		userUI.SortCards();
	}

	public void ToggleSort()
	{
		userUI.ToggleSort();
	}

	public bool IsMyTurn()
	{
		return next == position;
	}

	public bool AttemptedMove()
	{
		return _attempted;
	}

	/// <summary>
	/// Sends the selected cards in ascending order; nothing selected is a pass.
	/// </summary>
	public void SendMove()
	{
		List<int> selected = new List<int>();
		foreach (CardObject card in myCards) {
			if (card.selected)
				selected.Add(card.cardValue);
		}
		int[] cards = selected.ToArray();
		System.Array.Sort(cards);
		// Set before sending, so a reply arriving during sendMove and clearing it is not undone.
		_attempted = true;
		playerInfoUI.DisablePlay();
		playerInfoUI.HideAttemptedMove(cards);
		_connector.sendMove(position, cards);
	}

	public virtual void EnablePlay()
	{
		playerInfoUI.EnablePlay();
		// The first move of a deal gets firstMoveTime, later ones oneMoveTime.
		_moveTime = firstMove ? _connector.firstMoveTime : _connector.oneMoveTime;
		_timeLeft = _moveTime;
		_countingDown = true;
		playerInfoUI.ShowCountDown();
		playerInfoUI.SetCountDownPercentage(1);
	}

	public void StopMoveCountDown()
	{
		_countingDown = false;
		playerInfoUI.HideCountDown();
	}
}
