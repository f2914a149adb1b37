/*
 * Releasing a click on this object closes the forgot-password panel; the other handlers are empty.
 */
using UnityEngine;

public class CancelForgotPasswordButton : MonoBehaviour
{

	public ForgotPasswordPanelScript _forgotPasswordPanel;

	void Awake ()
	{
	}

	void Update ()
	{
	}
	
	void OnMouseDown ()
	{
	}
	
	void OnMouseUpAsButton ()
	{
		_forgotPasswordPanel.DismissForgotPasswordView ();
	}
}
