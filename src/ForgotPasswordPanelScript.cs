/*
 * Collects an email address in a text field drawn over a sprite and posts it to the server's
 * password-reset page. Start builds the request URL from the Photon client's server IP and
 * measures the sprite on screen. Update measures it again each frame so OnGUI can place the field
 * where the sprite appears. SendForgotPassword checks the address before starting the upload
 * coroutine. The coroutine waits for the reply, reads its JSON, and then either closes the panel
 * and returns to the caller or shows an error alert.
 */
using UnityEngine;
using System.Collections;
using SmartLocalization;
using MiniJSON;
using System.Collections.Generic;
using System;

public class ForgotPasswordPanelScript : MonoBehaviour {
	
	public AlertPanel _alertPanel;
	
	public GameObject _emailField;
	public GameObject _emailWaterMark;
	
	public GUIStyle textFieldStyle;
	
	/// <summary>
	/// Edited by the OnGUI text field, which limits it to 40 characters, and posted by the upload
	/// coroutine.
	/// </summary>
	private string _player_email = string.Empty;
	
	private Vector3 emailPos;
	private Vector2 emailSize;
	
	/// <summary>
	/// Treated as "no entry": it is cleared when the field gains focus and put back when the field
	/// loses focus while empty.
	/// </summary>
	private string _default = string.Empty;
	
	/// <summary>
	/// World-space inset added to the sprite's left edge in Update only, so the typed text starts
	/// just inside the border.
	/// </summary>
	private float _emailPadding = 0.1f;
	
	private const string FORGOT_RESULT_KEY = "result";
	private const string FORGOT_ERRORCODE_KEY = "errorcode";
	private const string FORGOT_SQLCODE_KEY = "sqlcode";
	private const string FORGOT_ERRORMESSAGE_KEY = "errormessage";
	
	/// <summary>
	/// Overwritten in Start from the Photon client's server IP, so _photonClient must be assigned
	/// before Start.
	/// </summary>
	private string forgotPasswordURL = "http://203.0.113.10/ForgotPassword.php";
	
	public Big2PhotonClient _photonClient;
	
	/// <summary>
	/// Re-enabled whenever this panel closes, both after a successful reset and on dismissal.
	/// </summary>
	public GameObject _calledFrom;
	
	// Use this for initialization
	void Start () {
		forgotPasswordURL = "http://" + _photonClient.ServerIP + "/ForgotPassword.php";
		_emailWaterMark.SetActive(true);
		
		SpriteRenderer emailSprite = (SpriteRenderer)_emailField.GetComponent<Renderer>();
		Bounds emailBounds = emailSprite.bounds;
		// Screen point of the sprite's top-left corner; its y counts up from the bottom, which
		// OnGUI flips.
		emailPos = Camera.main.WorldToScreenPoint(new Vector3(emailBounds.min.x, emailBounds.max.y));
		Vector3 emailBottomRight = Camera.main.WorldToScreenPoint(new Vector3(emailBounds.max.x, emailBounds.min.y));
		// Height is top y minus bottom y because screen y grows upward; a top of 400 and a bottom
		// of 360 give 40 pixels.
		emailSize = new Vector2(emailBottomRight.x - emailPos.x, emailPos.y - emailBottomRight.y);
	}
	
	void Update () {
		SpriteRenderer emailSprite = (SpriteRenderer)_emailField.GetComponent<Renderer>();
		Bounds emailBounds = emailSprite.bounds;
		// Repeats the Start measurement every frame with the left inset. The bottom-right corner
		// is not inset, so the width shrinks by the same amount.
		emailPos = Camera.main.WorldToScreenPoint(new Vector3(emailBounds.min.x + _emailPadding, emailBounds.max.y));
		Vector3 emailBottomRight = Camera.main.WorldToScreenPoint(new Vector3(emailBounds.max.x, emailBounds.min.y));
		emailSize = new Vector2(emailBottomRight.x - emailPos.x, emailPos.y - emailBottomRight.y);
	}

