/*
 * Acts as the local player's client when the game server runs inside the same app. Outgoing
 * requests are built as hashtables, serialized to JSON and handed straight to _localServer.
 * Incoming responses and events arrive as JSON strings, are deserialized, and are passed on to
 * OnOperation or OnEvent. Awake marks the client as not being a server, Start allocates four seat
 * records, and becomeAServer fills seat 0 with the local peer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Simulate a photon client. This is the local players' client
/// </summary>
public class LocalMultiPeerClient : MultiPeerClientInterface
{

	// Use this for initialization
	void Start ()
	{
		userInfos = new MultiPeerClientInterface.UserInfo[4];
	}
	
	void Awake(){
		init();	
	}


	void init(){
		isMultiPeerServer = false;
	}

	/// <summary>
	/// Writes into userInfos, so it relies on the array allocated in Start.
	/// </summary>
	public override void becomeAServer ()
	{
		isMultiPeerServer = true;
		userInfos[0].alias = LocalMultiPlayer.getLocalPeerName(); 
		userInfos[0].connected = true;
		userInfos[0].isBot = false;
		userInfos[0].sprite = userAvatar;
		userInfos[0].score = 0;
		userInfos[0].played = 0;
	}

	public override void becomeAClient ()
	{
		Debug.Log("Become a client");
	}

	public override GameState loadGame ()
	{
		return _localServer.LoadSavedGame();
	}

	public override void savedGameLoaded (GameState gs)
	{
		_localServer.savedGameLoaded(gs);
	}

	public override void GotOperationResponse (string param)
	{
		HandleOperationResponse ( param);
	}

	/*Normaly we receive operation response from the server, but in this local version, we R the server!*/
	void HandleOperationResponse (string param)
	{
		Debug.Log("Multi peer client got multi response = " + param);
		// Convert and retrieve the data
		System.Collections.IDictionary message = (System.Collections.IDictionary)MiniJSON.Json.Deserialize(param) ;	
		// Convert.ToByte accepts whichever numeric type the JSON parser produced for the field.
		byte type = System.Convert.ToByte(message["responseType"]);


		// None of these cases does anything, so every response, listed or not, reaches OnOperation
		// unchanged.
		switch(type)
		{
		case (byte)ServerConnector.ResponseType.StartGame:
			break;
		case (byte)ServerConnector.ResponseType.BotDecidedMove: //not meant for the client, oops!
			break;
		case (byte)ServerConnector.ResponseType.NextGame:
			break;
		case (byte)ServerConnector.ResponseType.Move:
			break;
		case (byte)ServerConnector.ResponseType.EndGame:
			break;
		case (byte)ServerConnector.ResponseType.RejectedMove:
			break;
		case (byte)ServerConnector.ResponseType.Dealt:
			break;
		case (byte)ServerConnector.ResponseType.UpdatedTurnInfo:
			break;
		}
		
		OnOperation(message);
	}

	public override void GotMultiEvent (string param)
	{
		HandleMultiEvent ( param);
	}

	void HandleMultiEvent(string param)
	{
		AlrilioLog.LogDebug("Multi peer client got multi event = " + param);
		// Convert and retrieve the data
		System.Collections.IDictionary message = (System.Collections.IDictionary)MiniJSON.Json.Deserialize(param) ;	
		byte type = System.Convert.ToByte(message["eventType"]);

		// Join and leave events update seat state first; every event, handled here or not, is then
		// forwarded to OnEvent.
		switch(type)
		{
			case (byte)ServerConnector.EventType.JoinTable:
			JoinTableEvent(message);
			break;
		
		case (byte)ServerConnector.EventType.LeaveTable:
			LeaveTableEvent(message);
			break;
		}
		OnEvent(message);
	}

	public void GotMessageForServer(string param)
	{
		HandleMessageForServer(param);
	}

	void LeaveTableEvent(System.Collections.IDictionary message)
	{
		int position = System.Convert.ToInt32 (message["seat"]);
		// If the seat that left is this client's own, it shows a disconnection alert, loads the
		// menu scene and destroys itself. For any other seat, that seat's record is reset.
		if (position == _tablePosition) {
			AlertPanel.Instance().addAlert("Alert.ServerDisconnected", string.Empty, new string[]{"Alert.OK"});
			UnityEngine.SceneManagement.SceneManager.LoadScene("02Menu2_02");
			GameObject.Destroy (gameObject);
		}
		else{
			// The seat number is used directly as an index, so it must fall within the four seats
			// allocated in Start.
			userInfos[position].connected = false;
			userInfos[position].isBot = false;
			userInfos[position].alias = string.Empty;
			userInfos[position].score = 0;
			userInfos[position].played = 0;
		}
	}

	void JoinTableFailed(string reason)
	{
		AlertPanel.Instance().addAlert("Alert.JoinLocalTableFailed", reason, new string[]{"Alert.OK"});
		UnityEngine.SceneManagement.SceneManager.LoadScene("02Menu2_02");
		GameObject.Destroy (gameObject);
	}

	/// <summary>
	/// Only the event type and this client's own seat are sent; pregameItems is not included.
	/// </summary>
	public override void NextGame (int[] pregameItems)
	{
		Hashtable hash = new Hashtable ();
		hash.Add ("eventType", (byte)ServerConnector.EventType.NextGame);
		hash.Add ("seat", _tablePosition);
		SendMessageToServer(hash);
	}


	/// <summary>
	/// Unlike NextGame, the seat is taken from the argument, not from _tablePosition.
	/// </summary>
	public override void SendMove (int[] cards, int position)
	{
		Hashtable hash = new Hashtable ();
		hash.Add ("eventType", (byte)ServerConnector.EventType.Move);
		hash.Add ("seat", position);
		hash.Add ("cards", cards);
		SendMessageToServer(hash);
	}
	private void SendMessageToServer(Hashtable message)
	{
		// Without a local server the message is silently dropped.
		if (_localServer) {
			_localServer.GotMessageFromClient(MiniJSON.Json.Serialize(message));
		}
	}
}
