/*
 * Drives the dialog for buying an item with points. SetItemObject loads an item and resets the
 * quantity to 1, the add and minus buttons change the quantity, and ConfirmBuyItem sends the
 * purchase through the Photon client. While enabled, the panel listens for operation responses and
 * hides itself when the buy-item response arrives, which also unsubscribes it through OnDisable.
 */
using UnityEngine;
using SmartLocalization;
using ExitGames.Client.Photon;

public class BuyConfirmationPanel : MonoBehaviour {
	
	PregameItemObject _itemObj;
	public SpriteRenderer _renderer;
	public TextMesh _qtyMesh;
	public TextMesh _titleMesh;
	public TextMesh _costMesh;
	public TextMesh _totalMesh;
	public TextMesh _totalPointsMesh;
	int quantity = 1;
	
	
	
	/// <summary>
	/// Refreshes the points shown each time the panel opens and subscribes to responses. OnDisable
	/// removes the same handler.
	/// </summary>
	void OnEnable(){
		_totalPointsMesh.text = Big2PhotonClient.Instance().Points.ToString();
		Big2PhotonClient.Instance ()._operationHandler += OnOperationResponse;
	}

	void OnDisable() {
		Big2PhotonClient.Instance ()._operationHandler -= OnOperationResponse;
	}
	
	/// <summary>
	/// Must run before the quantity buttons are used, because the quantity methods read _itemObj's
	/// cost.
	/// </summary>
	public void SetItemObject(PregameItemObject itemObj){
		quantity = 1;
		_itemObj = itemObj;
		_renderer.sprite = itemObj.sprite;
		_qtyMesh.text = quantity.ToString();
		_titleMesh.GetComponent<AlrilioLocalizeTextMesh>().UpdateLocalizedKey(itemObj.nameKey);
		_costMesh.text = itemObj.pointsCost.ToString();
		_totalMesh.text = (quantity * _itemObj.pointsCost) + "";
	}
	
	/// <summary>
	/// A step that would push the total past the player's points is undone and leaves the text
	/// unchanged. Example: cost 30 and 100 points, going from 3 to 4 gives 120, so the quantity
	/// returns to 3.
	/// </summary>
	public void increaseQty( int howmuch ){
		quantity += howmuch;
		if (quantity > 99) {
			quantity = 99;
		}
		if (quantity * _itemObj.pointsCost <= Big2PhotonClient.Instance().Points) {
			_qtyMesh.text = quantity.ToString ();
			_totalMesh.text = (quantity * _itemObj.pointsCost) + "";
		} else {
			quantity -= howmuch;
		}
	}
	
	/// <summary>
	/// Floors at 1 with no points check, because lowering the quantity never raises the total.
	/// </summary>
	public void decreaseQty( int howmuch ){
		quantity -= howmuch;
		if (quantity < 1) {
			quantity = 1;
		}
		_qtyMesh.text = quantity.ToString ();
		_totalMesh.text = (quantity * _itemObj.pointsCost) + "";
	}
	
	public void ConfirmBuyItem(){
		Big2PhotonClient.Instance().BuyItem( _itemObj, quantity );
	}

	public void OnOperationResponse(OperationResponse operationResponse) {	
		Debug.Log(string.Format("OnOperationResponse: {0}", operationResponse.ToStringFull()));
		switch (operationResponse.OperationCode) {
		case (byte)Big2Enum.Big2OpCode.BuyItemOperation:
			Debug.Log ("Buy Item Operation, handled by BuyConfirmationPanel");


			// Any buy-item response closes the panel, whatever result it carries.
			this.gameObject.SetActive(false);
			
			break;

		default:
			Debug.Log(string.Format("Unhandled Operation Result: {0}", operationResponse.OperationCode));
			break;
		}
	}
}
