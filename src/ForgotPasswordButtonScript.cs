using UnityEngine;

public class ForgotPasswordButtonScript : MonoBehaviour {
	
	public ForgotPasswordPanelScript _forgotPasswordPanel;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnMouseDown() {
	}
	
	/// <summary>
	/// Fires only when the mouse is released over the collider it was pressed on.
	/// </summary>
	void OnMouseUpAsButton () {
		_forgotPasswordPanel.SendForgotPassword();
	}
}
