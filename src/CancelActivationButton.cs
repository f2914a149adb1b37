using UnityEngine;

public class CancelActivationButton : MonoBehaviour {


	public ActivationPanelScript _activationPanel;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Closes the activation panel without sending anything.
	/// </summary>
	void OnMouseDown(){
		_activationPanel.DismissActivationView();
	}
}
