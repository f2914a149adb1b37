using UnityEngine;

public class JoinButtonScript : MonoBehaviour {

    public LookAtServerConnector _lookAtServer;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Unity only calls this when the object has a collider that receives the click.
    /// </summary>
    void OnMouseDown() {
        Debug.Log("Join Button Down");
        _lookAtServer.JoinTable();

    }

}
