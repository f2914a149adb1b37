using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

using LostPolygon.AndroidBluetoothMultiplayer;
using BluetoothDevice = LostPolygon.AndroidBluetoothMultiplayer.BluetoothDevice;

public class MultiPeerClient : MultiPeerClientInterface
{
	/// <summary>
	/// Guests connect to the loopback address once Bluetooth reports a connection; kPort is shared
	/// by the Bluetooth StartServer/Connect calls and the transport host.
	/// </summary>
	private const string kLocalIp = "127.0.0.1";
	private const int kPort = 28000;
	/// <summary>
	/// Set only in ConnectToServer and used by SendMessageToServer; the host never stores the
	/// channel id it creates.
	/// </summary>
	private byte _channelReliable;
	private int _myHostId;
	/// <summary>
	/// -1 means this player has no outgoing transport connection, which Update and
	/// RepeatingFunction read as being the host; ConnectToServer sets it and the player's own
	/// DisconnectEvent resets it.
	/// </summary>
	private int _myConnectionId = -1;
	/// <summary>
	/// Remembers which role to resume when the adapter-enabled event arrives, because that event
	/// carries no role of its own; OnBluetoothAdapterEnabled clears it back to None.
	/// </summary>
	private BluetoothMultiplayerMode _desiredMode;

	
	void Start ()
	{
		// Four seats, matching the four-connection HostTopology and the fixed loop in isTableFull;
		// as an array of structs every slot starts with connected false.
		userInfos = new UserInfo[4];

		// First runs after 15 s and then every 15 s, so the 30 s guest timeout spans roughly two
		// missed pings.
		InvokeRepeating("RepeatingFunction", 15, 15);
	}

	private void RepeatingFunction()
	{
		Debug.Log ("REPEATING function");
		// i am a server
		if (_localServer) {
			// I tell everyone i'm still here
			_localServer.BroadcastPing();

			// Checking clients' last pings
			_localServer.CheckClientDisconnect();

		} else if (_myConnectionId != -1) { // i am a client
			// I need to check my last ping
			if ((DateTime.UtcNow - _lastPing).TotalSeconds > 30) {
				// The server hasn't responded in 30 seconds! 
				StopAdvertising();
				// Shows the alert, returns to the menu and destroys this object, which lets
				// OnDestroy stop advertising and drop the Bluetooth subscriptions.
				AlertPanel.Instance().addAlert("Alert.ServerDisconnected", "Alert.LostConnectionWithServer", "Alert.OK");
				SceneManager.LoadScene("02Menu2_02");
				Destroy(gameObject);
			} else {
				// I still need to act like I'm here
				Hashtable operation = new Hashtable();
				// The guest keep-alive uses the same eventType 199 that HandleMultiEvent treats as
				// the host's ping.
				operation.Add("eventType", (byte)199);
				operation.Add("seat", _tablePosition);
				SendMessageToServer(operation);
			}
		}
	}

	void Awake()
	{
		// Awake runs before Start, so the transport and Bluetooth subscriptions exist before the
		// userInfos array is allocated.
		init();
	}
	
	void init()
	{
		NetworkTransport.Init();
		// Ends any earlier LocalMultiPlayer session and resets its id before advertising again, so
		// this object always starts as a fresh non-host.
		LocalMultiPlayer.disconnectAndEndSession();
		LocalMultiPlayer.resetSessionId ();
		isMultiPeerServer = false;
		StartAdvertising();
		
		// BLUETOOTHHHHH

		// The library will check if all prerequisites are passed and show a message to user if something is wrong.
		AndroidBluetoothMultiplayer.Initialize("8ce255c0-200a-11e0-ac64-0800200c9a66");

		// This is a good place to subsribe for library events
		AndroidBluetoothMultiplayer.SetVerboseLog(true);
		// Each handler subscribed here has a matching removal in OnDestroy; any new handler needs
		// both.
		AndroidBluetoothMultiplayer.ListeningStarted += OnBluetoothListeningStarted;
		AndroidBluetoothMultiplayer.ListeningStopped += OnBluetoothListeningStopped;
	
		AndroidBluetoothMultiplayer.AdapterEnabled += OnBluetoothAdapterEnabled;
		AndroidBluetoothMultiplayer.AdapterEnableFailed += OnBluetoothAdapterEnableFailed;
		AndroidBluetoothMultiplayer.AdapterDisabled += OnBluetoothAdapterDisabled;

		AndroidBluetoothMultiplayer.DiscoverabilityEnabled += OnBluetoothDiscoverabilityEnabled;
		AndroidBluetoothMultiplayer.DiscoverabilityEnableFailed += OnBluetoothDiscoverabilityEnableFailed;

		AndroidBluetoothMultiplayer.ConnectedToServer += OnBluetoothConnectedToServer;
		AndroidBluetoothMultiplayer.ConnectionToServerFailed += OnBluetoothConnectionToServerFailed;
		AndroidBluetoothMultiplayer.DisconnectedFromServer += OnBluetoothDisconnectedFromServer;

		AndroidBluetoothMultiplayer.ClientConnected += OnBluetoothClientConnected;
		AndroidBluetoothMultiplayer.ClientDisconnected += OnBluetoothClientDisconnected;

		AndroidBluetoothMultiplayer.DevicePicked += OnBluetoothDevicePicked;
	}

