using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

using static Big2.Tests.OnlineServer;

namespace Big2.Tests
{
	public class LobbyTests
	{
		// Never connected: the login overlay's Skip button logs in anonymously and enters the room.
		static readonly object[] ToLobby = { "call 0Alert showLoginOverlay", "click SkipButton", State(Big2PhotonClient.ClientState.InRoom) };

		[Fact]
		public void TwoClientsMeetAtATableThroughTheLobby()
		{
			HostRun.NewPrefs();
			using (OnlineServer server = new OnlineServer())
			{
				string second = null;
				string output = HostRun.Run(Steps(ToLobby, "show LobbyScene", "call LobbyScene JoinAnyTable", Active("WaitingRoom"),
					(Action)(() => HostRun.Find<PlayerInfoScript>("Seat1")._joinButton = null), // a seat with no join button
					(Action)(() => second = OnlineServer.RunHostProcess("device-second", "click ConnectButton", "wait 1", "call 0Alert showLoginOverlay",
						"click SkipButton", "wait 1", "show OpenTables", "click 0TableRow", "wait 1", "show WaitingRoom", "quit")),
					(Func<bool>)(() => Big2PhotonClient.Instance().userinfos[1].uid != null), "show Seat1"));
				Assert.Contains("NoTables \"No tables\"", output);
				Assert.Contains("TableName \"table1\"", second);
				Assert.Contains("Seats \"1 / 4\"", second);
				// Guest names follow login order on the server: this host is Guest1001, the second
				// device Guest1002.
				Assert.Contains("Name \"Guest1001\"", second);
				Assert.Contains("> show Seat1\nSeat1\n  Avatar\n  Name \"Guest1002\"", output);
				Assert.Equal(Big2PhotonClient.ClientState.InTable, Big2PhotonClient.Instance().state);
				Assert.Equal("table1", Big2PhotonClient.Instance()._table);
			}
		}

		[Fact]
		public void APrivateTableNameCannotBeTakenTwice()
		{
			HostRun.NewPrefs();
			using (OnlineServer server = new OnlineServer())
			using (TestPeer other = new TestPeer(server, "device-other"))
			{
				// The other device takes the name "friends" first, so the host's attempt must
				// fail.
				Assert.Equal(0, other.Op(116, 107, "friends").ReturnCode);
				// A lobby with no top bar, where Start leaves the top bar script null: the field is drawn all the same.
				string output = HostRun.Run(Steps(ToLobby, (Action)(() => typeof(PrivateTableScript).GetField("_topBarScript", BindingFlags.NonPublic | BindingFlags.Instance)
						.SetValue(HostRun.Find<PrivateTableScript>("PrivateTable"), null)),
					"type table_name friends", "call PrivateTable CreatePrivateTable", Alert(), "show AlertDisplay"));
				Assert.Contains("AlertMessage \"The table name friends is taken\"", output);
				Assert.Equal(Big2PhotonClient.ClientState.InRoom, Big2PhotonClient.Instance().state);
				Assert.Single(Server.Tables);
				// Only the other device's table exists, still with one member.
				Assert.Equal(1, Server.Tables["friends"].Count);
			}
		}

		[Fact]
		public void AFullTableRefusesAFifthPlayer()
		{
			HostRun.NewPrefs();
			using (OnlineServer server = new OnlineServer())
			{
				List<TestPeer> players = new List<TestPeer>();
				for (int i = 0; i < 4; i++) players.Add(new TestPeer(server, "peer-" + i));
				// Peer 0 opens table1 and the other three join it, filling all four seats.
				Assert.Equal(0, players[0].Op(114).ReturnCode);
				for (int i = 1; i < 4; i++) Assert.Equal(0, players[i].Op(113, 107, "table1").ReturnCode);
				string output = HostRun.Run(Steps(ToLobby, Active("0TableRow"), "show OpenTables",
					"click 0TableRow", Alert(), "show AlertDisplay"));
				Assert.Contains("Seats \"4 / 4\"", output);
				Assert.Contains("AlertMessage \"The table table1 is full\"", output);
				Assert.Equal(Big2PhotonClient.ClientState.InRoom, Big2PhotonClient.Instance().state);
				Assert.Null(Big2PhotonClient.Instance()._table);
				foreach (TestPeer p in players) p.Dispose();
			}
		}

