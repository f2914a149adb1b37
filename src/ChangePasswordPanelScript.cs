/*
 * Draws three masked IMGUI password fields (new, confirm and current) over sprite placeholders,
 * and posts a change-password request to the game server. Start and Update turn each placeholder
 * sprite's world bounds into a screen rectangle, and OnGUI uses those rectangles to place the
 * fields and to show or hide each field's watermark sprite based on focus and content. The public
 * SendChangePassword checks the three strings and starts the UploadChangePassword coroutine. That
 * coroutine shows the alert panel's spinner, posts the form, and reports success or the server's
 * error through the same alert panel.
 */
using UnityEngine;
using System.Collections;

using MiniJSON;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Facebook.Unity;
using SmartLocalization;

public class ChangePasswordPanelScript : MonoBehaviour {
	
	/// <summary>
	/// Keys read from the server's JSON reply; only result, errorcode and errormessage are looked
	/// up here.
	/// </summary>
	private const string PASSWORD_RESULT_KEY = "result";
	private const string PASSWORD_ERRORCODE_KEY = "errorcode";
	private const string PASSWORD_SQLCODE_KEY = "sqlcode";
	private const string PASSWORD_ERRORMESSAGE_KEY = "errormessage";
	
	public AlertPanel _alertPanel;
	public GameObject _passwordField;
	public GameObject _passcodeWaterMark;
	
	public GameObject _password2Field;
	public GameObject _passcode2WaterMark;
	
	public GameObject _oldPasswordField;
	public GameObject _oldpasscodeWaterMark;
	
	/// <summary>
	/// These strings hold what the player typed and are read by SendChangePassword and
	/// UploadChangePassword; every one starts empty.
	/// </summary>
	private string _player_password = string.Empty;
	private string _player_password2 = string.Empty;
	private string _player_oldpassword = string.Empty;
	/// <summary>
	/// Watermark placeholder text compared against the typed values in OnGUI; because it is empty,
	/// swapping it in or out leaves an empty field empty.
	/// </summary>
	private string _default = string.Empty;
	
	public GUIStyle textFieldStyle;
	
	/// <summary>
	/// World-space inset added to each field's left edge in Update, so typed text starts slightly
	/// inside the sprite.
	/// </summary>
	private float _textPadding = 0.1f;
	
	private Vector3 passwordPos;
	private Vector2 passwordSize;
	
	private Vector3 password2Pos;
	private Vector2 password2Size;
	
	private Vector3 oldPasswordPos;
	private Vector2 oldPasswordSize;
	
	public Big2PhotonClient _photonClient;
	
	private string changePasswordURL = "http://203.0.113.10/ChangePassword.php";
	
	// Use this for initialization
	void Start () {
		// Builds the endpoint from the Photon client's server address, so _photonClient must be
		// assigned before Start runs.
		changePasswordURL = "http://" + _photonClient.ServerIP + "/ChangePassword.php";
		
		SpriteRenderer sprite = (SpriteRenderer)_passwordField.GetComponent<Renderer>();
		Bounds bounds = sprite.bounds;
		// WorldToScreenPoint uses a bottom-left origin with y pointing up, so the sprite's
		// top-left corner is min.x with max.y.
		passwordPos = Camera.main.WorldToScreenPoint(new Vector3(bounds.min.x, bounds.max.y));
		Vector3 bottomRight = Camera.main.WorldToScreenPoint(new Vector3(bounds.max.x, bounds.min.y));
		// Width is right minus left and height is top minus bottom in screen space, e.g. corners
		// (100,500) and (300,460) give a size of (200,40).
		passwordSize = new Vector2(bottomRight.x - passwordPos.x, passwordPos.y - bottomRight.y);	
		
		SpriteRenderer sprite2 = (SpriteRenderer)_password2Field.GetComponent<Renderer>();
		Bounds bounds2 = sprite2.bounds;
		password2Pos = Camera.main.WorldToScreenPoint(new Vector3(bounds2.min.x, bounds2.max.y));
		Vector3 bottomRight2 = Camera.main.WorldToScreenPoint(new Vector3(bounds2.max.x, bounds2.min.y));
		password2Size = new Vector2(bottomRight2.x - password2Pos.x, password2Pos.y - bottomRight2.y);
		
		SpriteRenderer sprite3 = (SpriteRenderer)_oldPasswordField.GetComponent<Renderer>();
		Bounds bounds3 = sprite3.bounds;
		oldPasswordPos = Camera.main.WorldToScreenPoint(new Vector3(bounds3.min.x, bounds3.max.y));
		Vector3 bottomRight3 = Camera.main.WorldToScreenPoint(new Vector3(bounds3.max.x, bounds3.min.y));
		oldPasswordSize = new Vector2(bottomRight3.x - oldPasswordPos.x, oldPasswordPos.y - bottomRight3.y);
	}
	
