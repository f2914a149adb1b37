using UnityEngine;

public class EmptyScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Its collider catches mouse-downs, and the handler only logs them.
	/// </summary>
	void OnMouseDown(){
		AlrilioLog.LogDebug("Mouse down blocked");
	}
}
