/*
 * Big2 hand validation and comparison for cards encoded as integers 0–51, where card / 4 is the
 * rank and card % 4 is the suit. canPlay is the entry point. It handles an empty table and
 * passing, then scores both hands with the is* classifiers and compares the two numbers. Each
 * classifier returns -1 for no match, or a score in its own band: straights 116–155, flushes
 * 204–212, full houses 300–312, fours 400–412 and straight flushes 616–655. A plain integer
 * comparison therefore ranks five-card hands. Several classifiers call Array.Sort on the array
 * they are given, so callers see their arrays reordered.
 */
using UnityEngine;
using System;

public class Big2Rules {
	/// <summary>
	/// Result of canPlay; only Valid allows the move.
	/// </summary>
	public enum Big2ErrorCode {
		Valid,
		WaShiCannotPass,
		InvalidPokerHand,
		WrongNumberOfCards,
		CannotBeatMove,
	}


	/// <summary>
	/// A null or empty moveToBeat means the player leads freely. Otherwise a pass is allowed, the
	/// card counts must match and the move must score strictly higher. Singles compare raw values,
	/// so card 11 (5 of spades) beats card 10 (5 of hearts).
	/// </summary>
	public static Big2ErrorCode canPlay(int[] move, int[] moveToBeat)
	{
		if (moveToBeat == null || moveToBeat.Length == 0) {
			//Wa Shi Lei Ban Situation
			if (move.Length == 0)
				return Big2ErrorCode.WaShiCannotPass;
			// Leading still needs a recognised shape; 4 cards, or more than 5, fail here.
			if (ValidMove (move))
				return Big2ErrorCode.Valid;
			else
				return Big2ErrorCode.InvalidPokerHand;
		} 

		if (move.Length == 0)//Passing
			return Big2ErrorCode.Valid;

		// A pair can never answer a single, and so on for other counts.
		if (moveToBeat.Length != move.Length)
			return Big2ErrorCode.WrongNumberOfCards;
		

		//Other situation
		int moveToBeatScore = -1;
		int moveScore = -1;
		// Lengths without a case, and shapes that are not recognised, leave a score of -1, which
		// the strict comparison below always rejects.
		switch (move.Length) {
		case 0: //Passing
			return Big2ErrorCode.Valid;
		case 1:
			moveToBeatScore = moveToBeat [0];
			moveScore = move [0];
			break;
		// A pair scores its higher card value, so two pairs of equal rank are split by their top
		// suit.
		case 2:
			moveToBeatScore = isPair(moveToBeat);
			moveScore = isPair(move);
			break;
		case 3:
			moveToBeatScore = isThreeOfAKind(moveToBeat);
			moveScore = isThreeOfAKind(move);
			break;
		case 5:
			moveToBeatScore = scoreForFiveCards(moveToBeat);
			moveScore = scoreForFiveCards(move);
			//If both are flush check the individual card values
			if(moveToBeatScore == moveScore && moveScore > 200 && moveScore < 301)
			{
				// An equal score in this band comes from two flushes with the same top rank; two
				// full houses cannot share a triple rank. Both hands are sorted and compared rank
				// by rank, from the top card down.
				Array.Sort(moveToBeat);
				Array.Sort (move);
				for(int i = 4; i > -1; i--){
					int moveToBeatValue = getRank(moveToBeat[i]);
					int moveValue = getRank(move[i]);
					
					if(moveValue > moveToBeatValue)
						return Big2ErrorCode.Valid;
					else if(moveValue < moveToBeatValue)
						return Big2ErrorCode.CannotBeatMove;
				}
				
				// All five ranks are equal here, so the suit of the first card decides.
				int moveToBeatSuit = getSuit(moveToBeat[0]);
				int moveSuit = getSuit(move[0]);
				if(moveSuit > moveToBeatSuit)
					return Big2ErrorCode.Valid;
				else
					return Big2ErrorCode.CannotBeatMove;
			}
			break;
		}
		
		// Equal scores, including both -1, give CannotBeatMove.
		if (moveScore > moveToBeatScore)
			return Big2ErrorCode.Valid;
		else
			return Big2ErrorCode.CannotBeatMove;
	}

	/// <summary>
	/// Accepts an empty move, any single card, and recognised pairs, triples and five-card hands.
	/// The five-card checks may sort move in place.
	/// </summary>
	public static bool ValidMove(int[] move)
	{
		switch (move.Length) {
		case 0:
			return true;
		case 1:
			return true;
		case 2:
			return isPair(move) > -1;
		case 3:
			return isThreeOfAKind(move) > -1;
		case 4:
			return false;
		case 5:
			if(isStraight(move) > -1)
				return true;
			if(isFlush(move) > -1)
				return true;
			if(isFullHouse(move) > -1)
				return true;
			if(isFourOfAKind(move) > -1)
				return true;
			break;
		}
		return false;
	}

	public static int isPair(int[] move)
	{
		if (move.Length != 2)
			return -1;
		int card1 = move [0];
		int card2 = move [1];
		if (Big2Rules.getRank (card1) == Big2Rules.getRank (card2)) {
			if (card1 > card2)
				return card1;
			else
				return card2;
		}

		return -1;
	}

	public static int isThreeOfAKind(int[] move)
	{
		if (move.Length != 3)
			return -1;

		int firstCard = Big2Rules.getRank (move [0]);
		if (Big2Rules.getRank (move [1]) == firstCard && Big2Rules.getRank(move[2]) == firstCard)
			return firstCard;

		return -1;
	}

