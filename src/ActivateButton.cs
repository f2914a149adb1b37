using UnityEngine;

public class ActivateButton : MonoBehaviour {

	public ActivationPanelScript _activationPanel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Clicking submits the entered code through the activation panel.
	/// </summary>
	void OnMouseDown()
	{
		_activationPanel.SendActivate();
	}
}
