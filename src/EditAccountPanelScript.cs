/*
 * Lets the player edit the alias, optionally set a new password and attach a headshot image, then
 * posts all of this, together with the current password, to the server's update-account page.
 * Start and Update map each placeholder sprite to a screen rectangle, which OnGUI uses to draw
 * IMGUI fields and switch their watermarks. OnEnable fills in the alias and headshot from the
 * shared Big2PhotonClient and subscribes to its state and operation events; OnDisable removes the
 * same handlers. SendUpdateAccount checks the input and starts UploadPNG. On success UploadPNG
 * pushes the new alias and headshot back into the client and closes the panel; otherwise it turns
 * the server's error code into an alert.
 */
using UnityEngine;
using System.Collections;

using MiniJSON;
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;

public class EditAccountPanelScript : MonoBehaviour {
	
	/// <summary>
	/// Keys of the JSON reply read in UploadPNG; sqlcode is read only when errorcode is 5.
	/// </summary>
	private const string UPDATE_RESULT_KEY = "result";
	private const string UPDATE_ERRORCODE_KEY = "errorcode";
	private const string UPDATE_SQLCODE_KEY = "sqlcode";
	private const string UPDATE_ERRORMESSAGE_KEY = "errormessage";
	
	public AlertPanel _alertPanel;
	
	public MeshRenderer _headshotRenderer;
	
	public GameObject _aliasField;
	public GameObject _aliasWaterMark;
	public GameObject _emailField;
	public GameObject _emailWaterMark;
	public GameObject _passwordField;
	public GameObject _passwordWaterMark;
	public GameObject _password2Field;
	public GameObject _password2WaterMark;
	public GameObject _oldPasswordField;
	public GameObject _oldPasswordWaterMark;
	
	private string _player_alias = string.Empty;
	private string _player_password = string.Empty;
	private string _player_password2 = string.Empty;
	private string _player_oldpassword = string.Empty;
	/// <summary>
	/// Empty placeholder used by OnGUI's watermark swap, so an empty field stays empty whether
	/// focused or not.
	/// </summary>
	private string _default = string.Empty;
	
	public GUIStyle textFieldStyle;
	
	/// <summary>
	/// World-space inset added to the left edge of each field in Update, so text does not touch the
	/// sprite border.
	/// </summary>
	private float _textPadding = 0.1f;
	
	private Vector3 aliasPos;
	private Vector2 aliasSize;
	
	private Vector3 emailPos;
	private Vector2 emailSize;
	
	private Vector3 passwordPos;
	private Vector2 passwordSize;
	
	private Vector3 password2Pos;
	private Vector2 password2Size;
	
	private Vector3 oldPasswordPos;
	private Vector2 oldPasswordSize;
	
	public HeadshotImageScript _headshotImageScript;
	
	public Big2PhotonClient _photonClient;
	
	/// <summary>
	/// Empty until Start builds it from the client's server address; a request sent before Start
	/// would have no URL.
	/// </summary>
	private string updateAccountURL = string.Empty;
	
