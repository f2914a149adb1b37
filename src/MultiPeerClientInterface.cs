/*
 * Holds the table state shared by the multiplayer client: four UserInfo seats, the local seat, the
 * last ping time and an optional LocalServer that marks the host. It also provides overridable
 * entry points with empty defaults. Subclasses pass parsed server messages to JoinTableResult,
 * JoinTableEvent and LeaveTableEvent, which rewrite the seats and switch scenes, and publish
 * events and operations to subscribers through OnEvent and OnOperation. LocalMultiPlayer
 * advertising is guarded by isAdvertising, so repeated start or stop calls do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class MultiPeerClientInterface : MonoBehaviour {
	/// <summary>
	/// A non-null value marks this player as host; guests leave it unset.
	/// </summary>
	public LocalServer _localServer;
	public int _tablePosition;
	protected string _serverId;
	protected DateTime _lastPing;

	public UserInfo[] userInfos;
	public Sprite userAvatar;
	public Sprite[] botAvatars;
	
	public bool isMultiPeerServer { get; protected set; }
	public bool isAdvertising { get; protected set; }
	public AlertPanel _alertPanel;

	/// <summary>
	/// A struct, so writes such as userInfos[i].alias change the array slot in place, while a copy
	/// taken into a local would not.
	/// </summary>
	public struct UserInfo
	{
		public bool connected;
		public bool isBot;
		public string alias;
		public int score;
		public int played;
		public Sprite sprite;
	}
	//-----public APIs-----
	public virtual void SendMessageToClient(int hostId, int connectionId, int channelId, string method, string message)
	{
		
	}
	
	public virtual void GotOperationResponse(string param)
	{
		
	}
	
	public virtual void GotMultiEvent(string param)
	{
		
	}
	
	public virtual void becomeAServer()
	{
		
	}
	
	public virtual void becomeAClient()
	{
		
	}

	public virtual void NextGame(int[] pregameItems)
	{
		
	}
	
	public virtual void SendMove(int[] cards, int position)
	{
		
	}
	
	public virtual GameState loadGame()
	{
		return null;
	}
	
	public virtual void savedGameLoaded(GameState gs)
	{
	}
	
	public virtual void saveGame()
	{
		// Needs _localServer, so only the host can save.
		_localServer.SaveGameState();
	}

	public virtual void FillTableWithBots()
	{
		_localServer.FillTableWithBots ();
	}

	public virtual bool isTableFull() 
	{
		// Checks exactly seats 0 to 3, so userInfos must hold at least four entries.
		for(int i = 0; i < 4; i++)
		{
			if (userInfos [i].connected == false)
				return false;
		}
		return true;
	}

	//-----event dispatchers-----
	public event MultiPeerEventHandler _eventHandler;
	public event MultiPeerOperationHandler _operationHandler;
	protected virtual void OnEvent(IDictionary e)
	{
		// Copying the delegate first means a subscriber removed after the null check cannot cause
		// a null call.
		MultiPeerEventHandler handler = _eventHandler;
		if (handler != null)
			handler(e);
	}
	
	protected virtual void OnOperation(IDictionary e)
	{
		MultiPeerOperationHandler handler = _operationHandler;
		if (handler != null)
			handler(e);
	}

	protected void StartAdvertising()
	{
		// The flag makes repeated calls do nothing, and StopAdvertising mirrors it.
		if (isAdvertising)
			return;
		isAdvertising = true;
		LocalMultiPlayer.advertiseCurrentDevice();
	}
	
	protected void StopAdvertising()
	{
		if (!isAdvertising)
			return;
		LocalMultiPlayer.stopAdvertising();
		isAdvertising = false;
	}

	protected void JoinTableResult(IDictionary message)
	{
		// On a refused join the seat state stays unchanged.
		if (!(bool)message ["result"]) {
			Debug.LogError ("Cannot join table");
			return;
		}
        _tablePosition = Convert.ToInt32 (message ["seat"]);
        _serverId = (string)message ["serverId"];
		// Starts the 30 s ping window now; seat and ping time are stored before the list check
		// below.
		_lastPing = DateTime.UtcNow;
        Debug.Log ("blah " + _serverId);
        Debug.Log ("blah " + message [  "connected"]);
        Debug.Log ("blah " + message ["connected"].GetType ());
        IList connected = message ["connected"] as IList;
        IList names = message ["names"] as IList;
        if (connected == null || names == null || connected.Count < 4 || names.Count < 4 || userInfos == null || userInfos.Length < 4) {
			Debug.LogError ("Join table result has an invalid seat list");
			return;
		}
        Debug.Log ("well???? " + names [0].GetType ());
        for (int i = 0; i < 4; i++) {
			// Each seat is rebuilt from a fresh struct, so score and played restart at 0 and
			// unconnected seats keep no old alias.
			userInfos[i] = new UserInfo();
			if((bool)connected[i])
			{
				userInfos[i].connected = true;
				userInfos[i].isBot = false;
				userInfos[i].alias = (string) names[i];
				userInfos[i].sprite = userAvatar;
				Debug.Log("user @ " + i + " is connected "+userInfos[i].alias);
			}
			else
			{
				userInfos[i].connected = false;
			}
		}

		SceneManager.LoadScene("04JoinMultiGamePlay4");
	}

	protected void JoinTableEvent(IDictionary message)
	{
		Debug.Log("Multi peer client join table event " + message);
		int pos = Convert.ToInt32(message["seat"]);
		if (!IsValidSeat(pos)) {
			Debug.LogError("Join table event with invalid seat " + pos);
			return;
		}
		userInfos [pos].connected = true;
		userInfos [pos].isBot = Convert.ToBoolean (message ["isBot"]);
		if (userInfos [pos].isBot) {
			// Random.Range with ints excludes the upper bound, giving index 0 or 1, so botAvatars
			// needs at least two entries.
			userInfos [pos].sprite = botAvatars[UnityEngine.Random.Range(0, 2)];
		} else {
			userInfos [pos].sprite = userAvatar;
		}
		userInfos[pos].alias = message["peerId"] as string;
		userInfos[pos].score = 0;
		userInfos[pos].played = 0;
	}

	protected void LeaveTableEvent(IDictionary message)
	{
		Debug.Log("Multi peer client leave table event " + message);
		int pos = Convert.ToInt32(message["seat"]);
		if (!IsValidSeat(pos)) {
			Debug.LogError("Leave table event with invalid seat " + pos);
			return;
		}
		// Being told that one's own seat left ends the session at once.
		if (pos == _tablePosition) {
			Debug.LogError("The server said i left?!!!");
			AlertPanel.Instance().addAlert("Alert.ServerDisconnected", string.Empty, "Alert.OK");
			SceneManager.LoadScene("02Menu2_02");
			Destroy(gameObject);
			return;
		}

        userInfos[pos].connected = false;
        userInfos[pos].isBot = false;
        userInfos[pos].alias = string.Empty;
        userInfos[pos].score = 0;
		userInfos[pos].played = 0;

		// Any other player leaving also clears that seat and returns to the menu.
		AlertPanel.Instance().addAlert("Alert.APlayerDisconnected", string.Empty, "Alert.OK");
		SceneManager.LoadScene("02Menu2_02");
		Destroy(gameObject);
		
	}
	
	protected void HandleMessageForServer(string param)
	{
		if (_localServer)
		{
			_localServer.GotMessageFromClient(param);
		}
	}

	private bool IsValidSeat(int pos)
	{
		// With four seats, pos 4 or -1 is rejected.
		return userInfos != null && pos >= 0 && pos < userInfos.Length;
	}

}
