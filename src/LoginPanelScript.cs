/*
 * Draws email and password fields over two sprites and logs in through the shared Photon client.
 * Start measures the sprites and fills in the saved credentials, and Update measures them again
 * each frame with a left inset so OnGUI can place the fields. SendLogin acts on the client's
 * current state, while the handlers added in OnEnable show a spinner during login. Login replies
 * are passed to HandleLoginResponse, which notifies _loginCallback and hides the panel on success
 * or shows an alert otherwise.
 */
using UnityEngine;
using SmartLocalization;
using MiniJSON;
using System;
using ExitGames.Client.Photon;

public class LoginPanelScript : MonoBehaviour {
	
	/// <summary>
	/// Treated as "no entry" for both fields: cleared when a field gains focus and put back when it
	/// loses focus while empty.
	/// </summary>
	private string _default = string.Empty;

	/// <summary>
	/// Unlike the password, this field is public; Start fills it with the saved username, and it is
	/// sent as the login name.
	/// </summary>
	public string _player_email = string.Empty;
	private string _player_password = string.Empty;

	public AlertPanel _alertPanel;
	
	public GameObject _emailField;
	public GameObject _emailWaterMark;
	public GameObject _passwordField;
	public GameObject _passwordWaterMark;
	
	public GUIStyle textFieldStyle;

	private Vector3 emailPos;
	private Vector2 emailSize;

	private Vector3 passwordPos;
	private Vector2 passwordSize;
		
	/// <summary>
	/// Optional. If set, it is notified on success and then cleared when the view is dismissed.
	/// </summary>
	public LoginCallback _loginCallback;
	
	/// <summary>
	/// World-space inset added to both sprites' left edges in Update only.
	/// </summary>
	private float _textPadding = 0.1f;
	
	// Use this for initialization
	void Start () {
		
		_emailWaterMark.SetActive(true);
		_passwordWaterMark.SetActive(true);
		
		SpriteRenderer emailSprite = (SpriteRenderer)_emailField.GetComponent<Renderer>();
		Bounds emailBounds = emailSprite.bounds;
		emailPos = Camera.main.WorldToScreenPoint(new Vector3(emailBounds.min.x, emailBounds.max.y));
		Vector3 emailBottomRight = Camera.main.WorldToScreenPoint(new Vector3(emailBounds.max.x, emailBounds.min.y));
		emailSize = new Vector2(emailBottomRight.x - emailPos.x, emailPos.y - emailBottomRight.y);
		
		SpriteRenderer passwordSprite = (SpriteRenderer)_passwordField.GetComponent<Renderer>();
		Bounds passwordBounds = passwordSprite.bounds;
		passwordPos = Camera.main.WorldToScreenPoint(new Vector3(passwordBounds.min.x, passwordBounds.max.y));
		Vector3 passwordBottomRight = Camera.main.WorldToScreenPoint(new Vector3(passwordBounds.max.x, passwordBounds.min.y));
		passwordSize = new Vector2(passwordBottomRight.x - passwordPos.x, passwordPos.y - passwordBottomRight.y);
		
		// Saved credentials fill the fields, so SendLogin can succeed without any typing.
		_player_email = PreferenceHelper.GetUsername();
		_player_password = PreferenceHelper.GetPassword();
	}
	
	void OnEnable() {
		// Handlers are attached only while the panel is enabled. OnDisable removes them by
		// building new delegates for the same methods, which match because delegates compare by
		// target and method.
		Big2PhotonClient.Instance()._stateChangeHandler += new StateChangeHandler(ClientStateChange);
		Big2PhotonClient.Instance()._operationHandler += new OperationHandler(OperationHandler);
	}
	
	void OnDisable() {
		Big2PhotonClient.Instance()._stateChangeHandler -= new StateChangeHandler(ClientStateChange);
		Big2PhotonClient.Instance()._operationHandler -= new OperationHandler(OperationHandler);
	}
	
	// Update is called once per frame
	void Update () {
		SpriteRenderer emailSprite = (SpriteRenderer)_emailField.GetComponent<Renderer>();
		Bounds emailBounds = emailSprite.bounds;
		// The left edge is inset while the bottom-right corner is not, so the field narrows by the
		// padding.
		emailPos = Camera.main.WorldToScreenPoint(new Vector3(emailBounds.min.x + _textPadding, emailBounds.max.y));
		Vector3 emailBottomRight = Camera.main.WorldToScreenPoint(new Vector3(emailBounds.max.x, emailBounds.min.y));
		emailSize = new Vector2(emailBottomRight.x - emailPos.x, emailPos.y - emailBottomRight.y);

		SpriteRenderer passwordSprite = (SpriteRenderer)_passwordField.GetComponent<Renderer>();
		Bounds passwordBounds = passwordSprite.bounds;
		// Same inset measurement as for email, applied to the password sprite.
		passwordPos = Camera.main.WorldToScreenPoint(new Vector3(passwordBounds.min.x + _textPadding, passwordBounds.max.y));
		Vector3 passwordBottomRight = Camera.main.WorldToScreenPoint(new Vector3(passwordBounds.max.x, passwordBounds.min.y));
		passwordSize = new Vector2(passwordBottomRight.x - passwordPos.x, passwordPos.y - passwordBottomRight.y);
	}
	
