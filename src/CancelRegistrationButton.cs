/*
 * Releasing the click shows the anonymous info, closes registration, hides the webcam object if
 * set and resets the headshot texture; a title-screen launch also shows the title login again,
 * once.
 */
using UnityEngine;

public class CancelRegistrationButton : MonoBehaviour
{

	public RegistrationPanelScript _registrationPanel;
	public GameObject _wctLive;
	public Texture2D _defaultTexture;
	public MeshRenderer	_HeadShotShader;
	public bool			_fromTitleScreen;
	public GameObject	_tsLogin, _AnonInfoToShow;



	void Start ()
	{
	
	}

	void Update ()
	{
	
	}

	void OnMouseUpAsButton ()
	{
		_AnonInfoToShow.SetActive(true);
		_registrationPanel.DismissRegistrationView ();
		if (_wctLive)
			_wctLive.SetActive (false);
		
		_HeadShotShader.material.mainTexture = _defaultTexture;
		if (_fromTitleScreen)
		{
			_tsLogin.SetActive(true);
			_fromTitleScreen = false;
		}
	}
}