	// Class destruction
	void OnDestroy()
	{
		StopAdvertising();
		LocalMultiPlayer.disconnectAndEndSession();
		// Unsubscribe to bluetooth events
		AndroidBluetoothMultiplayer.ListeningStarted -= OnBluetoothListeningStarted;
		AndroidBluetoothMultiplayer.ListeningStopped -= OnBluetoothListeningStopped;
		
		AndroidBluetoothMultiplayer.AdapterEnabled -= OnBluetoothAdapterEnabled;
		AndroidBluetoothMultiplayer.AdapterEnableFailed -= OnBluetoothAdapterEnableFailed;
		AndroidBluetoothMultiplayer.AdapterDisabled -= OnBluetoothAdapterDisabled;
		
		AndroidBluetoothMultiplayer.DiscoverabilityEnabled -= OnBluetoothDiscoverabilityEnabled;
		AndroidBluetoothMultiplayer.DiscoverabilityEnableFailed -= OnBluetoothDiscoverabilityEnableFailed;
		
		AndroidBluetoothMultiplayer.ConnectedToServer -= OnBluetoothConnectedToServer;
		AndroidBluetoothMultiplayer.ConnectionToServerFailed -= OnBluetoothConnectionToServerFailed;
		AndroidBluetoothMultiplayer.DisconnectedFromServer -= OnBluetoothDisconnectedFromServer;
		
		AndroidBluetoothMultiplayer.ClientConnected -= OnBluetoothClientConnected;
		AndroidBluetoothMultiplayer.ClientDisconnected -= OnBluetoothClientDisconnected;
		
		AndroidBluetoothMultiplayer.DevicePicked -= OnBluetoothDevicePicked;

		// Shutdown comes last, after every session and event link above is released.
		NetworkTransport.Shutdown();
	}