	/// <summary>
	/// Ranks run from 3 (0) to 2 (12). A run starting at J, Q or K (8–10) is rejected, so J-Q-K-A-2
	/// is not a straight.
	/// </summary>
	public static int isStraight(int[] move)
	{
		if(move.Length != 5)
			return -1;

		Array.Sort(move);

		int first = getRank(move[0]);
		// last keeps the full card value, not the rank, so two straights with the same top rank
		// are split by the suit of the top card.
		int last = move[4];

		if(first >= 8 && first <= 10)
			return -1;

		// A run starting at 3 may wrap through the 2: 3-4-5-6-2 sorts to ranks 0,1,2,3,12 and
		// A-2-3-4-5 sorts to ranks 0,1,2,11,12.
		if(first == 0)
		{
			if(getRank (move[1]) != 1)
				return -1;
			if(getRank (move[2]) != 2)
				return -1;
			int fourth = getRank (move[3]);
			int fifth = getRank (last);
			if(fourth == 3)
			{
				if(fifth == 4 || fifth == 12)
					return last + 100;
				else
					return -1;
			}
			else if(fourth == 11)
			{
				// A-2-3-4-5 gets 4 added. Its lowest score, with card 48 on top, is 152, which is
				// above the 151 maximum of any other straight.
				if(fifth == 12)
					return last + 4 + 100;
				else
					return -1;
			}
		}
		// Each sorted card must be exactly one rank above the card before it; a repeated rank
		// breaks the run.
		for(int i = 1; i < 5; i++)
		{
			int cardRank = getRank(move[i]);
			if(cardRank != first + i)
				return -1;
		}
		return last + 100;

	}

	//Returns > 200 if is a flush
	public static int isFlush(int[] move)
	{
		if(move.Length != 5)
			return -1;
		// The score is 200 plus the highest rank, with no suit in it; that is why canPlay breaks
		// ties between flushes itself.
		int suit = getSuit(move[0]);
		int highest = getRank(move[0]);
		for(int i = 1; i < 5; i++)
		{
			int card = move[i];
			if(suit != getSuit(card))
				return -1;
			if(getRank(card) > highest)
				highest = getRank(card);
		}
		return highest + 200;
	}

	/// <summary>
	/// Once sorted, the first two ranks match, the last two match, and the middle card joins one of
	/// those groups. The score is 300 plus the rank of the triple; ranks 0,0,2,2,2 give 302.
	/// </summary>
	public static int isFullHouse(int[] move)
	{
		if(move.Length != 5)
			return -1;

		Array.Sort(move);
		int first = getRank(move[0]);
		int last = getRank(move[4]);

		if(getRank(move[1]) != first)
			return -1;
		if(getRank (move[3]) != last)
			return -1;

		// The middle card always belongs to the triple.
		if(getRank(move[2]) == first || getRank(move[2]) == last)
			return getRank(move[2]) + 300;
		return -1;
	}

	/// <summary>
	/// Once sorted, four equal ranks fill either the first four or the last four slots; the score
	/// is 400 plus that rank.
	/// </summary>
	public static int isFourOfAKind(int[] move)
	{
		if(move.Length != 5)
			return -1;

		Array.Sort(move);
		int rank = getRank(move[0]);
		if(rank != getRank(move[1]))
		{
			//The Last 4 cards are the same
			rank = getRank(move[1]);
			for(int i = 2; i < 5; i++)
			{
				if(rank != getRank(move[i]))
					return -1;
			}
			return rank + 400;
		}

		if(rank == getRank(move[2]) && rank == getRank(move[3]))
			return rank + 400;
		
		return -1;
	}

	/// <summary>
	/// Adding 500 puts every straight flush (616 and up) above every four of a kind (412 at most).
	/// </summary>
	public static int isStraightFlush(int[] move)
	{
		if(move.Length != 5)
			return -1;
		int straightScore = isStraight(move);
		if(straightScore == -1)
			return -1;
		if(isFlush(move) == -1)
			return -1;
		
		return straightScore + 500;
	}

	/// <summary>
	/// Hand types are tried from strongest to weakest, so a straight flush is never scored as a
	/// plain flush or straight.
	/// </summary>
	public static int scoreForFiveCards(int[] move)
	{
		if(move.Length != 5)
			return -1;
		int score = -1;

		score = isStraightFlush(move);
		if(score > -1)
			return score;

		score = isFourOfAKind(move);
		if(score > -1)
			return score;

		score = isFullHouse(move);
		if(score > -1)
			return score;

		score = isFlush(move);
		if(score > -1)
			return score;

		score = isStraight(move);
		if(score > -1)
			return score;

		return -1;
	}

	/// <summary>
	/// 13 cards left gives 52, 11–12 are tripled (12 gives 36), 8–10 are doubled (9 gives 18), and
	/// 7 or fewer count once each.
	/// </summary>
	public static int scoreForCardsLeft(int left)
	{
		if (left == 13)
			return 52;
		else if(left > 10)
			return left*3;
		else if(left > 7)
			return left*2;
		else 
			return left;
	}

	public static int getRank(int card)
	{
		return card/4;
	}
	public static int getSuit(int card)
	{
		return card%4;
	}
	/// <summary>
	/// Expects sorted input, as isFullHouse leaves it. If the first and third cards share a rank,
	/// the triple comes first and the pair sits at the end; otherwise the pair comes first.
	/// </summary>
	public static int pairRankForFullHouse(int[] cards)
	{
		if(cards.Length != 5)
			return -1;
		if(getRank(cards[0]) == getRank (cards[2]))
			return getRank(cards[3]);
		else
			return getRank(cards[0]);

	}


}
