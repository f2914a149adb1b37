/*
 * Registers a new account from a panel of four immediate-mode input fields drawn over placeholder
 * sprites. Start and Update turn each sprite's world bounds into a screen rectangle, and OnGUI
 * draws the text and password fields there while switching watermark objects by focus.
 * SendRegistration checks the email, the matching passwords and the alias, then starts UploadPNG.
 * UploadPNG posts the credentials and a PNG headshot to the server's Upload.php and maps the JSON
 * reply to alerts; on success it also hides the panel and logs in through the shared Photon
 * client. OnEnable and OnDisable attach and detach the client's state and operation callbacks.
 */
using System.Collections;
using UnityEngine;
using System;
using Facebook.Unity;
using MiniJSON;
using System.Collections.Generic;

public class RegistrationPanelScript : MonoBehaviour {

	/// <summary>
	/// Keys read from the registration server's JSON reply; the sqlcode key is read only when
	/// errorcode is 5.
	/// </summary>
	private const string REGISTRATION_RESULT_KEY = "result";
	private const string REGISTRATION_ERRORCODE_KEY = "errorcode";
	private const string REGISTRATION_SQLCODE_KEY = "sqlcode";
	private const string REGISTRATION_ERRORMESSAGE_KEY = "errormessage";

	public AlertPanel _alertPanel;
	public GameObject _emailField;
	public GameObject _emailWaterMark;
	public GameObject _passwordField;
	public GameObject _passwordWaterMark;
	public GameObject _password2Field;
	public GameObject _password2WaterMark;
	public GameObject _aliasField;
	public GameObject _aliasWaterMark;

	public GUIStyle textFieldStyle;

	/// <summary>
	/// Screen-space top-left corner and pixel size of each input sprite. Start fills them, Update
	/// refreshes them every frame, and OnGUI reads them to place its fields.
	/// </summary>
	private Vector3 emailPos;
	private Vector2 emailSize;
	private Vector3 passwordPos;
	private Vector2 passwordSize;
	private Vector3 password2Pos;
	private Vector2 password2Size;
	private Vector3 aliasPos;
	private Vector2 aliasSize;

	public HeadshotImageScript _headshotImageScript;
	public Big2PhotonClient _photonClient;

	/// <summary>
	/// While a blank field is unfocused it holds _default; OnGUI swaps it with string.Empty as
	/// focus moves in and out.
	/// </summary>
	private string _default = string.Empty;
	private string _player_email = string.Empty;
	private string _player_password = string.Empty;
	private string _player_password2 = string.Empty;
	private string _player_alias = string.Empty;

	/// <summary>
	/// Update adds this many world units to each sprite's left edge, so every text rectangle starts
	/// further right and is narrower by the same amount.
	/// </summary>
	private float _textPadding = 0.1f;

	private string screenShotURL = string.Empty;

	// Use this for initialization
	void Start () {
		// Built once from the client's ServerIP; UploadPNG posts to this URL.
		screenShotURL = "http://" + _photonClient.ServerIP + "/Upload.php";

		SpriteRenderer sprite;
		Vector3 bottomRight;

		// The top-left corner is (min.x, max.y) and the bottom-right is (max.x, min.y) in screen
		// space. For example, screen points (100, 400) and (300, 360) give a size of (200, 40).
		sprite = (SpriteRenderer)_emailField.GetComponent<Renderer>();
		Bounds emailBound = sprite.bounds;
		emailPos = Camera.main.WorldToScreenPoint(new Vector3(emailBound.min.x, emailBound.max.y));
		bottomRight = Camera.main.WorldToScreenPoint(new Vector3(emailBound.max.x, emailBound.min.y));
		emailSize = new Vector2(bottomRight.x - emailPos.x, emailPos.y - bottomRight.y);

		sprite = (SpriteRenderer)_passwordField.GetComponent<Renderer>();
		Bounds passwordBound = sprite.bounds;
		passwordPos = Camera.main.WorldToScreenPoint(new Vector3(passwordBound.min.x, passwordBound.max.y));
		bottomRight = Camera.main.WorldToScreenPoint(new Vector3(passwordBound.max.x, passwordBound.min.y));
		passwordSize = new Vector2(bottomRight.x - passwordPos.x, passwordPos.y - bottomRight.y);

		sprite = (SpriteRenderer)_password2Field.GetComponent<Renderer>();
		Bounds password2Bound = sprite.bounds;
		password2Pos = Camera.main.WorldToScreenPoint(new Vector3(password2Bound.min.x, password2Bound.max.y));
		bottomRight = Camera.main.WorldToScreenPoint(new Vector3(password2Bound.max.x, password2Bound.min.y));
		password2Size = new Vector2(bottomRight.x - password2Pos.x, password2Pos.y - bottomRight.y);

		sprite = (SpriteRenderer)_aliasField.GetComponent<Renderer>();
		Bounds aliasBound = sprite.bounds;
		aliasPos = Camera.main.WorldToScreenPoint(new Vector3(aliasBound.min.x, aliasBound.max.y));
		bottomRight = Camera.main.WorldToScreenPoint(new Vector3(aliasBound.max.x, aliasBound.min.y));
		aliasSize = new Vector2(bottomRight.x - aliasPos.x, aliasPos.y - bottomRight.y);
	}
	
