// Stand-in for UnityEngine.Networking's NetworkTransport (declarations only for now) and the legacy Network class.
namespace UnityEngine
{
	public enum NetworkPeerType { Disconnected, Server, Client, Connecting }

	public static class Network
	{
		public static NetworkPeerType peerType { get; internal set; }
		public static void Disconnect() { peerType = NetworkPeerType.Disconnected; }
	}
}

namespace UnityEngine.Networking
{
	public enum QosType { Reliable }

	public enum NetworkError { Ok, WrongHost, WrongConnection, Timeout }

	public enum NetworkEventType { DataEvent, ConnectEvent, DisconnectEvent, Nothing }

	public class ConnectionConfig
	{
		internal int channels;
		public byte AddChannel(QosType value) { return (byte)channels++; }
	}

	public class HostTopology
	{
		internal ConnectionConfig config;
		internal int maxConnections;
		public HostTopology(ConnectionConfig defaultConfig, int maxDefaultConnections) { config = defaultConfig; maxConnections = maxDefaultConnections; }
	}

	public static class NetworkTransport
	{
		public static void Init() { }
		public static void Shutdown() { }
		public static int AddHost(HostTopology topology, int port) { return 0; }

		public static int Connect(int hostId, string address, int port, int exeptionConnectionId, out byte error)
		{
			error = (byte)NetworkError.Ok;
			return 1;
		}

		public static bool Send(int hostId, int connectionId, int channelId, byte[] buffer, int size, out byte error)
		{
			error = (byte)NetworkError.Ok;
			return true;
		}

		public static NetworkEventType Receive(out int hostId, out int connectionId, out int channelId, byte[] buffer, int bufferSize, out int receivedSize, out byte error)
		{
			hostId = connectionId = channelId = receivedSize = 0;
			error = (byte)NetworkError.Ok;
			return NetworkEventType.Nothing;
		}
	}
}

namespace UnityEngine.UI
{
	// src/ only writes "using UnityEngine.UI;"; no type from it is used.
	internal static class Placeholder { }
}
