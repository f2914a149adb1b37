/*
 * Keeps one seat's game state (position, identity, running score and streak, hand, cards left per
 * seat) and mirrors each change to its optional PlayerUIInterface view. Server events reach it
 * through the virtual methods: SendScore adds the round's weighted points, GotMove records a
 * seat's remaining cards and shows only this seat's own plays, and setCurrentGameState replaces
 * the whole state at once. DealtHand and RejectedMove do nothing here, so derived seats supply
 * that handling. Every view call is guarded, so a seat with no view still tracks its state.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A seat at the table and its view. Opponent seats are plain GamePlayers; the user's seat and the
/// bots derive from it. Cards left are kept per absolute seat.
/// </summary>
public class GamePlayer : MonoBehaviour
{
	/// <summary>
	/// -1 means no seat. SetGamePlayerInfo sets it back to -1 when the seat empties, and
	/// SetCardsLeft then does nothing.
	/// </summary>
	public int position = -1;
	public string alias;
	public int score;
	public int played;
	public int streak;
	public Sprite sprite;
	public bool connected;
	public bool isBot;

	public List<CardObject> myCards = new List<CardObject>(13);
	public CardObject[] justPlayed = new CardObject[0];
	public int[] cardsLeft = new int[4];
	public int next;
	public int lastWinner = -1;
	public bool firstMove;
	public int[] moveToBeat = new int[0];
	public int consecutivePass;

	public PlayerUIInterface playerInfoUI;
	protected ServerConnector _connector;

	public void setConnector(ServerConnector c)
	{
		_connector = c;
	}

	public virtual void DealtHand(int[] cards)
	{
	}

	/// <summary>
	/// The arrays are indexed by seat, so position must be 0..3 here. A positive score is scaled by
	/// this seat's multiplier and extends the streak; zero or less is scaled by its insurance and
	/// resets the streak. Example: 10 × 1.5 adds 15, and -8 × 0.5 adds -4. The cast truncates
	/// toward zero, so 7 × 1.5 adds 10.
	/// </summary>
	public virtual void SendScore(int[] scores, int[] cards, int[] achievementIds, float[] scoreMultiplier, float[] scoreInsurance, int pointMultiplier, bool didNotDingDai)
	{
		if (scores[position] > 0)
		{
			score += (int)(scores[position] * scoreMultiplier[position]);
			streak++;
		}
		else
		{
			score += (int)(scores[position] * scoreInsurance[position]);
			streak = 0;
		}
		played++;
		if (playerInfoUI)
			playerInfoUI.SetScoreAndRounds(score, played, streak);
	}

	public virtual void GotTable(string tablename, int position)
	{
		this.position = position;
	}

	public virtual void GotMove(int pos, int remaining, int[] cards, int[] achievementIds, int pointMultiplier)
	{
		// The count is stored for whichever seat moved.
		cardsLeft[pos] = remaining;
		if (pos == position)
		{
			SetPlayedCards(cards);
			UpdateCardsLeft();
		}
	}

	public virtual void RejectedMove(bool shouldResend, string reason)
	{
	}

	public virtual void setCurrentGameState(int position, int next, int[] cardsLeft, int[] moveToBeat, int consecutivePass, int[] cards, int lastWinner, int[] tableCards)
	{
		this.position = position;
		this.next = next;
		this.lastWinner = lastWinner;
		// A null move to beat becomes an empty one.
		this.moveToBeat = moveToBeat ?? new int[0];
		this.consecutivePass = consecutivePass;
		this.cardsLeft = (int[])cardsLeft.Clone();
		// The hand is sorted ascending by card value on a copy, which leaves the caller's array
		// untouched.
		int[] sorted = (int[])cards.Clone();
		System.Array.Sort(sorted);
		myCards = new List<CardObject>(13);
		foreach (int c in sorted)
			myCards.Add(new CardObject(c));
		// The four counts sum to 52 only before any card is played, so the next move opens the
		// round.
		firstMove = cardsLeft[0] + cardsLeft[1] + cardsLeft[2] + cardsLeft[3] == 52;
		SetPlayedCards(tableCards);
	}

	public void SetGamePlayerInfo(MultiPeerClientInterface.UserInfo info)
	{
		connected = info.connected;
		isBot = info.isBot;
		// A disconnected seat loses its position.
		if (!info.connected)
			position = -1;
		alias = info.alias;
		score = info.score;
		played = info.played;
		sprite = info.sprite;
		if (playerInfoUI)
			playerInfoUI.SetPlayerInfo(this);
	}

	public void SetGamePlayerInfo(Big2PhotonClient.UserInfo info)
	{
		// This info has no connected flag; a null uid marks the seat as empty.
		connected = info.uid != null;
		if (info.uid == null)
			position = -1;
		alias = info.alias;
		score = info.score;
		played = info.played;
		sprite = info.sprite;
		if (playerInfoUI)
			playerInfoUI.SetPlayerInfo(this);
	}

	public void SetMessage(string message)
	{
		if (playerInfoUI)
			playerInfoUI.SetMessage(message);
	}

	public void SetCardsLeft(int count)
	{
		if (position >= 0 && count >= 0)
			cardsLeft[position] = count;
	}

	public void SetPlayedCards(int[] cards)
	{
		if (playerInfoUI)
			playerInfoUI.SetPlayedCards(cards);
	}

	public void SetScoreAndRound(int score, int round, int streak)
	{
		this.score = score;
		this.played = round;
		this.streak = streak;
		if (playerInfoUI)
			playerInfoUI.SetScoreAndRounds(score, round, streak);
	}

	public void SetSprite(Sprite s)
	{
		sprite = s;
		if (playerInfoUI)
			playerInfoUI.SetPlayerInfo(this);
	}

	public void SetDisconnected()
	{
		connected = false;
	}

	public void SetReconnected()
	{
		connected = true;
	}

	protected void UpdateCardsLeft()
	{
	}
}
