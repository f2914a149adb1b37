/*
 * Checks Big2Rules.canPlay and isStraight on hand-built cards, and the shuffle of DeckOfCards. The
 * assembly attribute turns off parallel test runs for the whole test assembly. As a result, tests
 * that share static state, such as PlayerPrefs or environment variables, run one at a time.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Big2.Tests
{
	public class Big2RulesTests
	{
		/// <summary>
		/// A card is rank * 4 + suit, with ranks 0 to 12 and suits 0 to 3. For example, C(0, 0) is
		/// 0, C(4, 3) is 19 and C(12, 3) is 51.
		/// </summary>
		static int C(int rank, int suit) { return rank * 4 + suit; }

		[Fact]
		public void LeadTakesAnyValidHandButNoPass()
		{
			// Both a null and an empty table count as a lead. Passing on a lead is refused, a pair
			// of two ranks is no hand, and four of a kind on its own is not a valid hand.
			Assert.Equal(Big2Rules.Big2ErrorCode.Valid, Big2Rules.canPlay(new[] { C(0, 0) }, null));
			Assert.Equal(Big2Rules.Big2ErrorCode.Valid, Big2Rules.canPlay(new[] { C(4, 0), C(4, 3) }, new int[0]));
			Assert.Equal(Big2Rules.Big2ErrorCode.WaShiCannotPass, Big2Rules.canPlay(new int[0], new int[0]));
			Assert.Equal(Big2Rules.Big2ErrorCode.InvalidPokerHand, Big2Rules.canPlay(new[] { C(4, 0), C(5, 3) }, null));
			Assert.Equal(Big2Rules.Big2ErrorCode.InvalidPokerHand, Big2Rules.canPlay(new[] { C(1, 0), C(1, 1), C(1, 2), C(1, 3) }, null));
		}

		[Fact]
		public void PassOnATableAndWrongCardCount()
		{
			int[] pair = { C(4, 0), C(4, 1) };
			// An empty move on a table is a pass, and it is accepted.
			Assert.Equal(Big2Rules.Big2ErrorCode.Valid, Big2Rules.canPlay(new int[0], pair));
			Assert.Equal(Big2Rules.Big2ErrorCode.WrongNumberOfCards, Big2Rules.canPlay(new[] { C(9, 0) }, pair));
			Assert.Equal(Big2Rules.Big2ErrorCode.CannotBeatMove, Big2Rules.canPlay(new[] { C(4, 2), C(4, 3) }, new[] { C(5, 0), C(5, 1) }));
			// Same rank, higher suit: 51 beats 50, so suit breaks a tie between equal ranks.
			Assert.Equal(Big2Rules.Big2ErrorCode.Valid, Big2Rules.canPlay(new[] { C(12, 3) }, new[] { C(12, 2) }));
		}

		[Fact]
		public void FiveCardRanking()
		{
			int[] plain = { C(3, 0), C(4, 1), C(5, 2), C(6, 3), C(7, 0) };
			int[] withTwo = { C(0, 0), C(1, 1), C(2, 2), C(3, 3), C(12, 0) };
			int[] withAceTwo = { C(0, 1), C(1, 1), C(2, 2), C(11, 3), C(12, 1) };
			// Clones keep the shared arrays as built for the calls after this one. A straight
			// holding a 2 (rank 12) ranks above ranks 3 to 7, and the A-2 run (ranks 0, 1, 2, 11,
			// 12) beats it.
			Assert.True(Big2Rules.isStraight((int[])withTwo.Clone()) > Big2Rules.isStraight((int[])plain.Clone()));
			Assert.Equal(Big2Rules.Big2ErrorCode.Valid, Big2Rules.canPlay(withAceTwo, withTwo));
			// Ranks 9, 10, 11, 12 and 0 would wrap past rank 12, and that is not a straight.
			Assert.Equal(-1, Big2Rules.isStraight(new[] { C(9, 0), C(10, 1), C(11, 2), C(12, 3), C(0, 0) }));

			int[] flushLow = { C(2, 1), C(4, 1), C(6, 1), C(8, 1), C(10, 1) };
			int[] flushHigh = { C(2, 0), C(4, 0), C(7, 0), C(8, 0), C(10, 0) };
			// Both flushes top out at rank 10. flushHigh wins with a 7 against a 6, although its
			// suit 0 is below suit 1.
			Assert.Equal(Big2Rules.Big2ErrorCode.Valid, Big2Rules.canPlay((int[])flushHigh.Clone(), (int[])flushLow.Clone()));
			Assert.Equal(Big2Rules.Big2ErrorCode.CannotBeatMove, Big2Rules.canPlay((int[])flushLow.Clone(), (int[])flushHigh.Clone()));

			int[] fullHouse = { C(12, 0), C(12, 1), C(12, 2), C(11, 0), C(11, 1) };
			int[] four = { C(0, 0), C(0, 1), C(0, 2), C(0, 3), C(5, 0) };
			int[] straightFlush = { C(0, 2), C(1, 2), C(2, 2), C(3, 2), C(4, 2) };
			// The order is straight flush over four of a kind over full house over flush. Four 0s
			// with a kicker beat a full house of 12s.
			Assert.Equal(Big2Rules.Big2ErrorCode.Valid, Big2Rules.canPlay(fullHouse, flushHigh));
			Assert.Equal(Big2Rules.Big2ErrorCode.Valid, Big2Rules.canPlay(four, fullHouse));
			Assert.Equal(Big2Rules.Big2ErrorCode.Valid, Big2Rules.canPlay(straightFlush, four));
			Assert.Equal(Big2Rules.Big2ErrorCode.CannotBeatMove, Big2Rules.canPlay(four, straightFlush));
		}

		[Fact]
		public void ADealLeavesNoCardBesideItsNeighbourMoreOftenThanChance()
		{
			// Card i + 1 lands at deck position i once in 52 deals by chance; 10000 deals give about 9800 such pairs.
			int pairs = 0;
			for (int deal = 0; deal < 10000; deal++)
			{
				// One hand of 52 cards, so deck[0, i] is deck position i.
				int[,] deck = new DeckOfCards().getHands(1, 52);
				for (int i = 0; i < 51; i++) if (deck[0, i] == i + 1) pairs++;
			}
			// A deal that left the deck in order would add 51 pairs each time, about 510000 in
			// all.
			Assert.InRange(pairs, 8800, 10800);
		}
	}
}
