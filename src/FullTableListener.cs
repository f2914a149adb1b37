using UnityEngine;

public class FullTableListener : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Checks once now as well, since the table may already be full before any event arrives.
		Big2PhotonClient.Instance()._eventHandler += UpdateEventHandler;
		if(Big2PhotonClient.Instance().IsTableFull())
			UnityEngine.SceneManagement.SceneManager.LoadScene ("05OnlineGamePlay3");
	}

	void OnDestroy()
	{
		// The client singleton outlives this object; without removal it would keep calling a
		// destroyed listener.
		Big2PhotonClient.Instance()._eventHandler -= UpdateEventHandler;
	}
	
	// Update is called once per frame
	void Update () {
	
	}




 	public void UpdateEventHandler(ExitGames.Client.Photon.EventData photonEvent){
		switch (photonEvent.Code) {
			// Only this code acts; the others are ignored.
			case 103:
				if(Big2PhotonClient.Instance().IsTableFull())
					UnityEngine.SceneManagement.SceneManager.LoadScene ("05OnlineGamePlay3");
				break;
			case 104:
				break;
			case 107:
				break;
			case 109:
				break;
			case 110:
				break;
			case 118:
				break;
			case 117:
				break;
			default:
				break;
		}
	}
}