		[Fact]
		public void LeavingTheRoomGoesBackToTheMenuLoggedIn()
		{
			HostRun.NewPrefs();
			using (OnlineServer server = new OnlineServer())
			{
				HostRun.Run(Steps(ToLobby, "call LobbyScene BackToMainMenu", Active("MenuScene"),
					(Action)(() => Assert.False(Server.Sessions[0].InRoom))));
				Assert.Equal(Big2PhotonClient.ClientState.LoggedInAnonymously, Big2PhotonClient.Instance().state);
			}
		}

		[Fact]
		public void AWatcherSeesSeatsFillAndJoinsFromTheJoinButton()
		{
			HostRun.NewPrefs();
			using (OnlineServer server = new OnlineServer())
			using (TestPeer first = new TestPeer(server, "device-first"))
			using (TestPeer second = new TestPeer(server, "device-second"))
			{
				Assert.Equal(0, first.Op(114).ReturnCode);
				string output = HostRun.Run(Steps(ToLobby,
					"call Big2PhotonClient LookAtTable table1", Active("LookAtServerConnector"), "show ScoreCard",
					(Action)(() => Assert.Equal(0, second.Op(113, 107, "table1").ReturnCode)),
					(Func<bool>)(() => Big2PhotonClient.Instance().userinfos[1].uid != null), "show ScoreCard",
					"click JoinButton", Active("WaitingRoom"), "show Seat2"));
				Assert.Contains("  Seat0\n    Avatar\n    Name \"Guest1001\"", output);
				Assert.Contains("  Seat1\n    Avatar\n    Name \"Guest1002\"", output);
				Assert.Contains("> show Seat2\nSeat2\n  Avatar\n  Name \"Guest1003\"", output);
				Assert.Equal(Big2PhotonClient.ClientState.InTable, Big2PhotonClient.Instance().state);
				Assert.Equal(3, Server.Tables["table1"].Count);
				// The first device must see event 103 with seat 2 for the watcher who joined.
				first.Until(() => first.Events.Exists(e => e.Code == 103 && (int)e.Parameters[107] == 2));
			}
		}

		static object[] Steps(object[] first, params object[] rest)
		{
			List<object> steps = new List<object>(first);
			steps.AddRange(rest);
			return steps.ToArray();
		}

		static Func<bool> Active(string name)
		{
			return () => GameObject.Find(name) != null;
		}

		static Func<bool> Alert()
		{
			return () => AlertPanel.Instance().isAlertShowing();
		}
	}

	/// Another device at the Photon level: a Big2Peer logged in anonymously, serviced while it waits.
	sealed class TestPeer : IPhotonPeerListener, IDisposable
	{
		/// <summary>
		/// Responses and events arrive only inside peer.Service, which Until calls.
		/// </summary>
		readonly Big2Peer peer;
		readonly List<OperationResponse> responses = new List<OperationResponse>();
		public readonly List<EventData> Events = new List<EventData>();
		bool connected;

		public TestPeer(OnlineServer server, string device)
		{
			peer = new Big2Peer(this);
			peer.Connect("127.0.0.1:" + server.Port, "Big2");
			Until(() => connected);
			// Operation 121 with the device id at key 119 logs this peer in before any other
			// operation.
			Assert.Equal(0, Op(121, 119, device).ReturnCode);
		}

		/// Sends an operation with at most one parameter and returns its answer.
		public OperationResponse Op(byte op, byte key = 0, object value = null)
		{
			Dictionary<byte, object> p = new Dictionary<byte, object>();
			// Without a value the key is ignored, so Op(114) sends an empty parameter table.
			if (value != null) p[key] = value;
			peer.OpCustom(op, p, true);
			OperationResponse r = null;
			Until(() => (r = responses.Find(x => x.OperationCode == op)) != null);
			// Removed so that a later call with the same operation code waits for a new answer.
			responses.Remove(r);
			return r;
		}

		public void Until(Func<bool> done)
		{
			Stopwatch w = Stopwatch.StartNew();
			// Gives up after 10 s; the final Assert reports failure if the condition still does
			// not hold.
			while (!done() && w.Elapsed.TotalSeconds < 10) { peer.Service(); Thread.Sleep(10); }
			Assert.True(done());
		}

		public void DebugReturn(DebugLevel level, string message) { }
		public void OnOperationResponse(OperationResponse r) { responses.Add(r); }
		/// <summary>
		/// Any status other than Connect counts as disconnected.
		/// </summary>
		public void OnStatusChanged(StatusCode s) { connected = s == StatusCode.Connect; }
		public void OnEvent(EventData e) { Events.Add(e); }
		public void Dispose() { peer.Disconnect(); }
	}
}