	// Update is called once per frame
	void Update () {
		
		SpriteRenderer sprite = (SpriteRenderer)_passwordField.GetComponent<Renderer>();
		Bounds bounds = sprite.bounds;
		// Recomputed every frame so the fields follow the sprites if the camera or panel moves;
		// Update runs before OnGUI, so these padded values replace the ones from Start before the
		// first draw.
		passwordPos = Camera.main.WorldToScreenPoint(new Vector3(bounds.min.x + _textPadding, bounds.max.y));
		Vector3 bottomRight = Camera.main.WorldToScreenPoint(new Vector3(bounds.max.x, bounds.min.y));
		passwordSize = new Vector2(bottomRight.x - passwordPos.x, passwordPos.y - bottomRight.y);	
		
		SpriteRenderer sprite2 = (SpriteRenderer)_password2Field.GetComponent<Renderer>();
		Bounds bounds2 = sprite2.bounds;
		password2Pos = Camera.main.WorldToScreenPoint(new Vector3(bounds2.min.x + _textPadding, bounds2.max.y));
		Vector3 bottomRight2 = Camera.main.WorldToScreenPoint(new Vector3(bounds2.max.x, bounds2.min.y));
		password2Size = new Vector2(bottomRight2.x - password2Pos.x, password2Pos.y - bottomRight2.y);
		
		SpriteRenderer sprite3 = (SpriteRenderer)_oldPasswordField.GetComponent<Renderer>();
		Bounds bounds3 = sprite3.bounds;
		oldPasswordPos = Camera.main.WorldToScreenPoint(new Vector3(bounds3.min.x + _textPadding, bounds3.max.y));
		Vector3 bottomRight3 = Camera.main.WorldToScreenPoint(new Vector3(bounds3.max.x, bounds3.min.y));
		oldPasswordSize = new Vector2(bottomRight3.x - oldPasswordPos.x, oldPasswordPos.y - bottomRight3.y);
	}
		
	void OnGUI () {
		
		// Fields are not drawn while an alert is up, so typing can't reach them behind the dialog;
		// their strings keep their values.
		if(!_alertPanel.isAlertShowing()){
			GUI.skin.settings.cursorColor = Color.black;
			
			GUI.SetNextControlName("player_password");
			// IMGUI measures y from the top, so the screen y is flipped: with pixelHeight 800 and
			// top 500, the rect starts at y 300. The input is masked with '*' and capped at 40
			// characters.
			_player_password = GUI.PasswordField(new Rect(passwordPos.x, Camera.main.pixelHeight - passwordPos.y, passwordSize.x, passwordSize.y), _player_password, '*', 40, textFieldStyle);
	        
			GUI.SetNextControlName("player_password2");
			_player_password2 = GUI.PasswordField(new Rect(password2Pos.x, Camera.main.pixelHeight - password2Pos.y, password2Size.x, password2Size.y), _player_password2, '*', 40, textFieldStyle);
	
			GUI.SetNextControlName("player_oldpassword");
			_player_oldpassword = GUI.PasswordField(new Rect(oldPasswordPos.x, Camera.main.pixelHeight - oldPasswordPos.y, oldPasswordSize.x, oldPasswordSize.y), _player_oldpassword, '*', 40, textFieldStyle);
		}
		
		// Watermark logic runs only on Repaint, when the focused control name is current. A
		// focused field hides its watermark, and an unfocused empty field shows it.
		if(Event.current.type == EventType.Repaint) {
			if(GUI.GetNameOfFocusedControl() == "player_password") {
				if(_player_password == _default) {
					_player_password = string.Empty;
				}
				_passcodeWaterMark.SetActive(false);
			}
			else {
				if(_player_password == string.Empty) {
					_player_password = _default;
				}
				_passcodeWaterMark.SetActive(true);
			}
	
			if(Event.current.type == EventType.Repaint) {
				if(GUI.GetNameOfFocusedControl() == "player_password2") {
					if(_player_password2 == _default) {
						_player_password2 = string.Empty;
					}
					_passcode2WaterMark.SetActive(false);
				}
				else {
					if(_player_password2 == string.Empty) {
						_player_password2 = _default;
					}
					_passcode2WaterMark.SetActive(true);
				}
			}
			
			if(Event.current.type == EventType.Repaint) {
				if(GUI.GetNameOfFocusedControl() == "player_oldpassword") {
					if(_player_oldpassword == _default) {
						_player_oldpassword = string.Empty;
					}
					_oldpasscodeWaterMark.SetActive(false);
				}
				else {
					if(_player_oldpassword == string.Empty) {
						_player_oldpassword = _default;
					}
					_oldpasscodeWaterMark.SetActive(true);
				}
			}
		}
		
		// Runs after the block above and overrides it: an unfocused field that holds text gets its
		// watermark hidden again, so the sprite never covers typed characters.
		if(Event.current.type == EventType.Repaint ) {
			if (GUI.GetNameOfFocusedControl() != "player_password" && _player_password != string.Empty) {
				_passcodeWaterMark.SetActive(false);	
			}
			
			if (GUI.GetNameOfFocusedControl() != "player_password2" && _player_password2 != string.Empty) {
				_passcode2WaterMark.SetActive(false);	
			}
			
			if (GUI.GetNameOfFocusedControl() != "player_oldpassword" && _player_oldpassword != string.Empty) {
				_oldpasscodeWaterMark.SetActive(false);	
			}
		}
	}
	
