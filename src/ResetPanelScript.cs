/*
 * Resets the player's scores on the server by one of three routes, chosen from flags on the
 * Big2PhotonClient singleton. Anonymous accounts post the device id, Facebook accounts post the
 * current access token, and other accounts post their user id with an md5 of a password typed into
 * an immediate-mode field. Each route is a coroutine that shows a spinner and posts to its own PHP
 * URL built in Start. On a JSON result of 1 it zeroes the client's stat fields and refreshes the
 * logout panel and top bar. Each route then calls DismissResetScoreView, which hides this panel
 * and reactivates _calledFrom.
 */
using System.Collections;
using UnityEngine;
using System;
using Facebook.Unity;
using MiniJSON;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class ResetPanelScript : MonoBehaviour {

	private const string RESET_RESULT_KEY = "result";
	private const string RESET_ERRORCODE_KEY = "errorcode";
	private const string RESET_ERRORMESSAGE_KEY = "errormessage";

	public AlertPanel _alertPanel;
	public GameObject _passwordField;
	public GameObject _codeWaterMark;
	public Big2PhotonClient _photonClient;
	public LogoutPanelScript _logoutPanel;
	public TopBarScript _topbar;

	public GUIStyle textFieldStyle;

	private Vector3 passwordPos;
	private Vector2 passwordSize;

	private string resetURL;
	private string anonymousResetURL;
	private string facebookResetURL;

	private string _password = string.Empty;
	private string _default = string.Empty;

	private float _textPadding = 0.1f;

	/// <summary>
	/// Reactivated by DismissResetScoreView, which every reset coroutine calls at its end, so it
	/// must be assigned.
	/// </summary>
	public GameObject _calledFrom;

	void Start () {
		resetURL = "http://" + _photonClient.ServerIP + "/ResetScore.php";
		anonymousResetURL = "http://" + _photonClient.ServerIP + "/AnonymousResetScore.php";
		facebookResetURL = "http://" + _photonClient.ServerIP + "/FacebookResetScore.php";

		SpriteRenderer sprite;
		Vector3 bottomRight;

		sprite = (SpriteRenderer)_passwordField.GetComponent<Renderer>();
		Bounds bound = sprite.bounds;
		// Top-left corner of the password sprite in screen pixels, shifted right by _textPadding
		// world units. The size is measured from there to the bottom-right corner.
		passwordPos = Camera.main.WorldToScreenPoint(new Vector3(bound.min.x + _textPadding, bound.max.y));
		bottomRight = Camera.main.WorldToScreenPoint(new Vector3(bound.max.x, bound.min.y));
		passwordSize = new Vector2(bottomRight.x - passwordPos.x, passwordPos.y - bottomRight.y);

	}

	// Update is called once per frame
	void Update () {
		
		SpriteRenderer sprite;
		Vector3 bottomRight;
		
		// Recomputed every frame so the field stays over the sprite if the sprite or the camera
		// moves.
		sprite = (SpriteRenderer)_passwordField.GetComponent<Renderer>();
		Bounds bound = sprite.bounds;
		passwordPos = Camera.main.WorldToScreenPoint(new Vector3(bound.min.x + _textPadding, bound.max.y));
		bottomRight = Camera.main.WorldToScreenPoint(new Vector3(bound.max.x, bound.min.y));
		passwordSize = new Vector2(bottomRight.x - passwordPos.x, passwordPos.y - bottomRight.y);
		

	}

	void OnEnable(){
		// Anonymous is checked before Facebook, the same order SendResetAccount uses; only
		// password accounts see the password sprite.
		if (Big2PhotonClient.Instance()._anonymous) {
			_passwordField.SetActive(false);
		} else if (Big2PhotonClient.Instance()._facebook) {
			_passwordField.SetActive(false);
		} else {
			_passwordField.SetActive(true);
		}
	}

	void OnGUI(){

		// Nothing here runs for anonymous or Facebook accounts. Inside, only the field itself
		// depends on the alert check; the watermark logic below also runs while an alert is
		// showing.
		if (!Big2PhotonClient.Instance ()._anonymous && !Big2PhotonClient.Instance ()._facebook) {

		if(!_alertPanel.isAlertShowing()){
			GUI.skin.settings.cursorColor = Color.black;
			
			GUI.SetNextControlName ("password");
			// pixelHeight minus the top edge converts screen y, which runs upward, into GUI y,
			// which runs downward. Input is limited to 40 characters.
			_password = GUI.PasswordField (new Rect(passwordPos.x, Camera.main.pixelHeight-passwordPos.y, passwordSize.x, passwordSize.y), _password, '*', 40, textFieldStyle);
		}
		
		// On repaint, focusing the field empties a value equal to _default and hides the
		// watermark. An unfocused empty field gets _default and its watermark is shown.
		if (Event.current.type == EventType.repaint) {
			if (GUI.GetNameOfFocusedControl () == "password") {
				if(_password == _default){
					_password = string.Empty;
				}
				_codeWaterMark.SetActive(false);
			} else {
				if (_password == string.Empty) {
					_password = _default;
				}
				_codeWaterMark.SetActive(true);
			}	
		}
		
		// An unfocused field holding text keeps its watermark hidden, overriding the block above.
		if (Event.current.type == EventType.repaint) {
			if (GUI.GetNameOfFocusedControl () != "password" && _password != string.Empty) {
				_codeWaterMark.SetActive(false);
			}
		}
		
		}


	}

	/// <summary>
	/// Chooses the route by account type, anonymous first, then Facebook. Only the password route
	/// checks input, and only that the password is not empty; the other two routes post at once.
	/// </summary>
	public void SendResetAccount(){
		

		if (Big2PhotonClient.Instance ()._anonymous) {
			StartCoroutine (ResetAnonymousAccount ());
		} else if (Big2PhotonClient.Instance()._facebook) {
			StartCoroutine(ResetFacebookAccount());
		} else {

			if (_password.Length <= 0) {
                _alertPanel.addAlert("Alert.InvalidPassword", "Alert.PleaseEnterPassword", new string[] { "Alert.OK" });
				return;
			}
			StartCoroutine (UploadResetAccount ());

		}

		
	}

	IEnumerator ResetAnonymousAccount() {
		_alertPanel.showSpinner ();
		
		WWWForm form = new WWWForm ();
		// Posts only the device's unique identifier.
		form.AddField ("deviceid", SystemInfo.deviceUniqueIdentifier);
				
		WWW w = new WWW (anonymousResetURL, form);
		yield return w;
		
		// The spinner is hidden before the reply is checked, on both the error and the success
		// path.
		_alertPanel.hideSpinner ();
		
		if (!string.IsNullOrEmpty (w.error)) {
			print (w.error);
			_alertPanel.addAlert ("Alert.ResetAccountError", w.error, new string[]{"Alert.OK"});
		} else {
			// the request was successful
			string response = w.text;
			IDictionary search = Json.Deserialize (response) as IDictionary;
			int result = Convert.ToInt32 (search [RESET_RESULT_KEY]);
			
			// On result 1 the panel hides, an alert confirms the reset, and the six stat fields on
			// the client are set to zero. RefreshScore and the top bar then show zeros from local
			// state, without another request.
			if (result == 1) {
				
				//disable reset view
				this.gameObject.SetActive (false);
                _alertPanel.addAlert("Alert.AccountHasBeenReset", string.Empty, new string[] { "Alert.OK" });
				
				//reset all local variables
				_photonClient._score = 0;
				_photonClient._played = 0;
				_photonClient._gamesWon = 0;
				_photonClient._playedSince30 = 0;
				_photonClient._currentStreak = 0;
				_photonClient._longestStreak = 0;

				//set all user ui label to 0
				_logoutPanel.RefreshScore ();

				//if not in area, reset topbar
				if (SceneManager.GetActiveScene ().buildIndex != 2) { //2 is single player area
					_topbar.UpdateScoreAndRounds(0, 0, 0);
				}
				
			} else {
				// Any other result shows the server's errormessage; errorcode is only logged.
				int errorcode = Convert.ToInt32 (search [RESET_ERRORCODE_KEY]);
				string errormessage = (string)search [RESET_ERRORMESSAGE_KEY];
				Debug.Log("errorcode = " + errorcode);
				Debug.Log("errormessage = " + errormessage);
				
				_alertPanel.addAlert("Alert.ResetAccountError", errormessage, new string[]{"Alert.OK"});
				
			}
		}

		// Runs after both the error and the success branches, so _calledFrom is reactivated either
		// way; on success this panel is already inactive.
		DismissResetScoreView ();

	}

	IEnumerator ResetFacebookAccount() {
		_alertPanel.showSpinner();
		
		WWWForm form = new WWWForm();
		// Needs a current Facebook session, since the token string is read from
		// AccessToken.CurrentAccessToken.
		form.AddField("facebookAccessToken", AccessToken.CurrentAccessToken.TokenString);
		
		WWW w = new WWW(facebookResetURL, form);
		yield return w;
		
		_alertPanel.hideSpinner();
		
		if (!string.IsNullOrEmpty(w.error)) {
			print(w.error);
            _alertPanel.addAlert("Alert.ResetAccountError", w.error, new string[] { "Alert.OK" });
		}
		else {			
			string response = w.text;
			Debug.Log("response = " + response);
			IDictionary search = Json.Deserialize(response) as IDictionary;
			Debug.Log("search = " + search);
			int result = Convert.ToInt32(search[RESET_RESULT_KEY]);
			Debug.Log("result = " + result);
			if (result == 1) {
				
				//disable reset view
				this.gameObject.SetActive (false);
                _alertPanel.addAlert("Alert.AccountHasBeenReset", string.Empty, new string[] { "Alert.OK" });
				
				//reset all local variables
				_photonClient._score = 0;
				_photonClient._played = 0;
				_photonClient._gamesWon = 0;
				_photonClient._playedSince30 = 0;
				_photonClient._currentStreak = 0;
				_photonClient._longestStreak = 0;
				
				//set all user ui label to 0
				_logoutPanel.RefreshScore ();
				
				//if not in area, reset topbar
				if (SceneManager.GetActiveScene ().buildIndex != 2) { //2 is single player area
					_topbar.UpdateScoreAndRounds(0, 0, 0);
				}
				
			} else {
				int errorcode = Convert.ToInt32(search[RESET_ERRORCODE_KEY]);
				string errormessage = (string)search[RESET_ERRORMESSAGE_KEY];
				Debug.Log("errorcode = " + errorcode);
				Debug.Log("errormessage = " + errormessage);
				
				_alertPanel.addAlert("Alert.ResetAccountError", errormessage, new string[]{"Alert.OK"});
				
			}
		}
		
		DismissResetScoreView ();
		
	}

	IEnumerator UploadResetAccount() {

		_alertPanel.showSpinner ();

		WWWForm form = new WWWForm();
		// Identifies the account by the client's _uid and sends the md5 of the typed password,
		// hashed the same way as at registration.
		form.AddField ("userid", _photonClient._uid);
		form.AddField ("password", HelperScript.md5(_password));

		WWW w = new WWW (resetURL, form);
		yield return w;
		
		_alertPanel.hideSpinner ();
		
		if (!string.IsNullOrEmpty(w.error)) {
			print(w.error);
            _alertPanel.addAlert("Alert.ResetAccountError", w.error, new string[] { "Alert.OK" });
		}
		else {
			// the request was successful
			string response = w.text;
			IDictionary search = Json.Deserialize(response) as IDictionary;
			Debug.Log("search = " + search);
			int result = Convert.ToInt32(search[RESET_RESULT_KEY]);
			Debug.Log("result = " + result);
			if (result == 1) {

				//disable reset view
				this.gameObject.SetActive (false);
                _alertPanel.addAlert("Alert.AccountHasBeenReset", string.Empty, new string[] { "Alert.OK" });

				//reset all local variables
				_photonClient._score = 0;
				_photonClient._played = 0;
				_photonClient._gamesWon = 0;
				_photonClient._playedSince30 = 0;
				_photonClient._currentStreak = 0;
				_photonClient._longestStreak = 0;

				//set all user ui label to 0
				_logoutPanel.RefreshScore ();

				//if not in area, reset topbar
				if (SceneManager.GetActiveScene ().buildIndex != 2) { //2 is single player area
					_topbar.UpdateScoreAndRounds(0, 0, 0);
				}
				
			} else {
				int errorcode = Convert.ToInt32(search[RESET_ERRORCODE_KEY]);
				string errormessage = (string)search[RESET_ERRORMESSAGE_KEY];
				Debug.Log("errorcode = " + errorcode);
				Debug.Log("errormessage = " + errormessage);
				
				_alertPanel.addAlert("Alert.ResetAccountError", errormessage, new string[]{"Alert.OK"});
				
			}
		}
		
		DismissResetScoreView ();

	}
	
	/// <summary>
	/// Hides this panel and reactivates _calledFrom; each reset coroutine ends here.
	/// </summary>
	public void DismissResetScoreView(){
		this.gameObject.SetActive (false);
		_calledFrom.SetActive (true);
	}
}
