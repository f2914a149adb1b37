using UnityEngine;

public class CancelLoginButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Reaches the panel through the AlertPanel singleton, not a field.
	/// </summary>
	void OnMouseUpAsButton(){
		AlertPanel.Instance().hideLoginOverlay();
	}
}
