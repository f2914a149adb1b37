using UnityEngine;

public class EditAccountScript : MonoBehaviour {
	
	public AlertPanel _alertPanel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Opens the edit-accounts dialog when tapped and released over this object.
	/// </summary>
	void OnMouseUpAsButton() {
		_alertPanel.showEditAccounts();
	}
}
