/*
 * Lobby screen controller that reacts to the shared Big2PhotonClient. Start hooks the client's
 * state and event handlers, shows score and points on the top bar, then joins the lobby room or
 * rejoins a remembered table; OnDestroy unhooks the handlers. State changes drive the spinner, the
 * ad banner and scene loads. Table-list events maintain _tableInfos, which OpenTablesTable reads
 * on each RefreshTable call. JoinAnyTable picks a random listed table or asks for a new one.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using ExitGames.Client.Photon;
using SmartLocalization;

public class LobbySceneScript : MonoBehaviour {
	public OpenTablesTable _openTables;
	private TopBarScript _topBarScript;
	public TextMesh _roomNameMesh;
    private AlrilioRevMobBanner _adControl;
	/// <summary>
	/// Set when the client reports LeavingRoom, so the next logged-in state returns to the menu
	/// instead of rejoining the lobby room.
	/// </summary>
	private bool _leavingRoom = false;

	/// <summary>
	/// Shared with OpenTablesTable, which builds its rows from this list by index.
	/// </summary>
	public List<TableInfo> _tableInfos = new List<TableInfo>();
	
	// Use this for initialization
	void Start () {
		Big2PhotonClient client = Big2PhotonClient.Instance();
		client._stateChangeHandler += ClientStateChange;
		client._eventHandler += UpdateEventHandler;
		
		GameObject topBar = GameObject.Find("1TopBar");
		if(topBar){
			_topBarScript = topBar.GetComponent<TopBarScript>();
		}
		
		if(_topBarScript){
			_topBarScript.UpdateScoreAndRounds(client._score, client._played, client._currentStreak);
			_topBarScript.UpdatePoints(client.Points);
		}

		_roomNameMesh.text = "-";
		// When the client still holds a table name, that table is rejoined instead of the lobby
		// room.
		if(Big2PhotonClient.Instance()._table == null){
			Big2PhotonClient.Instance().JoinRoom();
		}
		else{
			Debug.Log ("Trying to rejoin table " + Big2PhotonClient.Instance()._table);
			Big2PhotonClient.Instance().RejoinTable(Big2PhotonClient.Instance()._table);
		}
		
		GameObject revmob = GameObject.Find("0Revmob");
		if (revmob) {
			_adControl = revmob.GetComponent<AlrilioRevMobBanner>();
			_adControl.ShowBanner();
		} else {
			Debug.Log("Revmob module missing!!");
		}
		
		_leavingRoom = false;
	}
	
	/// <summary>
	/// Removes the handlers added in Start, so later client events no longer reach this destroyed
	/// object.
	/// </summary>
	void OnDestroy(){
		Big2PhotonClient.Instance()._stateChangeHandler -= ClientStateChange;
		Big2PhotonClient.Instance()._eventHandler -= UpdateEventHandler;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ClientStateChange(Big2PhotonClient.ClientState state){
		switch(state){
			case Big2PhotonClient.ClientState.Disconnected:
				break;
			case Big2PhotonClient.ClientState.Connecting:
				break;
			case Big2PhotonClient.ClientState.Connected:
				//Assume going back to menu
				if(_adControl) _adControl.HideBanner();
				SceneManager.LoadScene("02Menu2_02");
				break;
			case Big2PhotonClient.ClientState.Disconnecting:
				break;
			case Big2PhotonClient.ClientState.LoggingIn:
				break;
			case Big2PhotonClient.ClientState.LoggedInAnonymously:
			case Big2PhotonClient.ClientState.LoggedInWithAccount:
				if(_adControl) _adControl.HideBanner();
				Debug.Log("I am logged in");
				if(!_leavingRoom)
					Big2PhotonClient.Instance().JoinRoom();
				else
					SceneManager.LoadScene("02Menu2_02");
				break;
			case Big2PhotonClient.ClientState.EnteringRoom:
				AlertPanel.Instance().showSpinner();
				break;
			case Big2PhotonClient.ClientState.InRoom:
				AlertPanel.Instance().hideSpinner();
				// The room label depends on the client's score: any positive score shows the
				// expert label, and zero or below shows the normal one.
				if(Big2PhotonClient.Instance()._score > 0) {
					_roomNameMesh.text = LanguageManager.Instance.GetTextValue("Lobby.Expert");
				} else {
					_roomNameMesh.text = LanguageManager.Instance.GetTextValue("Lobby.Normal");
				}
				break;
			case Big2PhotonClient.ClientState.LeavingRoom:
				_leavingRoom = true;
				break;
			// Each table-related state hides the banner and the spinner before loading its own
			// scene.
			case Big2PhotonClient.ClientState.LookingAtTable:
				if(_adControl) _adControl.HideBanner();
				AlertPanel.Instance().hideSpinner();
				SceneManager.LoadScene("06LookAtTable");
				break;
			case Big2PhotonClient.ClientState.EnteringTable:
				AlertPanel.Instance().showSpinner();
				break;
			case Big2PhotonClient.ClientState.InTable:
				if(_adControl) _adControl.HideBanner();
				AlertPanel.Instance().hideSpinner();
				SceneManager.LoadScene("05OnlineGamePlay3");
				break;
			case Big2PhotonClient.ClientState.LeavingTable:
				break;
			case Big2PhotonClient.ClientState.LoggingOut:
				break;
		}
	}
	
	/// <summary>
	/// Only the two table-list event codes change anything; all other codes fall through without
	/// effect.
	/// </summary>
	public void UpdateEventHandler(EventData photonEvent){
		switch (photonEvent.Code){
			case (byte)Big2Enum.Big2ServerEventCodes.JoinEvent:
				break;
			case (byte)Big2Enum.Big2ServerEventCodes.LeaveEvent:
				break;
			case (byte)Big2Enum.Big2ServerEventCodes.NextGameEvent:
				break;
			case (byte)Big2Enum.Big2ServerEventCodes.MoveEvent:
				break;
			case (byte)Big2Enum.Big2ServerEventCodes.ScoreEvent:
				break;
			case (byte)Big2Enum.Big2ServerEventCodes.TableListEvent: //ReceiveTables is received from server
				//show list of tables
				System.Collections.Hashtable tableResult = (System.Collections.Hashtable) photonEvent.Parameters[(byte)Big2Enum.Big2EventParameterCodes.Data];
				
				// A full list replaces every entry. Each pair maps a table name to its player
				// count sent as a string, and Int32.Parse throws if that string is not a number.
				_tableInfos.Clear();
				foreach(System.Collections.DictionaryEntry entry in tableResult){
					_tableInfos.Add(new TableInfo((string) entry.Key, Int32.Parse((string)entry.Value)));
				}

				//Build a scroll view and start the scrolling
				_openTables.RefreshTable();

				break;
			case (byte)Big2Enum.Big2ServerEventCodes.TableListUpdateEvent: //ReceiveTablePlayers is received
				System.Collections.Hashtable tableResult2 = (System.Collections.Hashtable) photonEvent.Parameters[(byte)Big2Enum.Big2EventParameterCodes.Data];
				
				// Deletions are collected first, because removing from _tableInfos while the
				// foreach walks it would throw.
				List<TableInfo> toRemove = new List<TableInfo>();
				
				foreach(TableInfo tableInfo in _tableInfos){
					if(tableResult2.ContainsKey(tableInfo.tablename)){
						int numPlayers = Int32.Parse((string) tableResult2[tableInfo.tablename]);
						
						tableInfo.players = numPlayers;
						// Each matched name is removed from the update, so whatever is left
						// afterwards is a table not yet listed.
						tableResult2.Remove(tableInfo.tablename);
						
						if(numPlayers == 0)
							toRemove.Add(tableInfo);
					}
				}
				
				foreach(TableInfo t in toRemove)
					_tableInfos.Remove(t);
				
				// Leftover entries are new tables, and any that report zero players are not added.
				// Example: a list {A:2, B:1} with the update {B:0, C:3} becomes {A:2, C:3}.
				foreach(System.Collections.DictionaryEntry entry in tableResult2){
					int numPlayers = Int32.Parse((string)entry.Value);
					if(numPlayers > 0){
						_tableInfos.Add(new TableInfo((string) entry.Key, Int32.Parse((string)entry.Value)));
						AlrilioLog.LogDebug("Adding table " + (string) entry.Key);
					}	
				}
				
				_openTables.RefreshTable();
					
				break;
		}
	}
	
	/// <summary>
	/// Works only in the InRoom state. Random.Range with int arguments excludes its upper bound, so
	/// any listed index can be chosen. With no tables listed, a random table is created instead.
	/// </summary>
	public void JoinAnyTable(){
		if(Big2PhotonClient.Instance().state == Big2PhotonClient.ClientState.InRoom){
			if(_tableInfos.Count > 0){
				string tableName = _tableInfos[UnityEngine.Random.Range(0, _tableInfos.Count)].tablename;
				AlrilioLog.LogDebug("Joining table " + tableName);
				Big2PhotonClient.Instance().JoinTable(tableName);
			}else{
				AlrilioLog.LogDebug("Create Random Table");
				Big2PhotonClient.Instance().CreateRandomTable();
			}
			
		}else{
			Debug.LogError("I am in state = " + Big2PhotonClient.Instance().state);
		}
	}
	
	/// <summary>
	/// The scene change happens later in ClientStateChange, once the client reports LeavingRoom and
	/// then a logged-in or Connected state.
	/// </summary>
	public void BackToMainMenu(){
		Big2PhotonClient.Instance().LeaveRoom();
	}

	public void Logout(){
		Big2PhotonClient.Instance().Logout();
	}

}