	void Update()
	{
		int recHostId; 
		int connectionId; 
		int channelId; 
		// A fresh 1024-byte buffer is used each frame; dataSize gives how much of it holds the
		// message.
		byte[] recBuffer = new byte[1024]; 
		int bufferSize = 1024; 
		int dataSize;
		byte error;
		// Only one event is taken per frame, so a backlog of messages drains one per frame.
		NetworkEventType recData = NetworkTransport.Receive(out recHostId, out connectionId, out channelId, recBuffer, bufferSize, out dataSize, out error);
		switch (recData)
		{
			case NetworkEventType.DataEvent:
				// The host expects "message" to be a nested object, as SendMessageToServer builds
				// it, and re-serializes it to text for the LocalServer.
				if (_myConnectionId == -1) { // i am the server
					string message = StringUtils.GetString(recBuffer, dataSize);
					IDictionary messageObject = (IDictionary)MiniJSON.Json.Deserialize(message);

					string method = (string) messageObject["method"];
					IDictionary param = (IDictionary) messageObject["message"];

					switch (method)
					{
						case "GotMessageForServer":
							GotMessageForServer(MiniJSON.Json.Serialize(param));
							break;
						default:
							break;
					}
				} else { // i am a client
					string message = StringUtils.GetString(recBuffer, dataSize);
					IDictionary messageObject = (IDictionary)MiniJSON.Json.Deserialize(message);

					string method = (string) messageObject["method"];
					// Guests expect "message" to be a string, as SendMessageToClient builds it, so
					// the cast here and the one in the host branch must stay in step with the two
					// senders.
					string param = (string) messageObject["message"];

					switch (method)
					{
						case "GotOperationResponse":
							GotOperationResponse(param);
							break;
						case "GotMultiEvent":
							GotMultiEvent(param);
							break;
						default:
							Debug.Log("FenviNor : wtf is this ?" + method);
							break;
					}
				}
			break;
			case NetworkEventType.Nothing:
			break;
			case NetworkEventType.ConnectEvent:
				// if connect event is from oneself then ignore it
				if (_myConnectionId == connectionId) {// because server still sends message to itself because this is multipeer
					return;
				} else {
					_localServer.networkPlayerConnected(recHostId, connectionId, channelId);
				}
			break;
			case NetworkEventType.DisconnectEvent:
				// Both branches show an alert, load the menu and destroy this object; only the
				// guest's own disconnect clears _myConnectionId first.
				if (_myConnectionId == connectionId) {
					_myConnectionId = -1;
					AlertPanel.Instance().addAlert("Alert.APlayerDisconnected", "Alert.LostConnectionWithServer", "Alert.OK");
					Application.LoadLevel("02Menu2_02");
					Destroy(gameObject);

				} else {
					_localServer.networkPlayerDisconnected(connectionId);
					AlertPanel.Instance().addAlert("Alert.APlayerDisconnected", "Alert.LostConnectionWithServer", "Alert.OK");
					Application.LoadLevel("02Menu2_02");
					Destroy(gameObject);

				}
			break;
		}

	}

	
	private void ConnectToServer()
	{
		NetworkTransport.Init();
		ConnectionConfig config = new ConnectionConfig();
		_channelReliable = config.AddChannel(QosType.Reliable);
		// Up to four connections; AddHost with port 0 leaves the local port choice to the
		// transport, since only the host needs a known port.
		HostTopology topology = new HostTopology(config, 4);
		_myHostId = NetworkTransport.AddHost(topology, 0);

		byte error;
		// The connection id is kept even when the error check below fails; a failure is only
		// logged.
		_myConnectionId = NetworkTransport.Connect(_myHostId, kLocalIp, kPort, 0, out error);
		if ((NetworkError)error != NetworkError.Ok)
		{
			NetworkError nerror = (NetworkError)error;
			Debug.Log("FenviNor: ConnectToServer Error " + nerror.ToString());
		}

	}

	private void InitializeServer()
	{

		NetworkTransport.Init();
		ConnectionConfig config = new ConnectionConfig();
		// Like ConnectToServer this adds exactly one reliable channel, so the channel ids on the
		// two sides agree.
		config.AddChannel(QosType.Reliable);
		HostTopology topology = new HostTopology(config, 4);
		NetworkTransport.AddHost(topology, kPort);
	}

	public override void SendMessageToClient(int clientHostId, int clientConnectionId, int channelId, string method, string message)
	{
		byte error;
		Hashtable messageObject = new Hashtable();
		messageObject.Add("method", method);
		// The message is stored as a string, which is what the guest branch of Update casts it to.
		messageObject.Add("message", message);
		
		string messageString = MiniJSON.Json.Serialize(messageObject);
		byte[] buffer = StringUtils.GetBytes(messageString);
		NetworkTransport.Send(clientHostId, clientConnectionId, channelId, buffer, buffer.Length, out error);
		
		if ((NetworkError)error != NetworkError.Ok)
		{
			NetworkError nerror = (NetworkError)error;
			Debug.Log("SendMessageToClient FenviNor: Error " + nerror.ToString());
		}
	}

	private void SendMessageToServer(Hashtable message)
	{
		if (_localServer) 
		{// send directly to server if i am the server
			// The host skips the network and hands the serialized operation straight to its own
			// LocalServer.
			_localServer.GotMessageFromClient(MiniJSON.Json.Serialize(message));	
		} else 
		{
			byte error;
			Hashtable messageObject = new Hashtable();
			messageObject.Add("method", "GotMessageForServer");
			// The operation Hashtable is nested as an object, not text, matching the host branch
			// of Update.
			messageObject.Add("message", message);
			
			string messageString = MiniJSON.Json.Serialize(messageObject);
			byte[] buffer = StringUtils.GetBytes(messageString);
			NetworkTransport.Send(_myHostId, _myConnectionId, _channelReliable, buffer, buffer.Length, out error);
			
			if ((NetworkError)error != NetworkError.Ok)
			{
				NetworkError nerror = (NetworkError)error;
				Debug.Log("FenviNor: Error sending message to server " + nerror.ToString());
			}
		}
	}
	// to be a server
	
