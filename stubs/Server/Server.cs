// Stand-in for the game's server: the core. A TCP listener on 127.0.0.1, one Session per client, one JSON line per
// message (WireFormat), and the operations dispatched by code through Ops; every handler runs under Server.Lock.
// Other files add operations and pages from their own Register* hooks (partial methods below).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ExitGames.Client.Photon;

public static partial class Server
{
	/// An operation: the session that sent it and its parameters; it answers with s.Respond.
	public delegate void Operation(Session s, Dictionary<byte, object> parameters);

	public static readonly Dictionary<byte, Operation> Ops = new Dictionary<byte, Operation>();
	public static readonly List<Session> Sessions = new List<Session>();
	public static readonly object Lock = new object();
	public static int Port;
	static TcpListener listener;

	static partial void RegisterTables();
	static partial void RegisterShop();
	static partial void RegisterAccountPages();
	static partial void SessionClosed(Session s);

	internal static void Closed(Session s)
	{
		lock (Lock) if (Sessions.Remove(s)) SessionClosed(s);
	}

	/// Starts with no accounts; port 0 takes a free port (see Port).
	public static void Start(int port, int webPort)
	{
		lock (Lock)
		{
			Ops.Clear(); Pages.Clear(); Accounts.Clear(); Sessions.Clear();
			Announcement = ""; ShutDownTicks = 0;
			RegisterAccounts();
			RegisterTables();
			RegisterShop();
			RegisterAccountPages();
		}
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Port = ((IPEndPoint)listener.LocalEndpoint).Port;
		new Thread(Accept) { IsBackground = true }.Start();
		StartWeb(webPort);
	}

	public static void Stop()
	{
		listener.Stop();
		StopWeb();
		lock (Lock) foreach (Session s in Sessions.ToArray()) s.Close();
	}

	/// An event to every connected client.
	public static void Broadcast(byte code, Dictionary<byte, object> parameters)
	{
		foreach (Session s in Sessions.ToArray()) s.Event(code, parameters);
	}

	static void Accept()
	{
		TcpListener l = listener;
		try
		{
			while (true)
			{
				Session s = new Session(l.AcceptTcpClient());
				lock (Lock) Sessions.Add(s);
				new Thread(s.Run) { IsBackground = true }.Start();
			}
		}
		catch (Exception) { }
	}

	internal static void Dispatch(Session s, Dictionary<string, object> message)
	{
		byte op = Convert.ToByte(message["op"]);
		Dictionary<byte, object> p = (Dictionary<byte, object>)message["params"] ?? new Dictionary<byte, object>();
		lock (Lock)
		{
			Operation handler;
			if (Ops.TryGetValue(op, out handler)) handler(s, p);
			else s.Respond(op, new Dictionary<byte, object>(), -2, "Operation " + op + " is not supported");
		}
	}
}

/// One connected client.
public partial class Session
{
	public Account Account;
	readonly TcpClient client;
	readonly StreamWriter writer;

	public Session(TcpClient client)
	{
		this.client = client;
		writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
	}

	internal void Run()
	{
		try
		{
			StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8);
			string line;
			while ((line = reader.ReadLine()) != null)
				if (line.Length > 0) Server.Dispatch(this, WireFormat.Decode(line));
		}
		catch (Exception) { }
		Close();
	}

	public void Close()
	{
		Server.Closed(this);
		client.Close();
	}

	public void Respond(byte op, Dictionary<byte, object> parameters, short returnCode = 0, string debugMessage = null)
	{
		Send(new Dictionary<string, object> { { "type", "response" }, { "op", op }, { "rc", returnCode }, { "msg", debugMessage }, { "params", parameters } });
	}

	public void Event(byte code, Dictionary<byte, object> parameters)
	{
		Send(new Dictionary<string, object> { { "type", "event" }, { "code", code }, { "params", parameters } });
	}

	void Send(Dictionary<string, object> message)
	{
		string line = WireFormat.Encode(message);
		lock (writer)
		{
			try { writer.WriteLine(line); }
			catch (Exception) { }
		}
	}
}
