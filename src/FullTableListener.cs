/*
 * Waits for the online table to fill, then loads the "05OnlineGamePlay3" scene. Start subscribes
 * to the client's event handler and checks right away, in case the table is already full.
 * OnDestroy unsubscribes so that a destroyed listener is no longer called.
 */
using UnityEngine;

public class FullTableListener : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Big2PhotonClient.Instance()._eventHandler += UpdateEventHandler;
		if(Big2PhotonClient.Instance().IsTableFull())
			UnityEngine.SceneManagement.SceneManager.LoadScene ("05OnlineGamePlay3");
	}

	void OnDestroy()
	{
		Big2PhotonClient.Instance()._eventHandler -= UpdateEventHandler;
	}
	
	// Update is called once per frame
	void Update () {
	
	}




 	/// <summary>
 	/// Only JoinEvent acts, by checking again whether the table is full; every other code is
 	/// ignored.
 	/// </summary>
 	public void UpdateEventHandler(ExitGames.Client.Photon.EventData photonEvent){
		switch (photonEvent.Code) {
			case (byte)Big2Enum.Big2ServerEventCodes.JoinEvent:
				if(Big2PhotonClient.Instance().IsTableFull())
					UnityEngine.SceneManagement.SceneManager.LoadScene ("05OnlineGamePlay3");
				break;
			case (byte)Big2Enum.Big2ServerEventCodes.LeaveEvent:
				break;
			case (byte)Big2Enum.Big2ServerEventCodes.NextGameEvent:
				break;
			case (byte)Big2Enum.Big2ServerEventCodes.MoveEvent:
				break;
			case (byte)Big2Enum.Big2ServerEventCodes.ScoreEvent:
				break;
			case (byte)Big2Enum.Big2ServerEventCodes.TableListEvent:
				break;
			case (byte)Big2Enum.Big2ServerEventCodes.TableListUpdateEvent:
				break;
			default:
				break;
		}
	}
}