	public void SendChangePassword() {
		
		// Checked first, so two empty new fields pass this test and are caught by the length check
		// further down.
		if(!_player_password.Equals(_player_password2)) {
			_alertPanel.addAlert("Alert.PasswordDontMatch", "Alert.PleaseReenterNewPasswords", new string[] {"Alert.OK"});
			return;
		}
		
		// Example: new fields both "abc" and current password empty fails here, before any request
		// is made.
		if(_player_oldpassword.Length <= 0) {
			_alertPanel.addAlert("Alert.PasswordMissing", "Alert.PleaseEnterCurrentPassword", new string[] {"Alert.OK"});
			return;
		}
		
		if(_player_password.Length <= 0) {
			_alertPanel.addAlert("Alert.PasswordMissing", "Alert.PleaseEnterPassword", new string[] {"Alert.OK"});
			return;
		}
		
		// Only reached when all three checks pass; the request runs as a coroutine so the frame
		// loop keeps drawing the spinner.
		StartCoroutine(UploadChangePassword());
		
	}
	
	/// <summary>
	/// Shows the spinner until the response arrives, then hides it before any outcome is shown, so
	/// the spinner never stays up behind an alert.
	/// </summary>
	IEnumerator UploadChangePassword() {
		
		_alertPanel.showSpinner();
		
		WWWForm form = new WWWForm();
		form.AddField("userid", _photonClient._uid);
		// Both passwords go through HelperScript.md5 before being placed in the form; the raw
		// strings are never added.
		form.AddField("password", HelperScript.md5(_player_password));
		form.AddField("oldpassword", HelperScript.md5(_player_oldpassword));
		
		WWW w = new WWW(changePasswordURL, form); 	
		yield return w;
		
		_alertPanel.hideSpinner();
		
		// A transport or HTTP error shows w.error directly as the alert message and skips JSON
		// parsing.
		if (!string.IsNullOrEmpty(w.error)) {
			print(w.error);
			_alertPanel.addAlert("Alert.ChangePasswordError", w.error, new string[] {"Alert.OK"});
		}
		else {
			string response = w.text;
			var search = Json.Deserialize(response) as IDictionary;
			// A result of 1 means success; any other value takes the error branch.
			int result = Convert.ToInt32(search[PASSWORD_RESULT_KEY]);
			if(result == 1) {
				// On success the panel hides itself before the confirmation alert is queued.
				gameObject.SetActive(false);
				_alertPanel.addAlert("Alert.PasswordChanged", string.Empty, new string[] {"Alert.OK"});
			}
			else {
				// The error code is only logged; the alert shows the server's errormessage text.
				int errorcode = Convert.ToInt32(search[PASSWORD_ERRORCODE_KEY]);
				string errormessage = (string)search[PASSWORD_ERRORMESSAGE_KEY];
				Debug.Log("errorcode = " + errorcode);
				Debug.Log("errormessage = " + errormessage);
				_alertPanel.addAlert("Alert.PasswordChangeError", errormessage, new string[] {"Alert.OK"});
			}
		}
	}
	
	public void DismissChangePasswordView() {
		// Closes the panel without sending anything; the typed strings stay in the fields.
		gameObject.SetActive(false);
	}
}
