using UnityEngine;

public class BuyAddQtyButton : MonoBehaviour {

	public BuyConfirmationPanel _confirmationPanel;

	float heldTime = 0;
	bool mouseDown = false;
	float threshold = 0.5f;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (mouseDown) {
			heldTime += Time.deltaTime;
			// After 0.5 s of holding, this adds one every frame until release. A plain tap adds
			// one on release.
			if (heldTime >= threshold) {
				_confirmationPanel.increaseQty(1);
			}
		}
	}

	void OnMouseDown(){
		mouseDown = true;
		heldTime = 0;
	}

	void OnMouseUp(){
		mouseDown = false;
		heldTime = 0;
	}

	void OnMouseUpAsButton(){
		_confirmationPanel.increaseQty (1);
	}
}