	// Update is called once per frame
	void Update () {
		SpriteRenderer sprite;
		Vector3 bottomRight;

		// Same mapping as Start, but it runs every frame and adds _textPadding, so the fields
		// follow the sprites if they or the camera move.
		sprite = (SpriteRenderer)_emailField.GetComponent<Renderer>();
		Bounds emailBound = sprite.bounds;
		emailPos = Camera.main.WorldToScreenPoint(new Vector3(emailBound.min.x + _textPadding, emailBound.max.y));
		bottomRight = Camera.main.WorldToScreenPoint(new Vector3(emailBound.max.x, emailBound.min.y));
		emailSize = new Vector2(bottomRight.x - emailPos.x, emailPos.y - bottomRight.y);

		sprite = (SpriteRenderer)_passwordField.GetComponent<Renderer>();
		Bounds passwordBound = sprite.bounds;
		passwordPos = Camera.main.WorldToScreenPoint(new Vector3(passwordBound.min.x + _textPadding, passwordBound.max.y));
		bottomRight = Camera.main.WorldToScreenPoint(new Vector3(passwordBound.max.x, passwordBound.min.y));
		passwordSize = new Vector2(bottomRight.x - passwordPos.x, passwordPos.y - bottomRight.y);

		sprite = (SpriteRenderer)_password2Field.GetComponent<Renderer>();
		Bounds password2Bound = sprite.bounds;
		password2Pos = Camera.main.WorldToScreenPoint(new Vector3(password2Bound.min.x + _textPadding, password2Bound.max.y));
		bottomRight = Camera.main.WorldToScreenPoint(new Vector3(password2Bound.max.x, password2Bound.min.y));
		password2Size = new Vector2(bottomRight.x - password2Pos.x, password2Pos.y - bottomRight.y);

		sprite = (SpriteRenderer)_aliasField.GetComponent<Renderer>();
		Bounds aliasBound = sprite.bounds;
		aliasPos = Camera.main.WorldToScreenPoint(new Vector3(aliasBound.min.x + _textPadding, aliasBound.max.y));
		bottomRight = Camera.main.WorldToScreenPoint(new Vector3(aliasBound.max.x, aliasBound.min.y));
		aliasSize = new Vector2(bottomRight.x - aliasPos.x, aliasPos.y - bottomRight.y);
	}

	void OnEnable(){
		// These subscriptions are paired with the removals in OnDisable, so re-enabling the panel
		// does not add duplicate handlers.
		_photonClient._stateChangeHandler += new StateChangeHandler(ClientStateChange);
		_photonClient._operationHandler += new OperationHandler(this.OperationHandler);
	}
	void OnDisable(){
		// Removing a newly built delegate works because delegates with the same target and method
		// compare equal.
		_photonClient._stateChangeHandler -= new StateChangeHandler(ClientStateChange);
		_photonClient._operationHandler -= new OperationHandler(this.OperationHandler);
	}

