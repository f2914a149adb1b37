using UnityEngine;

public class PowerUpsDoneButton : MonoBehaviour {

	public PowerUpsPanelScript _panel;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Slides the panel down by clearing the animator's Appear flag.
	/// </summary>
	void OnMouseUpAsButton(){
		_panel.HidePanel ();
	}
}