	// Use this for initialization
	void Start () {
		updateAccountURL = "http://" + _photonClient.ServerIP + "/UpdateAccount.php";
		
		SpriteRenderer sprite = (SpriteRenderer)_aliasField.GetComponent<Renderer>();
		Bounds bounds = sprite.bounds;
		// Screen space has y pointing up, so the top-left corner comes from min.x and max.y of the
		// sprite bounds.
		aliasPos = Camera.main.WorldToScreenPoint(new Vector3(bounds.min.x, bounds.max.y));
		Vector3 bottomRight = Camera.main.WorldToScreenPoint(new Vector3(bounds.max.x, bounds.min.y));
		// For example, corners (100,500) and (300,460) give a 200 by 40 rect; OnGUI later flips y
		// against pixelHeight.
		aliasSize = new Vector2(bottomRight.x - aliasPos.x, aliasPos.y - bottomRight.y);	
		
		SpriteRenderer sprite3 = (SpriteRenderer)_passwordField.GetComponent<Renderer>();
		Bounds bounds3 = sprite3.bounds;
		passwordPos = Camera.main.WorldToScreenPoint(new Vector3(bounds3.min.x, bounds3.max.y));
		Vector3 bottomRight3 = Camera.main.WorldToScreenPoint(new Vector3(bounds3.max.x, bounds3.min.y));
		passwordSize = new Vector2(bottomRight3.x - passwordPos.x, passwordPos.y - bottomRight3.y);
		
		SpriteRenderer sprite4 = (SpriteRenderer)_password2Field.GetComponent<Renderer>();
		Bounds bounds4 = sprite4.bounds;
		password2Pos = Camera.main.WorldToScreenPoint(new Vector3(bounds4.min.x, bounds4.max.y));
		Vector3 bottomRight4 = Camera.main.WorldToScreenPoint(new Vector3(bounds4.max.x, bounds4.min.y));
		password2Size = new Vector2(bottomRight4.x - password2Pos.x, password2Pos.y - bottomRight4.y);
		
		SpriteRenderer sprite5 = (SpriteRenderer)_oldPasswordField.GetComponent<Renderer>();
		Bounds bounds5 = sprite5.bounds;
		oldPasswordPos = Camera.main.WorldToScreenPoint(new Vector3(bounds5.min.x, bounds5.max.y));
		Vector3 bottomRight5 = Camera.main.WorldToScreenPoint(new Vector3(bounds5.max.x, bounds5.min.y));
		oldPasswordSize = new Vector2(bottomRight5.x - oldPasswordPos.x, oldPasswordPos.y - bottomRight5.y);
	}
	
	void Update () {
		SpriteRenderer sprite = (SpriteRenderer)_aliasField.GetComponent<Renderer>();
		Bounds bounds = sprite.bounds;
		// Runs every frame, before OnGUI, so the padded rects follow any camera or sprite movement
		// and replace the Start values.
		aliasPos = Camera.main.WorldToScreenPoint(new Vector3(bounds.min.x + _textPadding, bounds.max.y));
		Vector3 bottomRight = Camera.main.WorldToScreenPoint(new Vector3(bounds.max.x, bounds.min.y));
		aliasSize = new Vector2(bottomRight.x - aliasPos.x, aliasPos.y - bottomRight.y);	
		
		SpriteRenderer sprite3 = (SpriteRenderer)_passwordField.GetComponent<Renderer>();
		Bounds bounds3 = sprite3.bounds;
		passwordPos = Camera.main.WorldToScreenPoint(new Vector3(bounds3.min.x + _textPadding, bounds3.max.y));
		Vector3 bottomRight3 = Camera.main.WorldToScreenPoint(new Vector3(bounds3.max.x, bounds3.min.y));
		passwordSize = new Vector2(bottomRight3.x - passwordPos.x, passwordPos.y - bottomRight3.y);
		
		SpriteRenderer sprite4 = (SpriteRenderer)_password2Field.GetComponent<Renderer>();
		Bounds bounds4 = sprite4.bounds;
		password2Pos = Camera.main.WorldToScreenPoint(new Vector3(bounds4.min.x + _textPadding, bounds4.max.y));
		Vector3 bottomRight4 = Camera.main.WorldToScreenPoint(new Vector3(bounds4.max.x, bounds4.min.y));
		password2Size = new Vector2(bottomRight4.x - password2Pos.x, password2Pos.y - bottomRight4.y);
		
		SpriteRenderer sprite5 = (SpriteRenderer)_oldPasswordField.GetComponent<Renderer>();
		Bounds bounds5 = sprite5.bounds;
		oldPasswordPos = Camera.main.WorldToScreenPoint(new Vector3(bounds5.min.x + _textPadding, bounds5.max.y));
		Vector3 bottomRight5 = Camera.main.WorldToScreenPoint(new Vector3(bounds5.max.x, bounds5.min.y));
		oldPasswordSize = new Vector2(bottomRight5.x - oldPasswordPos.x, oldPasswordPos.y - bottomRight5.y);
	}
	
