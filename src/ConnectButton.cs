using UnityEngine;

public class ConnectButton : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Click handler that asks the shared Big2PhotonClient instance to connect.
	/// </summary>
	void OnMouseUpAsButton () {
		
		Debug.Log (AlertPanel.Instance());
		
		Big2PhotonClient.Instance().Connect(true);
	}
}
