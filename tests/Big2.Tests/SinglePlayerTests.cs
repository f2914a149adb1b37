/*
 * Drives the single-player table through scripted steps: each test builds an iterator of command
 * strings that HostRun.RunSteps carries out in order. Because the commands are yielded one at a
 * time, the code between yields reads the live scene objects, such as the user's seat and the
 * connector, after the previous command has run. It uses what it reads to choose its next command.
 * Tests that need a fixed deal write a save with SaveDealtHand before the scene loads. The
 * mini-player test needs no scene: four MiniGamePlayer instances play each other and Big2Rules
 * checks every move.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

using static Big2.Tests.HostRun;

namespace Big2.Tests
{
	/// <summary>
	/// The single-player table on the host: the user's seat is played through its cards and
	/// buttons while the bots (level 0) answer.
	/// </summary>
	public class SinglePlayerTests
	{
		[Fact]
		public void AWholeHandIsPlayedAndScoredUnderATitleInTheSavedLanguage()
		{
			// The counters checked at the end are compared with exact values, so each run starts
			// from new preferences.
			HostRun.NewPrefs();
			PreferenceHelper.SaveLanguageKey("zh-HK");
			int[] lastRow = null;
			string output = RunSteps(WholeHand(row => lastRow = row));
			Assert.NotNull(lastRow);
			// The row holds one score per seat, and the four scores must sum to zero.
			Assert.Equal(0, lastRow[0] + lastRow[1] + lastRow[2] + lastRow[3]);
			Assert.Contains("\"eventType\":110", output);
			Assert.Matches("WinTitle \"[^\"]*贏咗", output);
			Assert.Equal(1, PreferenceHelper.GetLocalPlayed());
			Assert.Equal(lastRow[0], PreferenceHelper.GetLocalScore());
			// A win is counted only when the user's seat scored above zero; for example, a row of
			// 12, -4, -3, -5 adds one win.
			Assert.Equal(lastRow[0] > 0 ? 1 : 0, PreferenceHelper.GetLocalWin());
		}

		/// <summary>
		/// The callback receives the score row once the hand is over.
		/// </summary>
		IEnumerable<string> WholeHand(Action<int[]> scored)
		{
			yield return "scene LocalGamePlay2";
			yield return "call ScoreCard Ready";
			MultiServerConnector connector = Find<MultiServerConnector>("MultiServerConnector");
			UserGamePlayer user = Find<UserGamePlayer>("UserPlayer");
			int rows = connector.scoreList.Count;
			// The 3000-step cap keeps the loop finite if the hand never ends, and each wait uses
			// up one step.
			for (int step = 0; step < 3000 && !connector.gameOver; step++)
			{
				// Waits while a bot is to move, a move is already in flight, or the play button
				// isn't shown, so a card is clicked only when the user's move can be made.
				if (!user.IsMyTurn() || user.AttemptedMove() || !GameObject.Find("PlayButton"))
				{
					yield return "wait 0.1";
					continue;
				}
				// Only singles are led or beaten; Lowest decides which card.
				int card = Lowest(user.myCards, user.moveToBeat);
				if (card < 0)
				{
					yield return "click PassButton";
					continue;
				}
				// Selects the card by its prefab name, then confirms with the play button.
				yield return "click " + new CardObject(card).getPrefabName();
				yield return "click PlayButton";
			}
			// The hand's row comes with event 110, after the last move has set gameOver.
			for (int step = 0; step < 100 && connector.scoreList.Count == rows; step++)
				yield return "wait 0.1";
			// Takes the newest row, which the wait above leaves as this hand's row unless all 100
			// waits pass first.
			scored(connector.scoreList[connector.scoreList.Count - 1]);
			yield return "show ScoreCard";
		}

		/// <summary>The lowest card that leads or beats a single, or -1 for a pass.</summary>
		static int Lowest(List<CardObject> hand, int[] moveToBeat)
		{
			// Returns the first card in hand order that qualifies. With nothing to beat, that
			// first card leads. Against a single such as {20}, with values 5, 22, 30, it returns
			// 22. Against two or more cards nothing qualifies, and the result is -1, a pass.
			foreach (CardObject card in hand)
				if (moveToBeat == null || moveToBeat.Length == 0 || (moveToBeat.Length == 1 && card.cardValue > moveToBeat[0]))
					return card.cardValue;
			return -1;
		}

		[Fact]
		public void BadMovesAreRejectedWithTheirReasonAndTheCardsComeBack()
		{
			HostRun.NewPrefs();
			// Writes a fixed deal before the scene loads, so the user holds known cards and leads.
			SaveDealtHand();
			List<string> toasts = new List<string>();
			List<int> handSizes = new List<int>();
			RunSteps(BadMoves(toasts, handSizes));
			Assert.Equal(3, toasts.Count);
			Assert.Contains("No 3 of D", toasts[0]);
			Assert.Contains("InvalidPokerHand", toasts[1]);
			Assert.Contains("Not his turn", toasts[2]);
			// Both refused plays leave 13 cards. After the accepted 3 of diamonds the hand holds
			// 12, with the refused D5 back among them.
			Assert.Equal(new int[] { 13, 13, 12 }, handSizes.ToArray());
		}

		IEnumerable<string> BadMoves(List<string> toasts, List<int> handSizes)
		{
			yield return "scene LocalGamePlay2";
			UserPlayerUI ui = Find<UserPlayerUI>("UserPlayerUI");
			UserGamePlayer user = Find<UserGamePlayer>("UserPlayer");
			Assert.True(user.IsMyTurn());
			// The first move without the 3 of diamonds.
			yield return "click D4";
			yield return "click PlayButton";
			// Each reason is read from the alert straight after its click, before a later command
			// can replace it.
			toasts.Add(ui._inGameAlert._message.text);
			handSizes.Add(ui._cardObjects.Count);
			// Two cards that are no pair.
			yield return "click D3";
			yield return "click D4";
			yield return "click PlayButton";
			toasts.Add(ui._inGameAlert._message.text);
			handSizes.Add(ui._cardObjects.Count);
			// The 3 of diamonds is played; the next card goes out while bot 1 thinks.
			yield return "click D3";
			yield return "click PlayButton";
			yield return "click D5";
			// Sends the move through SendMove rather than the button, while the seat is off turn.
			yield return "call UserPlayer SendMove";
			Assert.False(user.IsMyTurn());
			toasts.Add(ui._inGameAlert._message.text);
			handSizes.Add(ui._cardObjects.Count);
		}

		[Fact]
		public void TheMiniPlayerAlwaysPlaysLegallyAndLeadsOnAClearTable()
		{
			// Plays 200 random deals, each until one seat empties its hand.
			for (int deal = 0; deal < 200; deal++)
			{
				int[,] hands = new DeckOfCards().getHands(4, 13);
				MiniGamePlayer[] minis = new MiniGamePlayer[4];
				List<int>[] held = new List<int>[4];
				for (int seat = 0; seat < 4; seat++)
				{
					held[seat] = new List<int>();
					for (int i = 0; i < 13; i++) held[seat].Add(hands[seat, i]);
					minis[seat] = new MiniGamePlayer(held[seat]);
				}
				List<int> toBeat = new List<int>();
				int pass = 0, pos = 0;
				while (true)
				{
					int before = minis[pos].getCardsLeft();
					// Passes whether the next seat holds one card, and the number of passes since
					// the last play, e.g. 2 after two seats passed.
					int[] move = minis[pos].getMove(toBeat, minis[(pos + 1) % 4].getCardsLeft() == 1, pass);
					// A pass is not allowed on a clear table.
					if (toBeat.Count == 0) Assert.NotEmpty(move);
					// canPlay gets a copy, so move stays exactly as returned for the count and
					// hand checks below.
					Assert.Equal(Big2Rules.Big2ErrorCode.Valid, Big2Rules.canPlay((int[])move.Clone(), toBeat.ToArray()));
					Assert.Equal(before - move.Length, minis[pos].getCardsLeft());
					// Each card must come from this seat's hand; Remove fails on a card the seat
					// doesn't hold, or on a second copy of one.
					foreach (int card in move) Assert.True(held[pos].Remove(card));
					if (move.Length == 0)
					{
						// Three passes in a row clear the table, so the next seat leads.
						if (++pass == 3) { pass = 0; toBeat.Clear(); }
					}
					else
					{
						pass = 0;
						toBeat = new List<int>(move);
						// The hand ends on the play that empties a seat.
						if (minis[pos].getCardsLeft() == 0) break;
					}
					pos = (pos + 1) % 4;
				}
			}
		}

		[Fact]
		public void ASavedHandResumesWithTheSameHandAndTurn()
		{
			HostRun.NewPrefs();
			List<int[]> hands = new List<int[]>();
			List<string> tables = new List<string>();
			RunSteps(SaveAndResume(hands, tables));
			Assert.Equal(2, hands.Count);
			Assert.Equal(hands[0], hands[1]);
			Assert.Equal(tables[0], tables[1]);
		}

		IEnumerable<string> SaveAndResume(List<int[]> hands, List<string> tables)
		{
			yield return "scene LocalGamePlay2";
			yield return "call ScoreCard Ready";
			// Waits up to 100 × 0.1 s for the user's turn, so the save is taken with the user to
			// move.
			for (int step = 0; step < 100 && !Find<UserGamePlayer>("UserPlayer").IsMyTurn(); step++)
				yield return "wait 0.1";
			// The second run reloads the scene and is expected to resume from this save.
			yield return "call MultiServerConnector SaveGame";
			for (int run = 0; run < 2; run++)
			{
				UserGamePlayer user = Find<UserGamePlayer>("UserPlayer");
				MultiServerConnector connector = Find<MultiServerConnector>("MultiServerConnector");
				Assert.True(user.IsMyTurn());
				Assert.Equal(0, connector.next);
				Assert.NotNull(GameObject.Find("PlayButton"));
				List<int> hand = new List<int>();
				foreach (CardObject card in user.myCards) hand.Add(card.cardValue);
				hands.Add(hand.ToArray());
				// A clear table is a lead however it was reached.
				tables.Add(Cards(connector.moveToBeat) + "/" + (connector.moveToBeat == null ? 0 : connector.consecutivePass) + "/" + Cards(user.moveToBeat));
				// Only the first run reloads, giving one snapshot before the reload and one after.
				if (run == 0) yield return "scene LocalGamePlay2";
			}
		}

		static string Cards(int[] cards)
		{
			// Null and empty both print as "-"; {3, 7} gives "3,7".
			return cards == null || cards.Length == 0 ? "-" : string.Join(",", cards);
		}

		/// <summary>A saved first hand: seat s holds the cards of suit s, and the user leads.</summary>
		static void SaveDealtHand()
		{
			EngineHost.Reset();
			List<object> hands = new List<object>();
			List<object> table = new List<object>();
			for (int seat = 0; seat < 4; seat++)
			{
				List<int> hand = new List<int>();
				// Seat s gets every fourth value from s: 13 cards, e.g. seat 1 holds 1, 5, 9 … 49.
				for (int card = seat; card < 52; card += 4) hand.Add(card);
				hands.Add(hand);
				table.Add(null);
			}
			HostRun.SaveGame(hands, table);
		}
	}
}
