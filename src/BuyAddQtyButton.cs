/*
 * Adds one to the linked confirmation panel's quantity on a tap. Once the press is held for half a
 * second, it adds one every frame until release.
 */
using UnityEngine;

public class BuyAddQtyButton : MonoBehaviour {

	public BuyConfirmationPanel _confirmationPanel;

	float heldTime = 0;
	bool mouseDown = false;
	bool held = false;
	float threshold = 0.5f;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (mouseDown) {
			heldTime += Time.deltaTime;
			if (heldTime >= threshold) {
				held = true;
				_confirmationPanel.increaseQty(1);
			}
		}
	}

	void OnMouseDown(){
		mouseDown = true;
		held = false;
		heldTime = 0;
	}

	void OnMouseUp(){
		mouseDown = false;
		heldTime = 0;
	}

	/// <summary>
	/// A held press already added one each frame, so the release adds nothing more.
	/// </summary>
	void OnMouseUpAsButton(){
		if (!held)
			_confirmationPanel.increaseQty (1);
	}
}
