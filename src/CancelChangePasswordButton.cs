using UnityEngine;

public class CancelChangePasswordButton : MonoBehaviour {

	public ChangePasswordPanelScript _changePasswordPanel;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Fires only on release over the same collider that was pressed.
	/// </summary>
	void OnMouseUpAsButton(){
		_changePasswordPanel.DismissChangePasswordView();
	}
}
