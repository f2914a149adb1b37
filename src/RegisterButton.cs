/*
 * A click released over this object's collider submits the linked registration panel.
 */
using UnityEngine;

public class RegisterButton : MonoBehaviour {
	public RegistrationPanelScript _registrationPanel;
	
	// Use this for initialization
	void Start () {
	}
	
	void OnMouseUpAsButton() {
		_registrationPanel.SendRegistration();
	}
}
