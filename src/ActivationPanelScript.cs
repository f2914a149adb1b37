using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Draws an IMGUI text field over a sprite for the activation code and posts it to the server.
/// </summary>
public class ActivationPanelScript : MonoBehaviour {

	const string ACTIVATION_RESULT_KEY = "result";
	const string ACTIVATION_ERRORCODE_KEY = "errorcode";
	const string ACTIVATION_ERRORMESSAGE_KEY = "errormessage";

	string _activation_code = string.Empty;
	string _default = string.Empty;
	public AlertPanel _alertPanel;

	public GameObject _activateionCodeField;
	public GameObject _codeWaterMark;				// activation code watermark
	public GameObject _activationButton;

	private Vector3 codePos;						// position of code text
	private Vector2 codeSize;						// size of code text

	private float _textPadding = 0.1f;

	public GUIStyle textFieldStyle;

	public Big2PhotonClient _photonClient;
	/// <summary>
	/// Replaced in Start by the server's Activate.php address.
	/// </summary>
	private string activateURL = "http://203.0.113.10/Upload.php";


	// Use this for initialization
	void Start () {
		activateURL = "http://" + _photonClient.ServerIP + "/Activate.php";


		// calcualte activation code text
		SpriteRenderer renderer = (SpriteRenderer)_activateionCodeField.GetComponent<Renderer> ();
		
		var bounds = renderer.bounds;
		// The sprite's top-left and bottom-right corners are converted to screen pixels, giving
		// the field's position and size.
		codePos = Camera.main.WorldToScreenPoint (new Vector3 (bounds.min.x, bounds.max.y));
		
		var right = Camera.main.WorldToScreenPoint (new Vector3 (bounds.max.x, bounds.min.y));
		
		var w = (right.x - codePos.x);
		var h = (codePos.y - right.y);
		codeSize = new Vector2 (w, h);

	}
	
	// Update is called once per frame
	void Update () {


		// calculate activation code text
		SpriteRenderer renderer = (SpriteRenderer)_activateionCodeField.GetComponent<Renderer> ();

		// Recomputed every frame so the field follows camera and resolution changes, inset by
		// _textPadding on the left.
		var bounds = renderer.bounds;
		codePos = Camera.main.WorldToScreenPoint (new Vector3 (bounds.min.x +_textPadding , bounds.max.y));
		
		var right = Camera.main.WorldToScreenPoint (new Vector3 (bounds.max.x , bounds.min.y ));
		
		var w = (right.x - codePos.x); 
		var h = (codePos.y - right.y);
		codeSize = new Vector2 (w, h);


	}


	void OnGUI () {
		
		// The field is not drawn while any alert is queued.
		if (!_alertPanel.isAlertShowing())
		{
			GUI.skin.settings.cursorColor = Color.black;
			
			GUI.SetNextControlName("activation_code");
			// GUI y grows downward while screen y grows upward, hence pixelHeight minus y. Input
			// is capped at 40 characters.
			_activation_code = GUI.TextField(new Rect(codePos.x, 
			                                  Camera.main.pixelHeight - codePos.y, 
			                                  codeSize.x, 
			                                  codeSize.y), 
				_activation_code, 40,textFieldStyle);
			

	// Watermark for activation code entry
			if (Event.current.type == EventType.Repaint) {
			
				// Focus clears a default value and hides the watermark. Losing focus with empty
				// text restores the default and shows the watermark.
				if (GUI.GetNameOfFocusedControl() == "activation_code") {
					if (_activation_code == _default) {
						_activation_code = string.Empty; 
					}
					
					_codeWaterMark.SetActive(false);
	
				} else  {
					if (_activation_code == string.Empty) {
						_activation_code = _default; 
						
					}
					
					_codeWaterMark.SetActive(true);
				}
			}
			
			
			// An unfocused field that already holds text keeps the watermark hidden, overriding
			// the branch above.
			if (Event.current.type == EventType.Repaint  && GUI.GetNameOfFocusedControl() != "activation_code" && _activation_code != string.Empty) {
				
				_codeWaterMark.SetActive(false);
			}
			
			
		}
	}
	
	public void SendActivate(){
		if (!HelperScript.IsActivationCode(_activation_code)){	//	only numbers, case-insensitive
			_alertPanel.addAlert("Alert.InvalidActivationCode","Alert.EnterActivationMessage", "Alert.OK");	//	use _alertPanel not alert view
			return;
		}
		
		StartCoroutine(UploadActivation());
	}
	
	IEnumerator UploadActivation(){	//	version w/ words
		_alertPanel.showSpinner();	//no uptake picture so slightly different from NewAccount::UploadCoroutine()
		WWWForm form = new WWWForm ();
		form.AddField ("userid", _photonClient._uid);
		form.AddField ("activationcode", _activation_code);
		WWW w = new WWW(activateURL, form);
		yield return w;
		// The spinner is hidden before either branch, so both errors and successes clear it.
		_alertPanel.hideSpinner();	//	always turn it off
		
		if (!string.IsNullOrEmpty (w.error)){
			print (w.error);
			_alertPanel.addAlert("Alert.ActivationError", w.error, "Alert.OK");	//	use _alertPanel not alert view
		}	
		else{
			string response = w.text;
			IDictionary N = (IDictionary)Json.Deserialize(response);
			int result = System.Convert.ToInt32((System.Int64)N[ACTIVATION_RESULT_KEY]);	//	This works with a long - from the deserializer - and the Convert function works with an INT64 which is a C# data type
			// Only 1 means success. Any other value requires errorcode and errormessage in the
			// response.
			if (result == 1) {
				gameObject.SetActive(false);
				_alertPanel.addAlert("Alert.AccountActivated", string.Empty, "Alert.OK");
				_activationButton.SetActive(false);
				
			} else {
				int errorcode = System.Convert.ToInt32((System.Int64)N[ACTIVATION_ERRORCODE_KEY]);
				string errormessage = (string)(N[ACTIVATION_ERRORMESSAGE_KEY]);
				Debug.Log("errorcode = " + errorcode);
				Debug.Log("errormessage = " + errormessage);
				_alertPanel.addAlert("Alert.RegistrationError", errormessage, "Alert.OK");	//	use _alertPanel not alert view
			}
		}		
	}

	public void DismissActivationView(){
		gameObject.SetActive(false);
	}

}
