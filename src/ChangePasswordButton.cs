using UnityEngine;

public class ChangePasswordButton : MonoBehaviour {

	public ChangePasswordPanelScript _changePasswordPanel;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Submitting happens on release over the same collider.
	/// </summary>
	void OnMouseUpAsButton(){
		_changePasswordPanel.SendChangePassword();
	}
}