	void OnEnable() {
		// Each time the panel opens it shows the client's current headshot and alias, so edits
		// left unsent from a previous opening are replaced by the client's values.
		_headshotRenderer.material.mainTexture = _photonClient._imageSprite.texture;
		_player_alias = _photonClient._alias;
		
		// Subscribed here and removed in OnDisable. Because the two are paired, showing the panel
		// again does not register the handlers twice.
		_photonClient._stateChangeHandler += ClientStateChange;
		_photonClient._operationHandler += OperationHandler;
	}

	/// <summary>
	/// Unsubscribing the same method references undoes exactly what OnEnable added.
	/// </summary>
	void OnDisable() {
		_photonClient._stateChangeHandler -= ClientStateChange;
		_photonClient._operationHandler -= OperationHandler;
	}
	
	void OnGUI () {
		
		// Fields are drawn and watermarks are updated only while neither an alert nor the
		// take-picture view is showing, so input can't reach fields hidden behind those views.
		if(!_alertPanel.isAlertShowing() && !_alertPanel.isTakePictureShowing()){
			GUI.skin.settings.cursorColor = Color.black;
			
			GUI.SetNextControlName("player_alias");
			// Alias is capped at 40 characters and drawn unmasked, unlike the three password
			// fields.
			_player_alias = GUI.TextField(new Rect(aliasPos.x, Camera.main.pixelHeight - aliasPos.y, aliasSize.x, aliasSize.y), _player_alias, 40, textFieldStyle);
			// Newlines are stripped after every draw, so pasted or typed line breaks never reach
			// the form.
			_player_alias = _player_alias.Replace("\n", string.Empty);
			
			GUI.SetNextControlName("player_password");
			_player_password = GUI.PasswordField(new Rect(passwordPos.x, Camera.main.pixelHeight - passwordPos.y, passwordSize.x, passwordSize.y), _player_password, '*', 40, textFieldStyle);
	        _player_password = _player_password.Replace("\n", string.Empty);
			
			GUI.SetNextControlName("player_password2");
			_player_password2 = GUI.PasswordField(new Rect(password2Pos.x, Camera.main.pixelHeight - password2Pos.y, password2Size.x, password2Size.y), _player_password2, '*', 40, textFieldStyle);
			_player_password2 = _player_password2.Replace("\n", string.Empty);
	
			GUI.SetNextControlName("player_oldpassword");
			_player_oldpassword = GUI.PasswordField(new Rect(oldPasswordPos.x, Camera.main.pixelHeight - oldPasswordPos.y, oldPasswordSize.x, oldPasswordSize.y), _player_oldpassword, '*', 40, textFieldStyle);
			_player_oldpassword = _player_oldpassword.Replace("\n", string.Empty);
			
			// Runs on Repaint, when the focused control name is reliable: a focused field hides
			// its watermark, and an unfocused empty one shows it.
			if(Event.current.type == EventType.Repaint) {
				if(GUI.GetNameOfFocusedControl() == "player_password") {
					if(_player_password == _default) {
						_player_password = string.Empty;
					}
					_passwordWaterMark.SetActive(false);
				}
				else {
					if(_player_password == string.Empty) {
						_player_password = _default;
					}
					_passwordWaterMark.SetActive(true);
				}
		
				if(GUI.GetNameOfFocusedControl() == "player_password2") {
					if(_player_password2 == _default) {
						_player_password2 = string.Empty;
					}
					_password2WaterMark.SetActive(false);
				}
				else {
					if(_player_password2 == string.Empty) {
						_player_password2 = _default;
					}
					_password2WaterMark.SetActive(true);
				}
				
				if(GUI.GetNameOfFocusedControl() == "player_alias") {
					if(_player_alias == _default) {
						_player_alias = string.Empty;
					}
					_aliasWaterMark.SetActive(false);
				}
				else {
					if(_player_alias == string.Empty) {
						_player_alias = _default;
					}
					_aliasWaterMark.SetActive(true);
				}
				
				if(GUI.GetNameOfFocusedControl() == "player_oldpassword") {
					if(_player_oldpassword == _default) {
						_player_oldpassword = string.Empty;
					}
					_oldPasswordWaterMark.SetActive(false);
				}
				else {
					if(_player_oldpassword == string.Empty) {
						_player_oldpassword = _default;
					}
					_oldPasswordWaterMark.SetActive(true);
				}
			}
		
			// Overrides the block above, so an unfocused field that holds text has its watermark
			// hidden and the sprite never covers the text.
			if(Event.current.type == EventType.Repaint ) {
				if (GUI.GetNameOfFocusedControl() != "player_password" && _player_password != string.Empty) {
					_passwordWaterMark.SetActive(false);	
				}
				
				if (GUI.GetNameOfFocusedControl() != "player_password2" && _player_password2 != string.Empty) {
					_password2WaterMark.SetActive(false);	
				}
			
				if (GUI.GetNameOfFocusedControl() != "player_alias" && _player_alias != string.Empty) {
					_aliasWaterMark.SetActive(false);	
				}
				
				if (GUI.GetNameOfFocusedControl() != "player_oldpassword" && _player_oldpassword != string.Empty) {
					_oldPasswordWaterMark.SetActive(false);	
				}
			}
		}
	}
	
