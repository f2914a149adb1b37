using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Big2.Tests
{
	public class MenuTests
	{
		/// <summary>Host commands, with checks (Actions) run in between as the host reads its input.</summary>
		static bool Active(string name) { return GameObject.Find(name) != null; }

		[Fact]
		public void ZhHkReTextsTheMenuAndIsChosenAtTheNextStart()
		{
			HostRun.NewPrefs();
			// The first wait lets the menu load before the first click.
			string first = HostRun.Run("wait 0.5", "click SettingsButton", "call SubMenu ShowLeftBar", "show SubMenu", "click HongKong", "show SubMenu");
			Assert.Contains("LanguageLabel \"Language\"", first);
			Assert.Contains("LanguageLabel \"語言\"", first);
			Assert.Equal("zh-HK", PreferenceHelper.GetLanguageKey());
			// This run keeps the prefs of the first, so it starts in the stored zh-HK.
			string second = HostRun.Run("wait 0.5", "show StatsButton");
			Assert.Contains("StatsButtonLabel \"成績\"", second);
		}

		[Fact]
		public void SecondAlertShowsAfterTheFirstIsDismissed()
		{
			HostRun.NewPrefs();
			string output = HostRun.Run("wait 0.5",
				(Action)(() => { AlertPanel.Instance().addAlert("Alert.ServerError", "Alert.LostConnectionWithServer", "Alert.OK"); AlertPanel.Instance().addAlert("Alert.ConnectionError", "Alert.SomeoneGotDisconnectedFromTable", "Alert.OK"); }),
				"show 0Alert", "click 0AlertButton(Clone)", "wait 0.5", "show 0Alert",
				(Action)(() => Assert.True(AlertPanel.Instance().isAlertShowing())),
				"click 0AlertButton(Clone)", "wait 0.5",
				(Action)(() => Assert.False(AlertPanel.Instance().isAlertShowing())));
			// Splits on the echoed clicks: parts[0] is before the first dismiss, parts[1] is
			// between the two.
			string[] parts = output.Split("> click");
			Assert.Contains("AlertTitle \"Server error\"", parts[0]);
			Assert.Contains("AlertTitle \"Connection error\"", parts[0]);
			Assert.DoesNotContain("Server error", parts[1]);
			Assert.Contains("AlertTitle \"Connection error\"", parts[1]);
			Assert.Contains("AlertButtonText \"OK\"", parts[1]);
		}

		[Fact]
		public void MuteFadesTheMusicToZeroAndUnmuteBack()
		{
			HostRun.NewPrefs();
			Func<float> volume = () => GameObject.Find("0Music").GetComponent<AudioSource>().volume;
			// The fade takes more than 0.3 s and at most 1.3 s each way; the mute flag is stored
			// right at the click.
			HostRun.Run("wait 0.5",
				(Action)(() => Assert.Equal(1f, volume())),
				"click MuteButton", "wait 0.3",
				(Action)(() => { Assert.InRange(volume(), 0.01f, 0.99f); Assert.True(PreferenceHelper.GetMute()); }),
				"wait 1",
				(Action)(() => Assert.Equal(0f, volume())),
				"click MuteButton", "wait 1.2",
				(Action)(() => { Assert.Equal(1f, volume()); Assert.False(PreferenceHelper.GetMute()); }));
		}

		[Fact]
		public void MenuButtonShowsItsSubmenuAndHomeButtonHidesIt()
		{
			HostRun.NewPrefs();
			Func<bool> showing = () => GameObject.Find("1TopBar").GetComponent<TopBarScript>().IsMenuShowing();
			// FinishedShowAnimation is called directly instead of waiting for the animation.
			HostRun.Run("wait 0.5",
				"click StatsButton", "call SubMenu ShowLeftBar", "call SubMenu FinishedShowAnimation",
				(Action)(() => { Assert.True(showing()); Assert.True(Active("StatsBar")); Assert.True(Active("StatPanel")); Assert.True(Active("ActiveLight")); }),
				"click HomeButton",
				(Action)(() => { Assert.False(showing()); Assert.False(Active("ActiveLight")); }),
				"call SubMenu TurnOff", "wait 0.4",
				(Action)(() => { Assert.False(Active("StatsBar")); Assert.False(Active("StatPanel")); }));
		}
	}
}
