using System.Collections.Generic;

/// <summary>
/// A fast opponent for the bots' simulated deals: it leads its lowest single (its highest when the
/// next seat holds one card), beats a single, pair or triple with the lowest that does, and passes
/// otherwise. What it plays leaves its hand.
/// </summary>
public class MiniGamePlayer
{
	List<int> _cards;

	public MiniGamePlayer(List<int> cards)
	{
		_cards = new List<int>(cards);
		_cards.Sort();
	}

	public int getCardsLeft()
	{
		return _cards.Count;
	}

	public int[] getMove(List<int> moveToBeat, bool nextPlayerHasOneCard, int consecutivePass)
	{
		int[] move = new int[0];
		if (moveToBeat.Count == 0) {
			move = new int[] { nextPlayerHasOneCard ? _cards[_cards.Count - 1] : _cards[0] };
		} else if (moveToBeat.Count == 1) {
			if (nextPlayerHasOneCard && _cards[_cards.Count - 1] > moveToBeat[0])
				move = new int[] { _cards[_cards.Count - 1] };
			else
				move = Lowest(moveToBeat, 1);
		} else if (moveToBeat.Count <= 3) {
			move = Lowest(moveToBeat, moveToBeat.Count);
		}
		foreach (int card in move)
			_cards.Remove(card);
		return move;
	}

	/// <summary>
	/// The lowest run of equal-rank cards of that size that beats the move, or a pass.
	/// </summary>
	int[] Lowest(List<int> moveToBeat, int size)
	{
		int[] toBeat = moveToBeat.ToArray();
		for (int i = 0; i + size <= _cards.Count; i++) {
			int[] move = _cards.GetRange(i, size).ToArray();
			if (Big2Rules.getRank(move[0]) == Big2Rules.getRank(move[size - 1]) && Big2Rules.canPlay(move, toBeat) == Big2Rules.Big2ErrorCode.Valid)
				return move;
		}
		return new int[0];
	}
}
