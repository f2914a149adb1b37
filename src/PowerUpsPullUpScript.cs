using UnityEngine;

public class PowerUpsPullUpScript : MonoBehaviour {

	public PowerUpsPanelScript _panel;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// _PanelisUp mirrors the Appear flag, so each tap toggles the panel.
	/// </summary>
	void OnMouseUpAsButton(){
		if (_panel._PanelisUp) {
			_panel.HidePanel();
		}
		else{
			_panel.ShowPanel();		
		}
	}
}
