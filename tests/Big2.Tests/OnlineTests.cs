using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using Xunit;

using static Big2.Tests.OnlineServer;

namespace Big2.Tests
{
	/// <summary>The server stand-in in this process on free ports; the host's settings point at it.</summary>
	public sealed class OnlineServer : IDisposable
	{
		public readonly int WebPort;
		public int Port => Server.Port;

		public OnlineServer()
		{
			// Another socket on the machine can take the free web port before the server binds it.
			for (int attempt = 1; ; attempt++)
				try { WebPort = FreePort(); Server.Start(0, WebPort); break; }
				catch (HttpListenerException) when (attempt < 5) { Server.Stop(); }
			// Child host processes inherit these, so a second device reaches the same server.
			Environment.SetEnvironmentVariable("BIG2_SERVER", "127.0.0.1:" + Port);
			Environment.SetEnvironmentVariable("BIG2_WEB", "127.0.0.1:" + WebPort);
		}

		public static int FreePort()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			// The port is released here, so another socket may take it before it is used.
			l.Stop();
			return port;
		}

		/// Posts the registration form to Upload.php as the registration panel does; returns the answer.
		public string Register(string email, string password, string alias)
		{
			MultipartFormDataContent form = new MultipartFormDataContent();
			// The e-mail is lower-cased and the password sent as 32 lowercase hex digits of its
			// MD5.
			form.Add(new StringContent(email.ToLower()), "username");
			form.Add(new StringContent(Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(password))).ToLower()), "password");
			form.Add(new StringContent(alias), "alias");
			form.Add(new ByteArrayContent(new UnityEngine.Texture2D(64, 64).EncodeToPNG()), "file", "headshot.png");
			using (HttpClient http = new HttpClient())
				return http.PostAsync("http://127.0.0.1:" + WebPort + "/Upload.php", form).Result.Content.ReadAsStringAsync().Result;
		}

		public void Dispose()
		{
			Server.Stop();
			Environment.SetEnvironmentVariable("BIG2_SERVER", null);
			Environment.SetEnvironmentVariable("BIG2_WEB", null);
		}

		public static Func<bool> State(Big2PhotonClient.ClientState state)
		{
			return () => Big2PhotonClient.Instance().state == state;
		}

		/// The host as another process (another device) on the same server.
		public static string RunHostProcess(string device, params string[] commands)
		{
			// Runs the test's own Program assembly as a separate device; the path is quoted in
			// case it holds spaces.
			ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + typeof(Program).Assembly.Location + "\"")
			{ RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
			start.Environment["BIG2_PREFS"] = Path.Combine(Path.GetTempPath(), "big2-" + Guid.NewGuid().ToString("N") + ".prefs");
			start.Environment["BIG2_DEVICE_ID"] = device;
			using (Process p = Process.Start(start))
			{
				// All commands go in at once and input is closed; ReadToEnd returns only when the
				// process closes its output.
				p.StandardInput.Write(string.Join("\n", commands) + "\n");
				p.StandardInput.Close();
				string output = p.StandardOutput.ReadToEnd();
				p.WaitForExit(30000);
				return output;
			}
		}
	}

	public class OnlineTests
	{
		[Fact]
		public void RegisterConnectLoginWithAccountThenLogout()
		{
			HostRun.NewPrefs();
			using (OnlineServer server = new OnlineServer())
			{
				Assert.Contains("\"result\":1", server.Register("Ann@Example.com", "secret", "Ann"));
				Account a = Server.Accounts[0];
				// int.MinValue sets only bit 31 of Achievements, which is why achievement 31 must
				// count as earned.
				a.Score = 120; a.Played = 10; a.GamesWon = 4; a.PlayedSince30 = 8; a.LongestStreak = 3; a.CurrentStreak = 2; a.Points = 50; a.Achievements = int.MinValue;
				Big2PhotonClient c = null;
				Big2PhotonClient.ClientState afterWrong = 0, afterLogin = 0;
				string output = HostRun.Run(
					"click ConnectButton", State(Big2PhotonClient.ClientState.LoggedInAnonymously),
					"call 0Alert showLoginOverlay",
					"type player_email ann@example.com", "type player_password wrong", "click LoginButton",
					State(Big2PhotonClient.ClientState.LoggedInAnonymously),
					(Action)(() => afterWrong = Big2PhotonClient.Instance().state),
					(Func<bool>)(() => AlertPanel.Instance().isAlertShowing()), "show 0Alert", "click 0AlertButton(Clone)",
					"show LoginOverlay",
					"type player_email Ann@Example.com", "type player_password secret", "click LoginButton",
					State(Big2PhotonClient.ClientState.LoggedInWithAccount), (Func<bool>)(() => Big2PhotonClient.Instance()._imageSprite != null),
					(Action)(() => { c = Big2PhotonClient.Instance(); afterLogin = c.state;
						// The first registered account gets uid 1001.
						Assert.Equal("1001", c._uid); Assert.Equal("Ann", c._alias); Assert.Equal(120, c._score); Assert.Equal(10, c._played);
						Assert.Equal(4, c._gamesWon); Assert.Equal(8, c._playedSince30); Assert.Equal(3, c._longestStreak); Assert.Equal(2, c._currentStreak);
						Assert.Equal(50, c.Points); Assert.False(c._activated); Assert.False(c._anonymous); Assert.False(c._facebook); Assert.Null(c._table); Assert.NotNull(c._imageSprite);
						Assert.True(AchievementManager.Instance().hasEarned(31)); }),
					"show LoginOverlay", "call StatPanel SetShow true", "show StatPanel",
					"call Big2PhotonClient Logout", State(Big2PhotonClient.ClientState.Connected));
				Assert.Equal(Big2PhotonClient.ClientState.LoggedInAnonymously, afterWrong);
				Assert.Contains("AlertTitle \"Login error\"", output);
				Assert.Contains("AlertMessage \"Wrong e-mail or password\"", output);
				Assert.Contains("> show LoginOverlay\nLoginOverlay", output);
				Assert.Equal(Big2PhotonClient.ClientState.LoggedInWithAccount, afterLogin);
				// A successful login closes the overlay, so the second show reports an error.
				Assert.Contains("error: no active object LoginOverlay", output);
				Assert.Contains("CareerScore \"120\"", output);
				// 50% is 4 won of 8 PlayedSince30, not 4 of the 10 played.
				Assert.Contains("CareerWinPercentage \"50%\"", output);
				Assert.Equal(Big2PhotonClient.ClientState.Connected, c.state);
				// Logout clears the uid and leaves the client Connected.
				Assert.Null(c._uid);
			}
		}

		[Fact]
		public void ConnectTrueLogsInAnonymouslyByDeviceId()
		{
			HostRun.NewPrefs();
			Environment.SetEnvironmentVariable("BIG2_DEVICE_ID", "device-online-test");
			try
			{
				using (OnlineServer server = new OnlineServer())
				{
					string first = null;
					HostRun.Run("click ConnectButton", State(Big2PhotonClient.ClientState.LoggedInAnonymously),
						(Action)(() => first = Big2PhotonClient.Instance()._uid),
						"show AnonymousPanel", "call Big2PhotonClient Connect true", State(Big2PhotonClient.ClientState.LoggedInAnonymously));
					Big2PhotonClient c = Big2PhotonClient.Instance();
					Assert.Equal(Big2PhotonClient.ClientState.LoggedInAnonymously, c.state);
					Assert.True(c._anonymous);
					Assert.Equal(first, c._uid);
					Assert.Single(Server.Accounts);
					Assert.Equal("device-online-test", Server.Accounts[0].DeviceId);
				}
			}
			finally { Environment.SetEnvironmentVariable("BIG2_DEVICE_ID", null); }
		}

		[Fact]
		public void FacebookLoginWithTheStandInsToken()
		{
			HostRun.NewPrefs();
			Environment.SetEnvironmentVariable("BIG2_FB_TOKEN", "fb-token-1");
			try
			{
				using (OnlineServer server = new OnlineServer())
				{
					// With BIG2_FB_TOKEN set, the host logs in at start with no click.
					HostRun.Run(State(Big2PhotonClient.ClientState.LoggedInWithAccount));
					Big2PhotonClient c = Big2PhotonClient.Instance();
					Assert.Equal(Big2PhotonClient.ClientState.LoggedInWithAccount, c.state);
					Assert.True(c._facebook);
					Assert.Equal("fb-token-1", Server.Accounts[0].FBToken);
				}
			}
			finally { Environment.SetEnvironmentVariable("BIG2_FB_TOKEN", null); }
		}

		[Fact]
		public void AnnouncementFromTheAdminPanelReachesASecondClient()
		{
			HostRun.NewPrefs();
			using (OnlineServer server = new OnlineServer())
			{
				server.Register("admin@example.com", "secret", "Admin");
				string admin = null;
				string output = HostRun.Run("click ConnectButton", State(Big2PhotonClient.ClientState.LoggedInAnonymously),
					(Action)(() => admin = OnlineServer.RunHostProcess("device-admin", "click ConnectButton", "wait 2", "type #0 admin@example.com", "type #1 secret",
						"press Login", "wait 2", "type #0 Hello players", "press \"Publish Announcement\"", "wait 0.5", "quit")),
					"wait 0.3", "show Notifications");
				Assert.Contains("Announce Hello players", admin);
				Assert.Contains("NotificationMessage \"Hello players\"", output);
			}
		}
	}
}