	public void ClientStateChange(Big2PhotonClient.ClientState state)
	{
		// Each state ends in a break with no other statement, so this handler takes no action for
		// any state.
		switch(state) {
			case Big2PhotonClient.ClientState.Connected:
				break;
			case Big2PhotonClient.ClientState.Connecting:
				break;
			case Big2PhotonClient.ClientState.Disconnected:
				break;
			case Big2PhotonClient.ClientState.Disconnecting:
				break;
			case Big2PhotonClient.ClientState.EnteringTable:
				break;
			case Big2PhotonClient.ClientState.InTable:
				break;
			case Big2PhotonClient.ClientState.LoggedInAnonymously:
				break;
			case Big2PhotonClient.ClientState.LoggedInWithAccount:
				break;
			case Big2PhotonClient.ClientState.LoggingIn:
				break;
			case Big2PhotonClient.ClientState.LoggingOut:
				break;
			default:
				break;
		}
	}
	
	public void OperationHandler(OperationResponse response)
	{
		// Only the default case exists, so no operation response changes this panel.
		byte operationCode = response.OperationCode;
		switch(operationCode)
		{

			default:
				break;
		}
	}
	
	public void SendUpdateAccount() {
		// A new password is optional: the match check applies only when the first field has text,
		// e.g. "" with "abc" passes, while "abc" with "abd" fails.
		if(_player_password.Length > 0 && !_player_password.Equals(_player_password2)) {
			_alertPanel.addAlert("Alert.PasswordDontMatch", "Alert.PleaseReenterYourPasswords", new string[] {"Alert.OK"});
			return;
		}
		
		// Runs before the old-password check, so a profane alias is reported even when the current
		// password is also missing.
		if(HelperScript.ContainsProfanity(_player_alias)) {
			_alertPanel.addAlert("Alert.AliasContainsProfanity", "Alert.PleaseChangeYourAlias", new string[] {"Alert.OK"});
			return;
		}
		
		// The current password is required for every update, including a change of alias only.
		if(_player_oldpassword.Length == 0) {
			_alertPanel.addAlert("Alert.OldPasswordMissing", "Alert.PleaseEnterYourOldPassword", new string[] {"Alert.OK"});
			return;
		}
		
		// Starts the upload as a coroutine so the UI keeps drawing the spinner while the request
		// is in flight.
		StartCoroutine(UploadPNG());
	}
	
