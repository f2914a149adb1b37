using UnityEngine;

public class ConfirmBuyButton : MonoBehaviour {

	public BuyConfirmationPanel _confirmationPanel;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Sends the purchase. The panel closes only when BUY_ITEM responds.
	/// </summary>
	void OnMouseUpAsButton(){
		_confirmationPanel.ConfirmBuyItem();
	}
}
