using UnityEngine;

public class CancelBuyButton : MonoBehaviour {

	public AlertPanel _alertPanel;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Hiding goes through AlertPanel, which also shows the confirmation.
	/// </summary>
	void OnMouseUpAsButton(){
		_alertPanel.hideBuyConfirmation();
	}
}
