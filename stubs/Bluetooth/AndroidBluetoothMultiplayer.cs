// Stand-in for the Android Bluetooth multiplayer plugin: the adapter is always on and discoverable, every request succeeds; events wait in a queue until Pump() is called from the frame loop.
using System;
using System.Collections.Generic;

namespace LostPolygon.AndroidBluetoothMultiplayer
{
	public enum BluetoothMultiplayerMode { None, Server, Client }

	public class BluetoothDevice
	{
		public string Name { get; private set; }
		public string Address { get; private set; }

		public BluetoothDevice(string name, string address)
		{
			Name = name;
			Address = address;
		}

		public override string ToString()
		{
			return Name + " [" + Address + "]";
		}
	}

	public static class AndroidBluetoothMultiplayer
	{
		public static event Action ListeningStarted, ListeningStopped, AdapterEnabled, AdapterEnableFailed, AdapterDisabled, DiscoverabilityEnableFailed;
		public static event Action<int> DiscoverabilityEnabled;
		public static event Action<BluetoothDevice> ConnectedToServer, ConnectionToServerFailed, DisconnectedFromServer, ClientConnected, ClientDisconnected, DevicePicked;

		static readonly Queue<Action> pending = new Queue<Action>();
		static readonly BluetoothDevice host = new BluetoothDevice("Big2 host", "00:00:00:00:00:02");

		static AndroidBluetoothMultiplayer()
		{
			UnityEngine.EngineHost.PluginCallbacks += Pump;
		}

		/// <summary>Raises the events queued since the last call; the frame loop calls it once per frame.</summary>
		public static void Pump()
		{
			List<Action> now;
			lock (pending) { now = new List<Action>(pending); pending.Clear(); }
			foreach (Action a in now) a();
		}

		static void Later(Action a)
		{
			lock (pending) pending.Enqueue(a);
		}

		public static void Initialize(string uuid) { }
		public static void SetVerboseLog(bool verbose) { }
		public static bool GetIsBluetoothEnabled() { return true; }
		public static bool GetIsDiscoverable() { return true; }

		/// <summary>
		/// Name and address come from BIG2_BT_NAME and BIG2_BT_ADDRESS when set, not from an
		/// adapter.
		/// </summary>
		public static BluetoothDevice GetCurrentDevice()
		{
			return new BluetoothDevice(Environment.GetEnvironmentVariable("BIG2_BT_NAME") ?? "Big2 device",
				Environment.GetEnvironmentVariable("BIG2_BT_ADDRESS") ?? "00:00:00:00:00:01");
		}

		public static void StartServer(ushort port)
		{
			Later(() => { if (ListeningStarted != null) ListeningStarted(); });
		}

		public static void StopListening()
		{
			Later(() => { if (ListeningStopped != null) ListeningStopped(); });
		}

		/// <summary>
		/// No list is shown; the fixed host is picked on the next Pump, whatever showAllDevices
		/// says.
		/// </summary>
		public static void ShowDeviceList(bool showAllDevices)
		{
			Later(() => { if (DevicePicked != null) DevicePicked(host); });
		}

		/// <summary>
		/// The port is ignored, and any address connects.
		/// </summary>
		public static void Connect(string address, ushort port)
		{
			BluetoothDevice device = new BluetoothDevice(host.Name, address);
			Later(() => { if (ConnectedToServer != null) ConnectedToServer(device); });
		}

		public static void RequestEnableBluetooth()
		{
			Later(() => { if (AdapterEnabled != null) AdapterEnabled(); });
		}

		public static void RequestEnableDiscoverability(int seconds)
		{
			Later(() => { if (DiscoverabilityEnabled != null) DiscoverabilityEnabled(seconds); });
		}

		public static void StopDiscovery() { }
		public static void Stop() { }
	}
}
