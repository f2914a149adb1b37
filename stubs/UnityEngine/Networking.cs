// Stand-in for UnityEngine.Networking's NetworkTransport (TCP on this machine) and the legacy Network class.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
namespace UnityEngine
{
	public enum NetworkPeerType { Disconnected }

	public static class Network
	{
		public static NetworkPeerType peerType { get; internal set; }
		public static void Disconnect() { peerType = NetworkPeerType.Disconnected; }
	}
}

namespace UnityEngine.Networking
{
	public enum QosType { Reliable }

	public enum NetworkError { Ok, WrongConnection }

	public enum NetworkEventType { DataEvent, ConnectEvent, DisconnectEvent, Nothing }

	public class ConnectionConfig
	{
		internal int channels;
		public byte AddChannel(QosType value) { return (byte)channels++; }
	}

	public class HostTopology
	{
		/// <summary>
		/// The connection limit is ignored here, and so are channels and QoS in Send.
		/// </summary>
		public HostTopology(ConnectionConfig defaultConfig, int maxDefaultConnections) { }
	}

	/// <summary>
	/// Hosts and connections over TCP on this machine: each message is sent whole with a length
	/// prefix, and Receive hands out one event per call from a queue the socket threads fill.
	/// </summary>
	public static class NetworkTransport
	{
		class Connection { public TcpClient client; public NetworkStream stream; }

		struct Event { public NetworkEventType type; public int hostId, connectionId; public byte[] data; }

		static readonly object gate = new object();
		static readonly Dictionary<int, TcpListener> listeners = new Dictionary<int, TcpListener>();
		static readonly Dictionary<int, Connection> connections = new Dictionary<int, Connection>();
		static readonly ConcurrentQueue<Event> events = new ConcurrentQueue<Event>();
		static int nextId = 1;

		public static void Init() { }

		public static void Shutdown()
		{
			lock (gate)
			{
				foreach (TcpListener l in listeners.Values) l.Stop();
				foreach (Connection c in connections.Values) c.client.Close();
				listeners.Clear();
				connections.Clear();
			}
			while (events.TryDequeue(out _)) { }
		}

		public static int AddHost(HostTopology topology, int port)
		{
			int hostId;
			lock (gate) hostId = nextId++;
			if (port == 0) return hostId;
			// This stub uses TCP bound to the loopback address only, whereas Unity's
			// NetworkTransport sends over UDP.
			TcpListener listener = new TcpListener(IPAddress.Loopback, Port(port));
			listener.Start();
			lock (gate) listeners[hostId] = listener;
			new Thread(() =>
			{
				try
				{
					while (true) Open(hostId, listener.AcceptTcpClient(), -1);
				}
				catch (Exception) { }
			}) { IsBackground = true }.Start();
			return hostId;
		}

		/// <summary>The setting BIG2_BT_PORT, if given, replaces the game's port (so that tests can pick a free one).</summary>
		static int Port(int port)
		{
			string setting = Environment.GetEnvironmentVariable("BIG2_BT_PORT");
			return string.IsNullOrEmpty(setting) ? port : int.Parse(setting);
		}

		public static int Connect(int hostId, string address, int port, int exeptionConnectionId, out byte error)
		{
			error = (byte)NetworkError.Ok;
			int connectionId;
			lock (gate) connectionId = nextId++;
			new Thread(() =>
			{
				TcpClient client = new TcpClient();
				try
				{
					client.Connect(address, Port(port));
				}
				catch (Exception)
				{
					events.Enqueue(new Event { type = NetworkEventType.DisconnectEvent, hostId = hostId, connectionId = connectionId });
					return;
				}
				Open(hostId, client, connectionId);
			}) { IsBackground = true }.Start();
			return connectionId;
		}

		static void Open(int hostId, TcpClient client, int connectionId)
		{
			Connection c = new Connection { client = client, stream = client.GetStream() };
			lock (gate)
			{
				if (connectionId < 0) connectionId = nextId++;
				connections[connectionId] = c;
			}
			events.Enqueue(new Event { type = NetworkEventType.ConnectEvent, hostId = hostId, connectionId = connectionId });
			new Thread(() =>
			{
				try
				{
					byte[] length = new byte[4];
					while (true)
					{
						c.stream.ReadExactly(length, 0, 4);
						byte[] data = new byte[BitConverter.ToInt32(length, 0)];
						c.stream.ReadExactly(data, 0, data.Length);
						events.Enqueue(new Event { type = NetworkEventType.DataEvent, hostId = hostId, connectionId = connectionId, data = data });
					}
				}
				catch (Exception) { }
				bool known;
				lock (gate) known = connections.Remove(connectionId);
				if (known) events.Enqueue(new Event { type = NetworkEventType.DisconnectEvent, hostId = hostId, connectionId = connectionId });
			}) { IsBackground = true }.Start();
		}

		public static bool Send(int hostId, int connectionId, int channelId, byte[] buffer, int size, out byte error)
		{
			Connection c;
			lock (gate) connections.TryGetValue(connectionId, out c);
			error = (byte)(c == null ? NetworkError.WrongConnection : NetworkError.Ok);
			if (c == null) return false;
			byte[] frame = new byte[size + 4];
			BitConverter.GetBytes(size).CopyTo(frame, 0);
			Array.Copy(buffer, 0, frame, 4, size);
			try
			{
				lock (c) c.stream.Write(frame, 0, frame.Length);
			}
			catch (Exception)
			{
				error = (byte)NetworkError.WrongConnection;
				return false;
			}
			return true;
		}

		public static NetworkEventType Receive(out int hostId, out int connectionId, out int channelId, byte[] buffer, int bufferSize, out int receivedSize, out byte error)
		{
			hostId = connectionId = channelId = receivedSize = 0;
			error = (byte)NetworkError.Ok;
			Event e;
			if (!events.TryDequeue(out e)) return NetworkEventType.Nothing;
			hostId = e.hostId;
			connectionId = e.connectionId;
			if (e.data != null)
			{
				// A message longer than bufferSize is cut to fit and error stays Ok, where Unity
				// reports NetworkError.MessageToLong.
				receivedSize = Math.Min(e.data.Length, bufferSize);
				Array.Copy(e.data, buffer, receivedSize);
			}
			return e.type;
		}
	}
}

namespace UnityEngine.UI
{
	// src/ only writes "using UnityEngine.UI;"; no type from it is used.
	internal static class Placeholder { }
}
