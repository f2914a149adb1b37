/*
 * Forwards a completed click on this object to the edit-account panel's SendUpdateAccount.
 */
using UnityEngine;

public class EditAccountButton : MonoBehaviour {
	
	public EditAccountPanelScript _editAccountPanel;
	
	// Use this for initialization
	void Start () {
		
	}

	void OnMouseUpAsButton() {
		_editAccountPanel.SendUpdateAccount();
	}
}
