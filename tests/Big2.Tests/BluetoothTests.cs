using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Big2.Tests
{
	/// <summary>
	/// Local play on two devices: the Bluetooth stand-in and NetworkTransport over TCP on 127.0.0.1, on a free
	/// port given by the setting BIG2_BT_PORT.
	/// </summary>
	public class BluetoothTests
	{
		[Fact]
		public void HostAndJoinerOnTwoProcessesBothGetAHandOf13()
		{
			// Both processes get the same port, so the joiner reaches the host's listener.
			string port = OnlineServer.FreePort().ToString();
			using (HostProcess host = new HostProcess(port), joiner = new HostProcess(port))
			{
				HostProcess[] both = new HostProcess[] { host, joiner };
				// The joiner may only become a client after the host has logged ListeningStarted.
				host.Send("call 11MultiClient becomeAServer");
				Until(() => host.Output.Contains("Event - ListeningStarted"), both);
				joiner.Send("call 11MultiClient becomeAClient");
				Until(() => joiner.Messages(113).Count > 0, both);
				Assert.True((bool)joiner.Messages(113)[0]["result"]);
				Assert.Equal(1, Convert.ToInt32(joiner.Messages(113)[0]["seat"]));
				joiner.Send("show MultiServerConnector");
				joiner.Send("show LocalServer");
				host.Send("show LocalServer");
				host.Send("click FillWithBotsButton");
				// The host counts one more 103 than the joiner. For both, the last two 103
				// messages must be seats 2 and 3, which are checked below.
				Until(() => joiner.Messages(103).Count == 2 && host.Messages(103).Count == 3, both);
				// Hands (108) are awaited only after both sides have called Ready.
				host.Send("call ScoreCard Ready");
				joiner.Send("call ScoreCard Ready");
				Until(() => host.Messages(108).Count > 0 && joiner.Messages(108).Count > 0, both);

				Assert.Contains("> show MultiServerConnector\nMultiServerConnector", joiner.Output);
				Assert.Contains("error: no active object LocalServer", joiner.Output);
				Assert.Contains("> show LocalServer\nLocalServer", host.Output);
				foreach (HostProcess h in both)
					Assert.Equal(new long[] { 2, 3 }, new long[] { (long)h.Messages(103)[h.Messages(103).Count - 2]["seat"], (long)h.Messages(103)[h.Messages(103).Count - 1]["seat"] });
				List<object> hostHand = (List<object>)host.Messages(108)[0]["hand"], joinerHand = (List<object>)joiner.Messages(108)[0]["hand"];
				Assert.Equal(13, hostHand.Count);
				Assert.Equal(13, joinerHand.Count);
				// Each hand holds 13 cards and the two hands share no card.
				foreach (object card in joinerHand)
					Assert.DoesNotContain(card, hostHand);
			}
		}

		[Fact]
		public void AJoinerWhoseHostGoesAwayReturnsToTheMenuWithTheAlert()
		{
			HostRun.NewPrefs();
			// Port 0 lets the system pick a free port. The variable must be set before Run so that
			// the in-test host connects there. It is cleared in finally so later tests do not
			// inherit it.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			Environment.SetEnvironmentVariable("BIG2_BT_PORT", ((IPEndPoint)listener.LocalEndpoint).Port.ToString());
			TcpClient link = null;
			int seat = -1;
			string output;
			try
			{
				// On accept, the listener at once answers with a 113 response that seats the
				// client at 1. The link is kept so the script can close it later.
				listener.BeginAcceptTcpClient(r =>
				{
					link = listener.EndAcceptTcpClient(r);
					Send(link, "GotOperationResponse", "{\"responseType\":113,\"result\":true,\"seat\":1,\"serverId\":\"Local\",\"connected\":[true,true,false,false],\"names\":[\"User\",\"Player 1\",\"\",\"\"]}");
				}, null);
				// The client has to reach scene 42 after joining. Closing the link must then bring
				// it back to scene 1, where the alert is shown.
				output = HostRun.Run("call 11MultiClient becomeAClient",
					(Func<bool>)(() => SceneManager.GetActiveScene().buildIndex == 42), "wait 0.2",
					(Action)(() => { seat = GameObject.Find("11MultiClient").GetComponent<MultiPeerClient>()._tablePosition; link.Close(); }),
					(Func<bool>)(() => SceneManager.GetActiveScene().buildIndex == 1), "wait 0.2",
					"show 0Alert");
			}
			finally
			{
				listener.Stop();
				Environment.SetEnvironmentVariable("BIG2_BT_PORT", null);
			}
			Assert.Equal(1, seat);
			Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
			Assert.Contains("AlertTitle \"A player disconnected\"", output);
		}

		[Fact]
		public void AHostWhoseJoinerDisconnectsFreesTheSeatAndTellsTheOtherSeats()
		{
			HostRun.NewPrefs();
			int port = OnlineServer.FreePort();
			Environment.SetEnvironmentVariable("BIG2_BT_PORT", port.ToString());
			Peer first = null, second = null;
			MultiPeerClient client = null;
			string output;
			try
			{
				// The first peer must get seat 1. The second must get seat 2, and the first must
				// see a 103 for seat 2. Closing the first must then bring the second a 104 for
				// seat 1.
				output = HostRun.Run("call 11MultiClient becomeAServer",
					(Func<bool>)(() => SceneManager.GetActiveScene().buildIndex == 41), "wait 0.2",
					(Action)(() => first = Peer.Connect(port)),
					(Func<bool>)(() => first.Got(113, 1)),
					(Action)(() => { second = Peer.Connect(port); client = GameObject.Find("11MultiClient").GetComponent<MultiPeerClient>(); }),
					(Func<bool>)(() => second.Got(113, 2) && first.Got(103, 2)),
					(Action)(() => first.Close()),
					(Func<bool>)(() => second.Got(104, 1)), "wait 0.2");
			}
			finally
			{
				Environment.SetEnvironmentVariable("BIG2_BT_PORT", null);
				// Only the second peer is closed here, since the script closes the first one
				// itself.
				if (second != null) second.Close();
			}
			Assert.True(second.Got(104, 1));
			// The pattern accepts either key order of the logged event.
			Assert.Matches("got multi event = {(\"eventType\":104,\"seat\":1|\"seat\":1,\"eventType\":104)}", output);
			// Seat 1 is freed while seat 2 stays connected.
			Assert.False(client.userInfos[1].connected);
			Assert.True(client.userInfos[2].connected);
		}

		/// <summary>Sends "wait" to the hosts until the condition holds (at most 30 s).</summary>
		static void Until(Func<bool> condition, HostProcess[] hosts)
		{
			// The wait commands keep the child processes running frames while the condition is
			// polled. After 30 s the test fails with both outputs, taking hosts[0] as the host and
			// hosts[1] as the joiner.
			DateTime end = DateTime.Now.AddSeconds(30);
			while (!condition())
			{
				Assert.True(DateTime.Now < end, "timed out; host:\n" + hosts[0].Output + "\njoiner:\n" + hosts[1].Output);
				foreach (HostProcess h in hosts) h.Send("wait 0.1");
				Thread.Sleep(300);
			}
		}

		static void Send(TcpClient link, string method, string message)
		{
			Hashtable frame = new Hashtable();
			frame.Add("method", method);
			frame.Add("message", message);
			byte[] data = Encoding.UTF8.GetBytes(MiniJSON.Json.Serialize(frame));
			// BitConverter writes the int in machine byte order, matching Peer's
			// BitConverter.ToInt32 read. The message is a JSON string placed inside the frame's
			// JSON.
			link.GetStream().Write(BitConverter.GetBytes(data.Length), 0, 4);
			link.GetStream().Write(data, 0, data.Length);
		}

		/// <summary>A remote seat played by the test: it reads the host's messages over the transport's framing.</summary>
		class Peer
		{
			readonly TcpClient link;
			readonly List<IDictionary> got = new List<IDictionary>();

			Peer(TcpClient l)
			{
				link = l;
				// The reader is a background thread, so it does not keep the test process alive.
				// Once the link closes, ReadExactly throws, the exception is swallowed and the
				// thread ends.
				new Thread(() =>
				{
					try
					{
						byte[] length = new byte[4];
						while (true)
						{
							link.GetStream().ReadExactly(length, 0, 4);
							byte[] data = new byte[BitConverter.ToInt32(length, 0)];
							link.GetStream().ReadExactly(data, 0, data.Length);
							IDictionary frame = (IDictionary)MiniJSON.Json.Deserialize(Encoding.UTF8.GetString(data));
							// The lock is needed because Got reads the list from the test thread.
							lock (got) got.Add((IDictionary)MiniJSON.Json.Deserialize((string)frame["message"]));
						}
					}
					catch (Exception) { }
				}) { IsBackground = true }.Start();
			}

			public static Peer Connect(int port)
			{
				return new Peer(new TcpClient("127.0.0.1", port));
			}

			/// <summary>Whether a message of that type (event or response) for that seat has come.</summary>
			public bool Got(int type, int seat)
			{
				lock (got)
					foreach (IDictionary m in got)
						if (Convert.ToInt32(m["eventType"] ?? m["responseType"]) == type && Convert.ToInt32(m["seat"]) == seat) return true;
				return false;
			}

			public void Close() { link.Close(); }
		}

		/// <summary>The real host program in its own process, on piped commands, with its own prefs file.</summary>
		sealed class HostProcess : IDisposable
		{
			readonly Process process;
			readonly StringBuilder output = new StringBuilder();
			/// <summary>
			/// A unique temp file per process keeps the two hosts' PlayerPrefs apart. Dispose
			/// deletes it.
			/// </summary>
			readonly string prefs = Path.Combine(Path.GetTempPath(), "big2-" + Guid.NewGuid().ToString("N") + ".prefs");

			public HostProcess(string port)
			{
				ProcessStartInfo start = new ProcessStartInfo("dotnet", "Host.dll")
				{
					WorkingDirectory = AppContext.BaseDirectory,
					RedirectStandardInput = true,
					RedirectStandardOutput = true,
					UseShellExecute = false
				};
				start.Environment["BIG2_PREFS"] = prefs;
				start.Environment["BIG2_BT_PORT"] = port;
				process = Process.Start(start);
				// Lines arrive on another thread, so they are appended under the lock that Output
				// also takes. The handler is attached before BeginOutputReadLine so no line is
				// missed.
				process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.Append(e.Data).Append('\n'); };
				process.BeginOutputReadLine();
			}

			public string Output { get { lock (output) return output.ToString(); } }

			public void Send(string command)
			{
				process.StandardInput.WriteLine(command);
				// Flush sends the command to the child at once instead of leaving it buffered.
				process.StandardInput.Flush();
			}

			/// <summary>The events or responses of that type that its client logged, in order.</summary>
			public List<IDictionary> Messages(int type)
			{
				List<IDictionary> found = new List<IDictionary>();
				foreach (string line in Output.Split('\n'))
				{
					// In "Multi peer client got multi event = {...}", i + 3 points at the brace,
					// so only the JSON is parsed.
					int i = line.IndexOf(" = {");
					if (!line.StartsWith("Multi peer client got multi") || i < 0) continue;
					IDictionary m = (IDictionary)MiniJSON.Json.Deserialize(line.Substring(i + 3));
					if (Convert.ToInt32(m["eventType"] ?? m["responseType"]) == type) found.Add(m);
				}
				return found;
			}

			public void Dispose()
			{
				// Writing quit can fail with IOException if the child has already exited. The
				// child then gets 10 s before its process tree is killed, and its prefs file is
				// deleted.
				try { Send("quit"); } catch (IOException) { }
				if (!process.WaitForExit(10000)) process.Kill(true);
				process.Dispose();
				File.Delete(prefs);
			}
		}
	}
}
