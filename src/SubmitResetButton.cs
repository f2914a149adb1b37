using UnityEngine;

/// <summary>
/// OnMouseUpAsButton fires only when released over the same collider it was pressed on.
/// </summary>
public class SubmitResetButton : MonoBehaviour {

	public ResetPanelScript _resetPanel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseUpAsButton(){
		_resetPanel.SendResetAccount ();
	}
}
