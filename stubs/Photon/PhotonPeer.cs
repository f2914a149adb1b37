// Replacement for the Photon client peer: one TCP connection to "host:port", one JSON line per message (see WireFormat), delivered on the caller's thread by Service().
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ExitGames.Client.Photon
{
	public class PhotonPeer
	{
		public IPhotonPeerListener Listener { get; protected set; }
		public DebugLevel DebugOut = DebugLevel.ERROR;

		readonly ConcurrentQueue<Action> pending = new ConcurrentQueue<Action>();
		volatile TcpClient client;
		StreamWriter writer;
		readonly object writeLock = new object();

		public PhotonPeer(IPhotonPeerListener listener)
		{
			Listener = listener;
		}

		/// <summary>
		/// applicationName is ignored; only a "host:port" address with a number after its last
		/// colon is used, and false comes back while a connection is held.
		/// </summary>
		public virtual bool Connect(string serverAddress, string applicationName)
		{
			int colon = serverAddress == null ? -1 : serverAddress.LastIndexOf(':');
			int port;
			if (client != null || colon < 0 || !int.TryParse(serverAddress.Substring(colon + 1), out port)) return false;
			string host = serverAddress.Substring(0, colon);
			TcpClient c = new TcpClient();
			lock (writeLock) writer = null;
			client = c;
			Thread t = new Thread(() => Run(c, host, port));
			t.IsBackground = true;
			t.Start();
			return true;
		}

		void Run(TcpClient c, string host, int port)
		{
			try
			{
				c.Connect(host, port);
				NetworkStream s = c.GetStream();
				lock (writeLock) writer = new StreamWriter(s, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
			}
			catch (Exception e)
			{
				if (client == c) client = null;
				Report("Connect failed: " + e.Message);
				pending.Enqueue(() => Listener.OnStatusChanged(StatusCode.ExceptionOnConnect));
				return;
			}
			pending.Enqueue(() => Listener.OnStatusChanged(StatusCode.Connect));
			StatusCode end = StatusCode.Disconnect;
			try
			{
				StreamReader reader = new StreamReader(c.GetStream(), Encoding.UTF8);
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					if (line.Length > 0) Deliver(WireFormat.Decode(line));
				}
			}
			catch (Exception e)
			{
				if (client == c) { end = StatusCode.Exception; Report("Receive failed: " + e.Message); }
			}
			if (client == c)
			{
				client = null;
				c.Close();
				pending.Enqueue(() => Listener.OnStatusChanged(end));
			}
		}

		void Deliver(Dictionary<string, object> m)
		{
			Dictionary<byte, object> p = (Dictionary<byte, object>)m["params"] ?? new Dictionary<byte, object>();
			if ((string)m["type"] == "event")
			{
				EventData ev = new EventData { Code = Convert.ToByte(m["code"]), Parameters = p };
				pending.Enqueue(() => Listener.OnEvent(ev));
			}
			else
			{
				object msg;
				m.TryGetValue("msg", out msg);
				OperationResponse r = new OperationResponse { OperationCode = Convert.ToByte(m["op"]), ReturnCode = Convert.ToInt16(m["rc"]), DebugMessage = (string)msg, Parameters = p };
				pending.Enqueue(() => Listener.OnOperationResponse(r));
			}
		}

		void Report(string message)
		{
			if (DebugOut >= DebugLevel.ERROR) pending.Enqueue(() => Listener.DebugReturn(DebugLevel.ERROR, message));
		}

		public virtual void Disconnect()
		{
			TcpClient c = client;
			client = null;
			if (c == null) return;
			c.Close();
			pending.Enqueue(() => Listener.OnStatusChanged(StatusCode.Disconnect));
		}

		public virtual void Service()
		{
			Action a;
			while (pending.TryDequeue(out a)) a();
		}

		/// <summary>
		/// sendReliable is ignored and the line goes onto the socket at once, whereas Photon queues
		/// operations until Service or SendOutgoingCommands sends them.
		/// </summary>
		public virtual bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
		{
			string line = WireFormat.Encode(new Dictionary<string, object> { { "op", customOpCode }, { "params", customOpParameters } });
			lock (writeLock)
			{
				if (client == null || writer == null) return false;
				try { writer.WriteLine(line); return true; }
				catch (Exception e) { Report("Send failed: " + e.Message); return false; }
			}
		}
	}
}

namespace ExitGames.Client.Photon.Lite
{
	public class LitePeer : PhotonPeer
	{
		public LitePeer(IPhotonPeerListener listener) : base(listener)
		{
		}
	}
}