	void OnGUI () {
		// The field is not drawn while an alert shows, but the watermark checks below still run.
		if (! _alertPanel.isAlertShowing()) {
			GUI.skin.settings.cursorColor = Color.black;
			GUI.SetNextControlName("player_email");
			// GUI rects measure y from the top, so the screen y is flipped. With pixelHeight 800
			// and emailPos.y 500, the field's top is at 300.
			_player_email = GUI.TextField(new Rect(emailPos.x,Camera.main.pixelHeight-emailPos.y,emailSize.x,emailSize.y), _player_email, 40, textFieldStyle);
		}

		// Focus is checked only on Repaint, once per frame, so layout and input events don't
		// toggle the watermark.
		if (Event.current.type == EventType.Repaint) {
			if (GUI.GetNameOfFocusedControl() == "player_email") {
				if (_player_email == _default) _player_email = string.Empty;
				_emailWaterMark.SetActive(false);
			} else {
				if (_player_email == string.Empty) _player_email = _default;
				_emailWaterMark.SetActive(true);
			}
		}
		// Overrides the branch above, so an unfocused field that already holds text hides the
		// watermark.
		if (Event.current.type == EventType.Repaint && 
			GUI.GetNameOfFocusedControl() != "player_email" &&
			_player_email != string.Empty) {
			_emailWaterMark.SetActive(false);
		}
	}
	
	public void SendForgotPassword() {
		// An invalid address only raises an alert, and no request is sent.
		if (! HelperScript.IsEmail(_player_email)) {
			_alertPanel.addAlert("Alert.InvalidEmail","Alert.PleaseReenterYourEmail",new string [] {"Alert.OK"});
			return;
		}
		
		StartCoroutine(UploadForgotPassword());
	}
	
	IEnumerator UploadForgotPassword(){
		_alertPanel.showSpinner();
		
		WWWForm form = new WWWForm();
		
		form.AddField("email", _player_email);	
		WWW w = new WWW(forgotPasswordURL, form);		
		// Suspends the coroutine until the POST completes or fails.
		yield return w;
		
		_alertPanel.hideSpinner();

		// Transport errors show the raw error text; the JSON body is parsed only when there is no
		// error.
		if (!string.IsNullOrEmpty(w.error)) {
			print(w.error);
			_alertPanel.addAlert("Alert.ResetPasswordError",w.error,new string [] {"Alert.OK"});
		} else {
			print("Finished Uploading Screenshot " + w.text);
			string response = w.text;
			

			IDictionary search = (IDictionary)Json.Deserialize(response);
			// MiniJSON returns integers as long, hence the cast. A result of 1 means success, and
			// any other value takes the error branch.
			int result = Convert.ToInt32((long)search[FORGOT_RESULT_KEY]);
			if (result == 1) {
				gameObject.SetActive(false);
				_alertPanel.addAlert("Alert.PasswordHasBeenReset","Alert.CheckEmailToFindTempPassword",new string [] {"Alert.OK"});
				_calledFrom.SetActive(true);
			}
			else{
				// The error code is only logged; the alert shows the server's error message.
				int errorcode = Convert.ToInt32((long)search[FORGOT_ERRORCODE_KEY]);
				string errormessage = ((string)search[FORGOT_ERRORMESSAGE_KEY]);
				Debug.Log("errorcode = " + errorcode);	
				Debug.Log("errormessage = " + errormessage);	
				
				_alertPanel.addAlert("Alert.PasswordResetError",errormessage,new string [] {"Alert.OK"});
			}			
		}
	}	
	
	/// <summary>
	/// Closes without sending anything and returns to the panel that opened this one.
	/// </summary>
	public void DismissForgotPasswordView() {
		gameObject.SetActive(false);
		_calledFrom.SetActive(true);
	}
}