	void OnGUI () {
		// Both fields and all watermark updates are skipped while an alert or the registration
		// view is showing.
		if (! _alertPanel.isAlertShowing() && ! _alertPanel.isRegistrationShowing()) {
			GUI.skin.settings.cursorColor = Color.black;
			GUI.SetNextControlName("player_email");
			_player_email = GUI.TextField(new Rect(emailPos.x,Camera.main.pixelHeight-emailPos.y,emailSize.x,emailSize.y), _player_email, 40, textFieldStyle);
			// Newlines are removed after every edit, so a multi-line paste becomes one line.
			_player_email = _player_email.Replace("\n", string.Empty);

			GUI.SetNextControlName("player_password");			
			// The password is masked with '*' and limited to 40 characters.
			_player_password = GUI.PasswordField(new Rect(passwordPos.x,Camera.main.pixelHeight-passwordPos.y,passwordSize.x,passwordSize.y), _player_password, '*', 40, textFieldStyle);
			_player_password = _player_password.Replace("\n", string.Empty);
			
			// Focus is read only on Repaint; each field clears its placeholder on focus and shows
			// its watermark otherwise.
			if (Event.current.type == EventType.Repaint) {
				if (GUI.GetNameOfFocusedControl() == "player_email") {
					if (_player_email == _default) _player_email = string.Empty;
					_emailWaterMark.SetActive(false);
				} else {
					if (_player_email == string.Empty) _player_email = _default;
					_emailWaterMark.SetActive(true);
				}
				if (GUI.GetNameOfFocusedControl() == "player_password") {
					if (_player_password == _default) _player_password = string.Empty;
					_passwordWaterMark.SetActive(false);
				} else {
					if (_player_password == string.Empty) _player_password = _default;
					_passwordWaterMark.SetActive(true);
				}
			}
			// Overrides the else branch above, so an unfocused email field that has text hides its
			// watermark.
			if (Event.current.type == EventType.Repaint && 
				GUI.GetNameOfFocusedControl() != "player_email" &&
				_player_email != string.Empty) {
				_emailWaterMark.SetActive(false);
			}
			// Same override for the password watermark.
			if (Event.current.type == EventType.Repaint && 
				GUI.GetNameOfFocusedControl() != "player_password" &&
				_player_password != string.Empty) {
				_passwordWaterMark.SetActive(false);
			}
			
		}
	}
	
	public void SendLogin() {
		switch (Big2PhotonClient.Instance().state) {
			case Big2PhotonClient.ClientState.LoggedInWithAccount:
			// When already logged in with an account, no request is sent; the callback is notified
			// and the view closes at once.
			if (_loginCallback) _loginCallback.LoginSuccessful();
			DismissLoginView();
			break;
			case Big2PhotonClient.ClientState.Connected:
			// The result comes back later through OperationHandler, not from this call.
			Big2PhotonClient.Instance().Login(_player_email,_player_password);
			break;
			case Big2PhotonClient.ClientState.LoggedInAnonymously:
			Big2PhotonClient.Instance().Login(_player_email,_player_password);
			break;
			case Big2PhotonClient.ClientState.Disconnected:
			// A disconnected client also goes straight to Login.
			Big2PhotonClient.Instance().Login(_player_email,_player_password);
			break;
			// Any other state, such as logging in or being in a table, only logs and sends
			// nothing.
			default:
			Debug.Log("TODO : unhandled state " + Big2PhotonClient.Instance().state);
			break;
		}
	}
		
	public void ClientStateChange(Big2PhotonClient.ClientState state) {
		// Only LoggingIn acts here by showing the spinner, which HandleLoginResponse hides again.
		switch (state) {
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
			_alertPanel.showSpinner();
			break;
			case Big2PhotonClient.ClientState.LoggingOut:
			break;
		}
	}
	
	public void OperationHandler(ExitGames.Client.Photon.OperationResponse response) {
		switch (response.OperationCode) {
			// Account and Facebook login replies are handled alike, and all other operation codes
			// are ignored.
			case (byte)Big2Enum.Big2OpCode.LoginOp:
			case (byte)Big2Enum.Big2OpCode.FBLoginOp:
			Debug.Log("LoginPanelScript operation handler " + response);
			HandleLoginResponse(response);
			break;
			default:
			break;
		}
	}
	
	private void HandleLoginResponse(OperationResponse operationResponse) {
		// The spinner is hidden first, so every outcome below clears it.
		_alertPanel.hideSpinner();

		// A return code of 0 means the operation ran; OpResult then tells success, and OpError
		// holds the reason for failure.
		if (operationResponse.ReturnCode == 0) {
			bool success = (bool) operationResponse[(byte)Big2Enum.Big2ResponseParams.OpResult];
			if (success) {
				if (_loginCallback) _loginCallback.LoginSuccessful();
				DismissLoginView();
			} else {
				string message = (string) operationResponse[(byte)Big2Enum.Big2ResponseParams.OpError];
				Debug.Log("Login error " + message);
				_alertPanel.addAlert("Alert.LoginError",message,new string [] {"Alert.OK"});
			}
		} else {
			// show received message
			Debug.Log("Login error " + operationResponse.DebugMessage);
			// A nonzero return code is shown as a server error using the response's debug message.
			_alertPanel.addAlert("Alert.ServerError",operationResponse.DebugMessage,new string [] {"Alert.OK"});
		}
	}
	
	public void DismissLoginView() {
		// The callback is cleared before hiding, so a later successful login won't notify an old
		// callback unless it is assigned again.
		_loginCallback = null;
		gameObject.SetActive(false);
	}
}
