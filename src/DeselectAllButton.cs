using UnityEngine;

public class DeselectAllButton : MonoBehaviour {

	public PowerUpsPanelScript _powerUpsPanel;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	
	/// <summary>
	/// Clears the selection in every group, including the score card entries.
	/// </summary>
	void OnMouseUpAsButton(){
		_powerUpsPanel.DeselectAll ();
	}
}
