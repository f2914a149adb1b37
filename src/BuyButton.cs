/*
 * Handles a tap on a shop row's buy button. When logged in, it opens the points confirmation for
 * an item or starts a Google Play purchase for a currency pack, depending on which reference the
 * row set.
 */
using UnityEngine;

public class BuyButton : AlertItemCallback {

	AlertPanel _alertPanel;
	public PregameItemObject _itemObj;
	public CurrencyPack _currencyPack;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OnMouseUpAsButton(){
		// The alert panel is found by object name on each tap. Without it, the tap only logs.
		GameObject alert = GameObject.Find("0Alert");
		if (alert) {
			AlertPanel alertPanel = alert.GetComponent<AlertPanel> ();
			if( Big2PhotonClient.Instance().IsLoggedIn() )
			{
				if ( _itemObj != null ) {
					alertPanel.showBuyConfirmation(_itemObj);
				} else if ( _currencyPack != null) {
					GoogleIAB.purchaseProduct(_currencyPack.itemid, Big2PhotonClient.Instance()._uid);
				}
			} 
			else if( Big2PhotonClient.Instance().state==Big2PhotonClient.ClientState.Disconnected )
			{
				Big2PhotonClient.Instance().Connect(true);
			}
		}
		else{
			Debug.Log("NO ALERT PANEL");
		}
	}

	public override void AlertCallback( int index ){


	}
}
