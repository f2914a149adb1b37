/*
 * Runs end-to-end account scenarios against OnlineServer. Each test starts a fresh prefs file with
 * HostRun.NewPrefs and keeps a server open for a using block. It seeds accounts through
 * server.Register or the static Server.Accounts list, then hands HostRun.Run one flat script. The
 * script mixes command strings (click, type, call, show, wait) with Func<bool> checks on the
 * client's state or the alert panel, and with Action steps that read or change accounts mid-run.
 * The asserts search Run's printed output for alert titles, messages and panel text, and also
 * check the server-side Account objects directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Big2.Tests
{
	/// <summary>The account pages through the menu's panels against the server stand-in.</summary>
	public class AccountTests
	{
		/// <summary>
		/// This clicks the first alert button clone. Scripts follow it with Alerting(false), so the
		/// next step starts with the alert gone.
		/// </summary>
		const string Ok = "click 0AlertButton(Clone)";

		/// <summary>
		/// The lambda reads the singleton each time it is evaluated, so it reflects the client's
		/// state at that point of the run, not when the script is built.
		/// </summary>
		static Func<bool> State(Big2PhotonClient.ClientState state)
		{
			return () => Big2PhotonClient.Instance().state == state;
		}

		static Func<bool> Alerting(bool showing)
		{
			return () => AlertPanel.Instance().isAlertShowing() == showing;
		}

		/// <summary>
		/// This fragment first connects anonymously, then opens the login overlay and submits the
		/// credentials. It ends only once the client is logged in with an account and holds an
		/// image sprite. It returns an object[] so that Steps can splice its nine steps into a
		/// longer script.
		/// </summary>
		static object[] LogIn(string email, string password)
		{
			return new object[] { "click ConnectButton", State(Big2PhotonClient.ClientState.LoggedInAnonymously), "call 0Alert showLoginOverlay",
				"type player_email " + email, "type player_password " + password, "click LoginButton",
				State(Big2PhotonClient.ClientState.LoggedInWithAccount), (Func<bool>)(() => Big2PhotonClient.Instance()._imageSprite != null), "wait 0.1" };
		}

		/// <summary>
		/// Flattens one level: each object[] argument is spliced in order and anything else is
		/// appended. For example, Steps(LogIn(e, p), "click X") gives LogIn's nine steps followed
		/// by "click X". Because of array covariance, a string[] argument would also be spliced.
		/// </summary>
		static object[] Steps(params object[] parts)
		{
			List<object> all = new List<object>();
			foreach (object p in parts) if (p is object[]) all.AddRange((object[])p); else all.Add(p);
			return all.ToArray();
		}

		[Fact]
		public void RegisterWithPhotoActivateLogInChangePassword()
		{
			HostRun.NewPrefs();
			using (OnlineServer server = new OnlineServer())
			{
				Account a = null;
				string output = HostRun.Run(
					"click ConnectButton", State(Big2PhotonClient.ClientState.LoggedInAnonymously), "wait 0.1", "click NewAccountButton",
					"type player_alias Ann", "type player_email Ann@Example.com", "type player_password secret", "type player_password2 secret",
					"click RegisterButton", Alerting(true), "show 0Alert", Ok, Alerting(false),
					"click 00Headshot", "show TakePicturePanel", "call 00Headshot TakePicture", "click RegisterButton",
					State(Big2PhotonClient.ClientState.LoggedInWithAccount), Alerting(true), Ok, Alerting(false),
					(Action)(() => { a = Server.Accounts.Find(x => x.Email == "ann@example.com"); Assert.NotNull(a.Image); Assert.False(a.Activated); }),
					"click ActivateBtn", "type activation_code 1", "click ActivateButton", Alerting(true), "show 0Alert", Ok, Alerting(false),
					"click ActivateBtn", (Action)(() => EngineHost.Type("activation_code", a.ActivationCode)), "wait 0.1", "click ActivateButton",
					(Func<bool>)(() => a.Activated), Alerting(true), "show 0Alert", Ok, Alerting(false),
					"call Big2PhotonClient Logout", State(Big2PhotonClient.ClientState.Connected), "call 0Alert showLoginOverlay",
					"type player_email ann@example.com", "type player_password secret", "click LoginButton", State(Big2PhotonClient.ClientState.LoggedInWithAccount), "wait 0.1",
					"click ChangePasswordLink", "type player_oldpassword secret", "type player_password newer", "type player_password2 newer",
					"click ChangePasswordButton", Alerting(true), "show 0Alert", Ok, Alerting(false),
					"call Big2PhotonClient Logout", State(Big2PhotonClient.ClientState.Connected), "call 0Alert showLoginOverlay",
					"type player_email ann@example.com", "type player_password newer", "click LoginButton", State(Big2PhotonClient.ClientState.LoggedInWithAccount),
					(Func<bool>)(() => Big2PhotonClient.Instance()._imageSprite != null));
				// The first RegisterButton click comes before TakePicture, and it is refused with
				// this message.
				Assert.Contains("AlertMessage \"Please take a photo\"", output);
				// The code the server stored for the account has to appear in the run's output.
				// The script also types the same code into activation_code.
				Assert.Contains("your activation code is " + a.ActivationCode, output);
				// This comes from typing 1 as the code before the real one.
				Assert.Contains("AlertMessage \"Wrong activation code\"", output);
				Assert.Contains("AlertTitle \"Your account is activated\"", output);
				Assert.Contains("AlertTitle \"Your password has been changed\"", output);
				// These asserts run after the second login with the new password. By then the
				// client must hold the server account's uid and a photo 640 wide.
				Assert.Equal(Big2PhotonClient.ClientState.LoggedInWithAccount, Big2PhotonClient.Instance().state);
				Assert.Equal(a.Uid, Big2PhotonClient.Instance()._uid);
				Assert.Equal(640, Big2PhotonClient.Instance()._imageSprite.texture.width);
			}
		}

		[Fact]
		public void TakenEmailIsAlreadyRegistered()
		{
			HostRun.NewPrefs();
			using (OnlineServer server = new OnlineServer())
			{
				server.Register("ann@example.com", "secret", "Ann");
				// The e-mail differs from the seeded one only in case, so registration is refused
				// only if the duplicate check ignores case.
				string output = HostRun.Run(
					"click ConnectButton", State(Big2PhotonClient.ClientState.LoggedInAnonymously), "wait 0.1", "click NewAccountButton",
					"type player_alias Bob", "type player_email ANN@example.com", "type player_password pw", "type player_password2 pw",
					"click 00Headshot", "call 00Headshot TakePicture", "click RegisterButton", Alerting(true), "show 0Alert");
				Assert.Contains("AlertMessage \"This e-mail is already registered\"", output);
				// The refusal must also leave no account behind, so no alias Bob may reach the
				// server.
				Assert.DoesNotContain(Server.Accounts, x => x.Alias == "Bob");
			}
		}

		[Fact]
		public void WrongOldPasswordIsRefused()
		{
			HostRun.NewPrefs();
			using (OnlineServer server = new OnlineServer())
			{
				server.Register("ann@example.com", "secret", "Ann");
				Account a = Server.Accounts[0];
				// The stored password is captured as the server keeps it, so the check after the
				// run needs no knowledge of its form.
				string password = a.Password;
				string output = HostRun.Run(Steps(LogIn("ann@example.com", "secret"),
					"click ChangePasswordLink", "type player_oldpassword secret", "click ChangePasswordButton", Alerting(true), "show 0Alert", Ok, Alerting(false),
					"type player_oldpassword wrong", "type player_password newer", "type player_password2 newer",
					"click ChangePasswordButton", Alerting(true), "show 0Alert", Ok, Alerting(false), "click CancelChangePasswordButton",
					"click EditAccountLink", "type player_alias Annie", "type player_oldpassword wrong", "click EditAccountButton", Alerting(true), "show 0Alert"));
				// The three titles come, in order, from three attempts: a change with only the old
				// password typed, a change with a wrong old password, and an account edit with a
				// wrong old password.
				Assert.Contains("AlertTitle \"Password missing\"", output);
				Assert.Contains("AlertTitle \"Password change error\"", output);
				Assert.Contains("AlertTitle \"Account update error\"", output);
				Assert.Equal(password, a.Password);
				Assert.Equal("Ann", a.Alias);
			}
		}

		[Fact]
		public void ResetScoreZeroesThePanels()
		{
			HostRun.NewPrefs();
			using (OnlineServer server = new OnlineServer())
			{
				server.Register("ann@example.com", "secret", "Ann");
				Account a = Server.Accounts[0];
				// Every counter starts positive, so the final sum can only reach zero if the reset
				// touched each one.
				a.Score = 120; a.Played = 10; a.GamesWon = 4; a.PlayedSince30 = 8; a.LongestStreak = 3; a.CurrentStreak = 2;
				string output = HostRun.Run(Steps(LogIn("ann@example.com", "secret"),
					"show LogoutPanel", "click ResetScoreLink", "type password secret", "click SubmitResetButton", Alerting(true), Ok, Alerting(false),
					"show LogoutPanel", "call StatPanel SetShow true", "show StatPanel"));
				// Only output from the reset click onward is searched for zeros, so a zero shown
				// before the reset cannot satisfy these asserts. If the click line is missing,
				// IndexOf gives -1 and Substring throws.
				string after = output.Substring(output.IndexOf("> click ResetScoreLink"));
				// Score 120 must appear somewhere in the output, which shows the panel displayed
				// the seeded value at some point.
				Assert.Contains("Score \"120\"", output);
				Assert.Contains("Score \"0\"", after);
				Assert.Contains("Played \"0\"", after);
				Assert.Contains("CareerScore \"0\"", after);
				Assert.Contains("CareerStreak \"0\"", after);
				Assert.Equal(0, a.Score + a.Played + a.GamesWon + a.PlayedSince30 + a.LongestStreak + a.CurrentStreak);
			}
		}

		[Fact]
		public void LeaderboardListsAliasesByScore()
		{
			HostRun.NewPrefs();
			using (OnlineServer server = new OnlineServer())
			{
				// With Played 10 each, the total order is Bob 300, Cy 120, Ann 50. Bob's average
				// is 300 / 10 = 30, which is what AverageScore1 is checked against.
				int[] scores = { 50, 300, 120 };
				string[] aliases = { "Ann", "Bob", "Cy" };
				for (int i = 0; i < 3; i++)
				{
					server.Register(aliases[i] + "@example.com", "pw", aliases[i]);
					Server.Accounts[i].Score = scores[i];
					Server.Accounts[i].Played = 10;
				}
				// Hidden and disabled while its first fetch is pending, the panel fetches again when shown.
				string output = HostRun.Run((Action)(() => { LeadersPanel p = HostRun.Find<LeadersPanel>("LeadersPanel"); p.SetShow(true); p.gameObject.SetActive(false); }),
					"click LeadersButton",
					(Func<bool>)(() => GameObject.Find("TotalName1") != null && GameObject.Find("TotalName1").GetComponent<TextMesh>().text == "Bob"),
					"show TotalList", "show AverageList");
				// IndexOf gives -1 for text that is absent, so requiring bob > 0 and each later
				// index to be greater checks both presence and order.
				int bob = output.IndexOf("TotalName1 \"Bob\""), cy = output.IndexOf("TotalName2 \"Cy\""), ann = output.IndexOf("TotalName3 \"Ann\"");
				Assert.True(bob > 0 && cy > bob && ann > cy, output);
				Assert.Contains("TotalScore1 \"300\"", output);
				Assert.Contains("AverageScore1 \"30\"", output);
				// Only three accounts exist, so the fourth row must print with no text. Carriage
				// returns are stripped so the check holds with either line ending.
				Assert.Contains("TotalName4\n", output.Replace("\r", ""));
			}
		}
	}
}
