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
	/// Achievements on the single-player table: the user's seat is dealt a chosen hand through a
	/// saved game, plays it, and the popups' animation events are called as the animation would.
	/// </summary>
	public class AchievementTests
	{
		[Fact]
		public void AThreeOfAKindShowsItsPopupOnceItsCoinsReachThePointsAndTheFlagIsKept()
		{
			NewRun(0);
			SaveGame(new int[] { 0, 1, 2 }, null);
			List<string> popups = new List<string>();
			string points = null;
			RunSteps(ThreeOfAKind(popups, text => points = text));
			Assert.Equal(new string[] { "Achievement.TheThree" }, popups.ToArray());
			Assert.Equal("1", points);

			// A restart: the flags (the last one in the int's top bit too) come back from the prefs file and light their places on the menu.
			AchievementManager.Instance().earnedAchievements(new int[] { 31 });
			AchievementManager._instance = null;
			EngineHost.Reset();
			Assert.Equal(1, PlayerPrefs.GetInt("Achievement0", 0) & 1);
			Assert.True(AchievementManager.Instance().hasEarned(0));
			Assert.True(AchievementManager.Instance().hasEarned(31));
			Assert.Contains("Achievement0", HostRun.Run("show AchievementPanel"));
		}

		IEnumerable<string> ThreeOfAKind(List<string> popups, Action<string> points)
		{
			yield return "scene LocalGamePlay2";
			// The single-player table hides the points (MultiServerConnector.Start); they are shown
			// here, as MultiServerConnector.OnDestroy does, to see the coins add to them.
			TopBarScript topBar = Find<TopBarScript>("1TopBar");
			topBar._showPoints = true;
			topBar.UpdatePoints(0);
			foreach (string card in new string[] { "D3", "C3", "H3", "PlayButton" })
				yield return "click " + card;
			popups.AddRange(Popups());
			yield return "call \"AchievementItem(Clone)\" CreateCoins";
			yield return "click \"AchievementItem(Clone)\"";
			yield return "click \"AchievementItem(Clone)\"";
			while (EngineHost.Find("Coin(Clone)", true))
			{
				yield return "call \"Coin(Clone)\" CoinArrives";
				yield return "call \"Coin(Clone)\" AnimationOver";
			}
			yield return "call \"AchievementItem(Clone)\" PowerUpChecker";
			yield return "call \"AchievementItem(Clone)\" DestoryMyself";
			yield return "wait 1";
			popups.AddRange(Popups());
			points(topBar.pointsScript._numberMesh.text);
		}

		[Fact]
		public void AnAchievementAlreadyEarnedShowsNoSecondPopup()
		{
			NewRun(1);
			SaveGame(new int[] { 0, 1, 2 }, null);
			List<string> popups = new List<string>();
			string output = RunSteps(PlayAndLook(new string[] { "D3", "C3", "H3" }, popups));
			Assert.Contains("\"cards\":[0,1,2]", output);
			Assert.Empty(popups);
		}

		[Fact]
		public void TwoAchievementsInOneMoveShowOneAfterTheOther()
		{
			NewRun(0);
			// Seat 3 left a full house of kings on the table; the user beats it with four 4s.
			SaveGame(new int[] { 4, 5, 6, 7, 8 }, new int[] { 40, 41, 42, 44, 45 });
			List<string> popups = new List<string>();
			RunSteps(PlayAndLook(new string[] { "D4", "C4", "H4", "S4", "D5" }, popups));
			Assert.Equal(new string[] { "Achievement.FourOfAKind", "Achievement.InYourFace" }, popups.ToArray());
		}

		/// <summary>Plays the cards, then records each popup and ends it, until none is left.</summary>
		IEnumerable<string> PlayAndLook(string[] cards, List<string> popups)
		{
			yield return "scene LocalGamePlay2";
			foreach (string card in cards)
				yield return "click " + card;
			yield return "click PlayButton";
			for (int i = 0; i < 3; i++)
			{
				yield return "wait 0.3";
				List<string> shown = Popups();
				popups.AddRange(shown);
				if (shown.Count > 0)
					yield return "call \"AchievementItem(Clone)\" DestoryMyself";
			}
		}

		/// <summary>The achievement keys of the popups now under the alert panel's holder.</summary>
		static List<string> Popups()
		{
			List<string> keys = new List<string>();
			foreach (AchievementItemScript item in Find<AlertPanel>("0Alert")._achievementHolder.GetComponentsInChildren<AchievementItemScript>())
				keys.Add(item._titleMesh.GetComponent<SmartLocalization.AlrilioLocalizeTextMesh>().localizedKey);
			return keys;
		}

		/// <summary>A fresh prefs file holding the given earned flags, and a fresh achievement manager.</summary>
		static void NewRun(int earned)
		{
			HostRun.NewPrefs();
			EngineHost.Reset();
			AchievementManager._instance = null;
			PlayerPrefs.SetInt("Achievement0", earned);
		}

		/// <summary>
		/// A saved hand where the user leads (or beats seat 3's table cards) holding the given cards;
		/// the rest are dealt in turn to seats 1 to 3, so no bot holds three of a kind.
		/// </summary>
		static void SaveGame(int[] userCards, int[] seat3Table)
		{
			List<object> hands = new List<object>();
			for (int seat = 0; seat < 4; seat++) hands.Add(new List<int>());
			List<int> user = (List<int>)hands[0];
			user.AddRange(userCards);
			for (int card = 51; user.Count < 13; card--)
				if (!user.Contains(card) && (seat3Table == null || Array.IndexOf(seat3Table, card) < 0)) user.Add(card);
			int next = 0;
			for (int card = 0; card < 52; card++)
				if (!user.Contains(card) && (seat3Table == null || Array.IndexOf(seat3Table, card) < 0))
					((List<int>)hands[1 + next++ % 3]).Add(card);
			HostRun.SaveGame(hands, new List<object> { null, null, null, seat3Table == null ? null : new List<int>(seat3Table) });
		}
	}
}
