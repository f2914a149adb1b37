using System.Collections.Generic;

/// <summary>
/// One candidate play: its cards and their Big2Rules score. The empty move (score -1) is a pass.
/// </summary>
public class Move
{
	public int[] _cards;
	public int _score;
	public bool _rubbish;
	public bool _rubbishPairForFullHouse;

	public Move(List<int> cards, int score)
	{
		_cards = cards.ToArray();
		_score = score;
	}

	public bool containsCard(int card)
	{
		return System.Array.IndexOf(_cards, card) >= 0;
	}
}