	public override void becomeAServer()
	{
		Debug.Log ("Become a server");
		isMultiPeerServer = true;
		// Seat 0 is the host's own seat, and Start must already have allocated userInfos.
		userInfos[0].alias = LocalMultiPlayer.getLocalPeerName();
		userInfos[0].connected = true;
		userInfos[0].isBot = false;
		userInfos[0].sprite = userAvatar;
		userInfos[0].score = 0;
		userInfos[0].played = 0;

		// BLUETOOTHHHHH
		if (AndroidBluetoothMultiplayer.GetIsBluetoothEnabled()) 
		{
			// Disconnect any active network session
			Network.Disconnect();
			AndroidBluetoothMultiplayer.StartServer(kPort);
			
			if (AndroidBluetoothMultiplayer.GetIsDiscoverable())
			{
				// Proceed with game...
				GoToGamePlayScene();
			}
			else
			{
				// Requests 180 s of discoverability; OnBluetoothDiscoverabilityEnabled then loads
				// the gameplay scene.
				AndroidBluetoothMultiplayer.RequestEnableDiscoverability(180);
			}
		}
		else
		{
			// With Bluetooth off, the mode is recorded so OnBluetoothAdapterEnabled can finish the
			// server setup later.
			_desiredMode = BluetoothMultiplayerMode.Server;
			AndroidBluetoothMultiplayer.RequestEnableDiscoverability(180);
		}
	}

	public override void becomeAClient()
	{
		Debug.Log ("Become a client");
		// BLUETOOTHHHHH
		if (AndroidBluetoothMultiplayer.GetIsBluetoothEnabled())
		{
			// Disconnect any active network session
			Network.Disconnect();
			// Picking a device fires DevicePicked, which starts the Bluetooth connection.
			AndroidBluetoothMultiplayer.ShowDeviceList(false);
		}
		else
		{
			_desiredMode = BluetoothMultiplayerMode.Client;
			AndroidBluetoothMultiplayer.RequestEnableBluetooth();
		}
	}

	public override void GotOperationResponse(string param)
	{
		HandleOperationResponse(param);
	}

	private void HandleOperationResponse(string param)
	{
		Debug.Log("Multi peer client got multi response = " + param);
		IDictionary response = (IDictionary)MiniJSON.Json.Deserialize (param);
		// Convert.ToByte accepts whatever numeric type the JSON parser produced; responseType 113
		// goes to JoinTableResult.
		byte responseType = Convert.ToByte (response ["responseType"]);
		switch (responseType) {
		case 113:
			JoinTableResult (response);
			break;
		case (byte)ServerConnector.ResponseType.Move:
			break;
		default:
			break;
		}

		// Every response, including types with no case above, is forwarded to OnOperation
		// subscribers.
		OnOperation (response);
	}

	public override void GotMultiEvent(string param)
	{
		HandleMultiEvent(param);
	}

	private void HandleMultiEvent(string param)
	{
		Debug.Log("Multi peer client got multi event = " + param);
		IDictionary multiEvent = (IDictionary) MiniJSON.Json.Deserialize(param);
		byte eventType = Convert.ToByte(multiEvent["eventType"]);
		switch (eventType) {
		case (byte)ServerConnector.EventType.JoinTable:
			JoinTableEvent (multiEvent);
			break;
		case (byte)ServerConnector.EventType.LeaveTable:
			LeaveTableEvent (multiEvent);
			break;
		case 199:
			// RepeatingFunction compares this timestamp against its 30 s limit.
			_lastPing = DateTime.UtcNow;
			Debug.Log ("The client got a ping event " + _lastPing);
			break;
		default:
			break;
		}
		// Every event, pings included, reaches OnEvent subscribers after the seat table is
		// updated.
		OnEvent (multiEvent);
	}

	public override void FillTableWithBots()
	{
		_localServer.FillTableWithBots ();
		// Stops Bluetooth listening once bots fill the empty seats, so no further devices can
		// join.
		AndroidBluetoothMultiplayer.StopListening();
	}

	private void GotMessageForServer(string param)
	{
		HandleMessageForServer(param);
	}

	private void HandleMessageForServer(string param)
	{
		// Does something only on the host; on a guest _localServer is unset and the message is
		// dropped.
		if (_localServer)
		{
			_localServer.GotMessageFromClient(param);
		}
	}

