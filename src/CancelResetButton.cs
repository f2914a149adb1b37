using UnityEngine;

public class CancelResetButton : MonoBehaviour
{

	public ResetPanelScript	_resetPanel;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	/// <summary>
	/// Closes the reset-score panel on release over the button.
	/// </summary>
	void OnMouseUpAsButton ()
	{
		_resetPanel.DismissResetScoreView ();
	}
}