	void OnGUI(){

		// While an alert or the take-picture overlay is showing, no field is drawn and all the
		// watermark logic below is skipped.
		if(!_alertPanel.isAlertShowing() && !_alertPanel.isTakePictureShowing()){

			GUI.skin.settings.cursorColor = Color.black;

			GUI.SetNextControlName ("player_alias");
			// GUI y runs down from the top while screen y runs up, so the top edge is pixelHeight
			// minus pos.y. For example, with pixelHeight 800 and a top edge at 400 the field
			// starts 400 pixels down. Each field accepts at most 40 characters.
			_player_alias = GUI.TextField (new Rect(aliasPos.x, Camera.main.pixelHeight-aliasPos.y, aliasSize.x, aliasSize.y), _player_alias, 40, textFieldStyle);
			// Line breaks are removed after every draw, so they never stay in the stored value.
			_player_alias = _player_alias.Replace ("\n", string.Empty);
			
			GUI.SetNextControlName ("player_email");
			_player_email = GUI.TextField (new Rect(emailPos.x, Camera.main.pixelHeight-emailPos.y, emailSize.x, emailSize.y), _player_email, 40, textFieldStyle);
			_player_email = _player_email.Replace ("\n", string.Empty);
			
			GUI.SetNextControlName ("player_password");
			_player_password = GUI.PasswordField (new Rect(passwordPos.x, Camera.main.pixelHeight-passwordPos.y, passwordSize.x, passwordSize.y), _player_password, '*', 40, textFieldStyle);
			_player_password = _player_password.Replace ("\n", string.Empty);
			
			GUI.SetNextControlName ("player_password2");
			_player_password2 = GUI.PasswordField (new Rect(password2Pos.x, Camera.main.pixelHeight-password2Pos.y, password2Size.x, password2Size.y), _player_password2, '*', 40, textFieldStyle);
			_player_password2 = _player_password2.Replace ("\n", string.Empty);
			
			// Runs only on the repaint event, after all four fields are drawn. A focused field
			// whose value equals _default is emptied and its watermark hidden. An unfocused empty
			// field is set to _default and its watermark shown.
			if (Event.current.type == EventType.repaint) {
				if (GUI.GetNameOfFocusedControl () == "player_email") {
					if(_player_email == _default){
						_player_email = string.Empty;
					}
					_emailWaterMark.SetActive(false);
				} else {
					if (_player_email == string.Empty) {
						_player_email = _default;
					}
					_emailWaterMark.SetActive(true);
				}	
				
				if(GUI.GetNameOfFocusedControl () == "player_password"){
					if(_player_password == _default){
						_player_password = string.Empty;
					}
					_passwordWaterMark.SetActive(false);
				} else {
					if(_player_password == string.Empty){
						_player_password = _default;
					}
					_passwordWaterMark.SetActive(true);
				}
				
				if (GUI.GetNameOfFocusedControl () == "player_password2") {
					if(_player_password2 == _default){
						_player_password2 = string.Empty;
					}
					_password2WaterMark.SetActive(false);
				} else {
					if (_player_password2 == string.Empty) {
						_player_password2 = _default;
					}
					_password2WaterMark.SetActive(true);
				}
				
				
				if (GUI.GetNameOfFocusedControl () == "player_alias") {
					if(_player_alias == _default){
						_player_alias = string.Empty;
					}
					_aliasWaterMark.SetActive(false);
				} else {
					if (_player_alias == string.Empty ) {
						_player_alias = _default;
					}
					_aliasWaterMark.SetActive(true);
				}
			}
			
			// Second pass: an unfocused field that holds text keeps its watermark hidden,
			// overriding the show from the block above.
			if (Event.current.type == EventType.repaint) {
				if (GUI.GetNameOfFocusedControl () != "player_email" && _player_email != string.Empty) {
					_emailWaterMark.SetActive(false);
				}
				
				if(GUI.GetNameOfFocusedControl () != "player_password" && _player_password != string.Empty){
					_passwordWaterMark.SetActive(false);
				}
				
				if(GUI.GetNameOfFocusedControl () != "player_password2" && _player_password2 != string.Empty){
					_password2WaterMark.SetActive(false);
				}
				
				if(GUI.GetNameOfFocusedControl () != "player_alias" && _player_alias != string.Empty){
					_aliasWaterMark.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Logs every client state change; no case does anything further.
	/// </summary>
	public void ClientStateChange(Big2PhotonClient.ClientState state){
		Debug.Log("client state chagned " + state);
		
		switch (state)
		{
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

	/// <summary>
	/// Reacts only to login operation responses, and only by logging them.
	/// </summary>
	public void OperationHandler(ExitGames.Client.Photon.OperationResponse response){

		switch (response.OperationCode) {
		case (byte)Big2Enum.Big2OpCode.LoginOp: 
			
			Debug.Log ("LoginPanelScript operation handler " + response);
			break;
		default:
			
			break;
		}
	}

	/// <summary>
	/// Runs the checks in order and stops at the first failure with an alert; the headshot check
	/// comes later, inside UploadPNG. Equals is an exact comparison, so the two passwords must
	/// match in case and spacing.
	/// </summary>
	public void SendRegistration(){

		if (!HelperScript.IsEmail (_player_email)) {
            _alertPanel.addAlert("Alert.InvalidEmail", "Alert.PleaseReenterYourEmail", new string[] { "Alert.OK" });
			return;
		}

		if(!_player_password.Equals(_player_password2)){
            _alertPanel.addAlert("Alert.PasswordDontMatch", "Alert.PleaseReenterYourPasswords", new string[] { "Alert.OK" });
			return;
		}

		if(HelperScript.ContainsProfanity(_player_alias)){
            _alertPanel.addAlert("Alert.AliasContainsProfanity", "Alert.PleaseChangeYourAlias", new string[] { "Alert.OK" });
			return;
		}

		StartCoroutine (UploadPNG ());
	}

	/// <summary>
	/// Coroutine started by SendRegistration. Without a headshot it shows an alert and ends without
	/// sending a request.
	/// </summary>
	IEnumerator UploadPNG() {

		if (!_headshotImageScript._isHeadshotSet) {
            _alertPanel.addAlert("Alert.ImageMissing", "Alert.PleaseTakeAPhoto", new string[] { "Alert.OK" });
		} else {

			// The spinner stays up until the request completes, whatever its outcome.
			_alertPanel.showSpinner();

			Texture2D tex = _headshotImageScript.GetHeadshotTexture2D();
			byte[] bytes = tex.EncodeToPNG();
			
			WWWForm form = new WWWForm();
			// The email is lowercased and the password is sent as its md5 hash. The image goes as
			// a multipart file part named "file".
			form.AddField("username", _player_email.ToLower());
			form.AddField("password", HelperScript.md5(_player_password));
			form.AddField("alias", _player_alias);
			form.AddBinaryData ("file", bytes, "headshot.png", "image/png");
			
			WWW w = new WWW (screenShotURL, form);
			// Suspends the coroutine until the request finishes; the code below runs on a later
			// frame.
			yield return w;

			_alertPanel.hideSpinner ();

			// Transport or HTTP errors show w.error directly as the alert text.
			if (!string.IsNullOrEmpty(w.error)) {
				print(w.error);
                _alertPanel.addAlert("Alert.RegistrationError", w.error, new string[] { "Alert.OK" });
			}
			else {
				// the request was successful
				string response = w.text;
				// The reply is a JSON object. A result of 1 means success; any other value goes to
				// the error branch.
				IDictionary search = Json.Deserialize(response) as IDictionary;
				int result = Convert.ToInt32(search[REGISTRATION_RESULT_KEY]);
				
				if (result == 1) {

                    // On success the panel is deactivated, which runs OnDisable and detaches this
                    // panel's callbacks before Login is called. Login gets the lowercased email
                    // and the unhashed password.
                    _alertPanel.addAlert("Alert.RegistrationSuccessful", "Alert.PleaseActivateYourAccount", new string[] { "Alert.OK" });

					//disable registration view
					this.gameObject.SetActive (false);

					//login user
					_photonClient.Login (_player_email.ToLower(), _player_password);
					
				} else {
					// Error branch: errorcode and errormessage are logged, then mapped to an
					// alert.
					int errorcode = Convert.ToInt32(search[REGISTRATION_ERRORCODE_KEY]);
					string errormessage = (string)search[REGISTRATION_ERRORMESSAGE_KEY];
					Debug.Log("errorcode = " + errorcode);
					Debug.Log("errormessage = " + errormessage);

					if (errorcode == 5) {
						string sqlcode = (string)search[REGISTRATION_SQLCODE_KEY];
						Debug.Log("sqlcode = " + sqlcode);

						// For error code 5 only the last space-separated word of the message is
						// checked. A last word containing 'email' with the quotes selects
						// EmailAlreadyRegistered; one containing 'username' selects
						// AliasAlreadyTaken; anything else shows the raw message. For example, "a
						// b 'email'" splits into three words and its last word matches the first
						// check.
						string[] parts = errormessage.Split(' ');
						string lastWord = parts [parts.Length-1];


						if(lastWord.Contains("'email'")){
                            _alertPanel.addAlert("Alert.RegistrationError", "Alert.EmailAlreadyRegistered", new string[] { "Alert.OK" });
						} else if(lastWord.Contains("'username'")){
                            _alertPanel.addAlert("Alert.RegistrationError", "Alert.AliasAlreadyTaken", new string[] { "Alert.OK" });
						} else {
                            _alertPanel.addAlert("Alert.RegistrationError", errormessage, new string[] { "Alert.OK" });
						}

					} else if (errorcode == 6){
                        // Error code 6 shows a fixed database-connection alert; every other code
                        // shows the server's message.
                        _alertPanel.addAlert("Alert.RegistrationError", "Alert.ProblemConnectingToDatabase", new string[] { "Alert.OK" });
					} else {
                        _alertPanel.addAlert("Alert.RegistrationError", errormessage, new string[] { "Alert.OK" });
					}
					
				}
			}
		}

	}

	/// <summary>
	/// Hides the panel without sending anything; the resulting OnDisable detaches the client
	/// callbacks.
	/// </summary>
	public void DismissRegistrationView(){
		this.gameObject.SetActive (false);
	}
}
