/*
 * Cancel button for account editing: it dismisses the edit panel and, if assigned, hides the
 * webcam object.
 */
using UnityEngine;

public class CancelEditAccountScript : MonoBehaviour
{

	public EditAccountPanelScript	_editAccountPanel;
	public GameObject _wctLive;

	void Start ()
	{
	
	}

	void Update ()
	{
	
	}

	void OnMouseUpAsButton ()
	{
		_editAccountPanel.DismissEditAccountView ();
		if (_wctLive)
			_wctLive.SetActive (false);
	}
}