	IEnumerator UploadPNG() {
		
		_alertPanel.showSpinner();
		
		// The form always carries userid, alias and the hashed current password; the other fields
		// are added only when they apply.
		WWWForm form = new WWWForm();
		form.AddField("userid", _photonClient._uid);
		form.AddField("alias", _player_alias);
		// HelperScript.md5 is applied to the current password here and to the new one below; the
		// raw strings are never posted.
		form.AddField("oldpassword", HelperScript.md5(_player_oldpassword));
		
		// The password field is left out when no new password was entered, so the request does not
		// carry one.
		if(_player_password.Length > 0) {
			form.AddField("password", HelperScript.md5(_player_password));
		}
		
		// The image is attached only when the headshot script reports one is set, as a PNG encoded
		// from its texture under the name "file".
		if(_headshotImageScript._isHeadshotSet) {
			
			Texture2D tex = _headshotImageScript.GetHeadshotTexture2D();
			byte[] bytes = tex.EncodeToPNG();
			// Sent as a multipart file part with name headshot.png and type image/png.
			form.AddBinaryData("file",bytes, "headshot.png", "image/png");
	
		}
		
		WWW w = new WWW(updateAccountURL, form); 	
		yield return w;

		_alertPanel.hideSpinner();
		
		if (!string.IsNullOrEmpty(w.error)) {
			print(w.error);
			_alertPanel.addAlert("Alert.AccountUpdateError", w.error, new string[] {"Alert.OK"});
		}
		else {
			string response = w.text;
			print ("Finished Uploading Screenshot " + response);
			
			var search = Json.Deserialize(response) as IDictionary;
			// A result of 1 means success; any other value takes the error-code branch.
			int result = Convert.ToInt32(search[UPDATE_RESULT_KEY]);
			if(result == 1) {
				// The client is updated only after the server confirms, so a failed request leaves
				// the stored alias and headshot as they were.
				_photonClient.SetAlias(_player_alias);
				if(_headshotImageScript._isHeadshotSet) {
					_photonClient.SetImageSprite(_headshotImageScript.GetHeadshotTexture2D());
				}
				
				_alertPanel.addAlert("Alert.AccountUpdateSuccessful", "Account Updated", new string[] {"Alert.OK"});
				
				// The panel closes after the success alert is queued; OnDisable then unsubscribes
				// from the client.
				gameObject.SetActive(false);
			}
			else {
				int errorcode = Convert.ToInt32(search[UPDATE_ERRORCODE_KEY]);
				string errormessage = (string)search[UPDATE_ERRORMESSAGE_KEY];
				Debug.Log("errorcode = " + errorcode);
				Debug.Log("errormessage = " + errormessage);
				// Code 5 carries a sqlcode and a message whose last space-separated word names the
				// field that failed.
				if(errorcode == 5) {
					string sqlcode = (string)search[UPDATE_SQLCODE_KEY];
					Debug.Log("sqlcode = " + sqlcode);
					// Example: a message ending in "key 'email'" has the last word "'email'",
					// which selects the email-already-registered alert; "'username'" selects the
					// alias-taken alert.
					string[] parts = errormessage.Split(' ');
					string lastWord = parts[parts.Length-1];
					if(lastWord.Contains("'email'")) {
						_alertPanel.addAlert("Alert.AccountUpdateError", "Alert.EmailAlreadyRegistered", new string[] {"Alert.OK"});
					}
					else if(lastWord.Contains("'username'")) {
						_alertPanel.addAlert("Alert.AccountUpdateError", "Alert.AliasAlreadyTaken", new string[] {"Alert.OK"});
					}
					else {
						// Any other last word falls back to showing the server's message
						// unchanged.
						_alertPanel.addAlert("Alert.AccountUpdateError", errormessage, new string[] {"Alert.OK"});
					}
				}
				else if(errorcode == 6) {
					// Code 6 shows a fixed localized alert key instead of the server's text.
					_alertPanel.addAlert("Alert.AccountUpdateError", "Alert.ProblemConnectingToDatabase", new string[] {"Alert.OK"});
				}
				else {
					// Unrecognized codes show the server's errormessage as is.
					_alertPanel.addAlert("Alert.AccountUpdateError", errormessage, new string[] {"Alert.OK"});
				}
			}

		}
	}
	
	public void DismissEditAccountView() {
		// Closes without sending; deactivating the panel triggers OnDisable, which unsubscribes
		// the handlers.
		gameObject.SetActive(false);
	}
}
