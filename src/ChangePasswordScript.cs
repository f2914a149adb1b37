using UnityEngine;

public class ChangePasswordScript : MonoBehaviour {

	public AlertPanel _alertPanel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Opens the change-password dialog when tapped and released over this object.
	/// </summary>
	void OnMouseUpAsButton() {
		_alertPanel.showChangePassword();
	}
}
