using UnityEngine;

public class ActivateBtnScript : MonoBehaviour {

	public AlertPanel _alertPanel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Opens the activation dialog on press, not on release like the other account buttons.
	/// </summary>
	void OnMouseDown() {
		_alertPanel.showActivation();
	}
}