	private void JoinTableFailed(string reason)
	{
		Debug.LogError("Join local table failed!!!");
		AlertPanel.Instance().addAlert("Alert.JoinLocalTableFailed", reason, "Alert.OK");
		SceneManager.LoadScene("02Menu2_02");
		// Follows the same exit route as a lost server: alert, menu scene, then destroy.
		Destroy(gameObject);
	}

	public override void NextGame(int[] pregameItems)
	{
		Debug.Log("Sending Next Game!");
		Hashtable operation = new Hashtable();
		operation.Add("eventType", (byte)ServerConnector.EventType.NextGame);
		// Sends this player's own seat; pregameItems is not part of the message.
		operation.Add("seat", _tablePosition);
		SendMessageToServer(operation);
	}

	public override void SendMove(int[] cards, int position)
	{
		Hashtable operation = new Hashtable();
		operation.Add("eventType", (byte)ServerConnector.EventType.Move);
		// The seat comes from the caller rather than _tablePosition.
		operation.Add("seat", position);
		operation.Add("cards", cards);
		SendMessageToServer(operation);
	}

	private void GoToGamePlayScene()
	{
		Application.LoadLevel("04HostMultiGamePlay4");
	}

	private void OnBluetoothListeningStarted()
	{
		Debug.Log("Event - ListeningStarted");
		// Opens the transport host on kPort that guests later reach over loopback.
		InitializeServer();
	}

	private void OnBluetoothListeningStopped()
	{
		Debug.Log("Event - ListeningStopped");
	}

	private void OnBluetoothDevicePicked(BluetoothDevice device)
	{
		Debug.Log("Event - DevicePicked: ");
		// Uses the same port as StartServer; success raises ConnectedToServer, which opens the
		// transport connection.
		AndroidBluetoothMultiplayer.Connect(device.Address, kPort);
	}

	private void OnBluetoothClientDisconnected(BluetoothDevice device)
	{
		Debug.Log("Event - ClientDisconnected: ");
	}

	private void OnBluetoothClientConnected(BluetoothDevice device)
	{
		Debug.Log("Event - ClientConnected: ");
	}


	private void OnBluetoothDisconnectedFromServer(BluetoothDevice device)
	{
		Debug.Log("Event - DisconnectedFromServer: ");
		Network.Disconnect();
	}

	private void OnBluetoothConnectionToServerFailed(BluetoothDevice device)
	{
		Debug.Log("Event - ConnectionToServerFailed: ");
	}

	private void OnBluetoothConnectedToServer(BluetoothDevice device)
	{
		Debug.Log("Event - ConnectedToServer: ");
		ConnectToServer();
	}

	private void OnBluetoothAdapterDisabled()
	{
		Debug.Log("Event - AdapterDisabled");
	}

	private void OnBluetoothAdapterEnableFailed()
	{
		Debug.Log("Event - AdapterEnableFailed");
	}

	private void OnBluetoothAdapterEnabled()
	{
		Debug.Log("Event - AdapterEnabled");
		
		// Repeats the Bluetooth-on branch of becomeAServer or becomeAClient for the recorded mode.
		switch (_desiredMode)
		{
		case BluetoothMultiplayerMode.Server:
			// Disconnect any active network session
			Network.Disconnect();
			AndroidBluetoothMultiplayer.StartServer(kPort);
			
			if (AndroidBluetoothMultiplayer.GetIsDiscoverable())
			{
				// Proceed with game...
				GoToGamePlayScene();
			}
			else
			{
				AndroidBluetoothMultiplayer.RequestEnableDiscoverability(180);
			}
			break;
		case BluetoothMultiplayerMode.Client:
			// Disconnect any active network session
			Network.Disconnect();
			AndroidBluetoothMultiplayer.ShowDeviceList(false);
			break;
		}
		
		// Reset afterwards so a later adapter-enable with no pending request matches no case.
		_desiredMode = BluetoothMultiplayerMode.None;
	}

	private void OnBluetoothDiscoverabilityEnableFailed()
	{
		Debug.Log("Event - DiscoverabilityEnableFailed");
	}

	private void OnBluetoothDiscoverabilityEnabled(int discoverabilityDuration)
	{
		Debug.Log(string.Format("Event - DiscoverabilityEnabled: {0} seconds", discoverabilityDuration));
		
		// Proceed with game...
		GoToGamePlayScene();
	}
}
