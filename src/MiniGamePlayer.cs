using System.Collections.Generic;

/// <summary>
/// A fast opponent for the bots' simulated deals.
/// </summary>
public class MiniGamePlayer
{
	List<int> _cards;

	public MiniGamePlayer(List<int> cards)
	{
		_cards = new List<int>(cards);
	}

	public int getCardsLeft()
	{
		return _cards.Count;
	}

	public int[] getMove(List<int> moveToBeat, bool nextPlayerHasOneCard, int consecutivePass)
	{
		return new int[0];
	}
}
