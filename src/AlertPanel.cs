using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;

public class AlertPanel : MonoBehaviour {
	
	public GameObject _display;
	public GameObject _notificationParent;

	public GameObject _itemPrefab;

	public GameObject _notificationPrefab;

	/// <summary>
	/// Each queued alert sits 3 units further right than the one before it and is drawn smaller;
	/// see addAlert.
	/// </summary>
	float stepx = 3.0f; // horizontal spacing between each item

	List<AlertItemScript> _items = new List<AlertItemScript>();
	List<NotificationItemScript> _notifications = new List<NotificationItemScript>();

	// transition out of existing alert
	float startTime;
	/// <summary>
	/// True while the front alert animates out; dismissAlert ignores further requests until
	/// RepositionItems clears it.
	/// </summary>
	bool transitioning;

	// notification vertical spacing
	float stepy = -1.0f; // vertical spacing between each item

	/// <summary>
	/// Seconds left in the current notification state: 2 while showing, and 1 while moving, which
	/// counts down at triple speed.
	/// </summary>
	float countDown = 1.0f;

	/// <summary>
	/// Starts as empty, the enum's first member.
	/// </summary>
	NotificationState _notificationState;
	enum NotificationState
	{
		empty,
		showing,
		moving
	}

	public GameObject _achievementHolder;
	public GameObject _achievementPrefab;
	
	List<AchievementWithMultiplier> _achievements = new List<AchievementWithMultiplier>();

	public GameObject _loginPanel;
	public LoginPanelScript _loginOverlayPanel;
	public GameObject _registrationPanel;
	public GameObject _takePicturePanel;
	public GameObject _activationPanel;

	public ResetPanelScript _resetScorePanel;
	public GameObject _changePasswordPanel;
	public ForgotPasswordPanelScript _forgotPasswordPanel;
	public GameObject _EditAccountPanel;
	public GameObject _buyConfirmationPanel;
	public GameObject _spinnerPanel;


	/// <summary>
	/// Set in Awake, so Instance() returns null until an AlertPanel has woken, and the last one to
	/// wake wins.
	/// </summary>
	private static AlertPanel instance = null;
	void Awake(){
		instance = this;
	}

	public static AlertPanel Instance(){
		return instance;
	}

	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
		if(transitioning){
			// per grows from 0 to 1 over a quarter second, e.g. 0.125 s after dismissAlert it is
			// 0.5.
			float per = (Time.time - startTime) * 4.0f;
			RepositionItems(per);
		}

		updateNotification();
	}

	public void addAlert(string titleKey, string messageKey, params string[] args){
		addAlert(titleKey,messageKey,null,args);
	}

	/// <summary>
	/// Position depends on queue length: with n alerts already queued, dx = 3n and scale = 1 -
	/// dx/8, so the second alert sits at x = 3 with scale 0.625.
	/// </summary>
	public void addAlert(string title, string message, AlertItemCallback callback, params string[] args){
		float dx = _items.Count * stepx;
		float totalsteps = 8.0f;
		GameObject item = (GameObject)Instantiate(_itemPrefab,Vector3.zero,Quaternion.identity);
		item.transform.parent = _display.transform;
		item.transform.localPosition = new Vector3(dx,0.0f,0.0f);
		float s = 1.0f - dx/totalsteps;
		item.transform.localScale = new Vector3(s,s,1.0f);
		item.name = "" + _items.Count + item.name;
		AlertItemScript asi = item.GetComponent<AlertItemScript>();
		asi._panel = this; // the didDismissWithButtonIndex will take care of dismissing the alert
		asi.SetTitleMessageButton(title,message,callback,args);
		_items.Add(asi);

		// Only the first alert opens the display and gets order 1050, so it draws above alerts
		// queued at 1000.
		if(_items.Count == 1){
			Show();
			asi.SetBaseLayerOrder(1050);
		}else{
			asi.SetBaseLayerOrder(1000);
		}
	}

	/// <summary>
	/// Stays true while the front card is still animating out, because RepositionItems removes it
	/// only at the end.
	/// </summary>
	public bool isAlertShowing(){
		return _items.Count > 0;
	}

	/// <summary>
	/// The front card turns about Y toward 90 degrees, and each card at index i slides from x = 3i
	/// to 3(i - 1) while growing to its new scale; Vector3.Lerp clamps percentage at 1.
	/// </summary>
	void RepositionItems(float percentage){
		float dx = 0.0f;
		float totalsteps = 8.0f;

		_items[0].transform.localEulerAngles = Vector3.Lerp(new Vector3(0.0f,0.0f,0.0f),new Vector3(0.0f,90.0f,0.0f),percentage);

		for (int i = 1; i < _items.Count; ++i){
			AlertItemScript asi = _items[i];
			asi.transform.localPosition = Vector3.Lerp(new Vector3(dx + stepx,0.0f,0.0f), new Vector3(dx,0.0f,0.0f), percentage);
			float ps = 1.0f - (dx + stepx)/totalsteps;
			float cs = 1.0f - (dx)/totalsteps;
			asi.transform.localScale = Vector3.Lerp(new Vector3(ps,ps,1.0f),new Vector3(cs,cs,1.0f),percentage);
			
			dx += stepx;
		}

		// DestroyImmediate removes the card at once, so the next alert is at index 0 before any
		// later frame runs; an empty queue hides the display.
		if(percentage >= 1.0f){
			transitioning = false;
			AlertItemScript asi = _items[0];
			_items.RemoveAt(0);
			DestroyImmediate(asi.gameObject);
			if(_items.Count == 0){
				Hide();
			}
		}
	}

	/// <summary>
	/// A second dismiss during an animation is dropped, not queued; the next alert is raised to
	/// 1050 right away so it draws on top as it slides forward.
	/// </summary>
	public void dismissAlert(){
		if(transitioning){
			return;
		}
		startTime = Time.time;
		transitioning = true;
		if(_items.Count > 1){
			AlertItemScript asi = _items[1];
			asi.SetBaseLayerOrder(1050);
		}
	}

	public void Hide(){
		_display.SetActive(false);
	}

	public void Show(){
		_display.SetActive(true);
	}

	/// <summary>
	/// Notifications stack downward 1 unit each, so the third sits at y = -2; only an idle state
	/// starts the timer, and later ones wait in the list.
	/// </summary>
	public void addNotification(string title, string message){
		float dy = _notifications.Count * stepy;
		GameObject item = (GameObject)Instantiate(_notificationPrefab,Vector3.zero,Quaternion.identity);
		item.transform.parent = _notificationParent.transform;
		item.transform.localPosition = new Vector3(0.0f,dy,0.0f);
		item.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		item.name  = "" + _items.Count + item.name;
		NotificationItemScript nsi = item.GetComponent<NotificationItemScript>();
		nsi.SetTitleMessage(title,message);
		_notifications.Add(nsi);

		if(_notificationState == NotificationState.empty){
			_notificationState = NotificationState.showing;
			countDown = 2.0f;
		}
	}

	/// <summary>
	/// Runs every frame from Update: empty does nothing, showing fades the head and then removes
	/// it, and moving slides the rest up before the next one shows.
	/// </summary>
	public void updateNotification(){

		switch(_notificationState){

			case NotificationState.empty:

				break;

			case NotificationState.moving:

				// Moving lasts a third of a second; each item goes from (i+1)*stepy to i*stepy,
				// closing the gap left by the removed head.
				countDown -= Time.deltaTime * 3.0f;

				for(int i = 0; i < _notifications.Count; ++i){
					NotificationItemScript item = _notifications[i];
					item.transform.localPosition = Vector3.Lerp(new Vector3(0.0f,(i+1)*stepy,0.0f),new Vector3(0.0f,i*stepy,0.0f), 1.0f - countDown);
				}

				if(countDown <= 0.0f){
					_notificationState = NotificationState.showing;
					countDown = 2.0f;
				}

				break;

			case NotificationState.showing:

				// The head gets the remaining seconds as its transparency value; at zero it is
				// destroyed, and the queue either moves up or returns to empty.
				countDown -= Time.deltaTime;

				NotificationItemScript nsi = _notifications[0];
				nsi.SetTransparency(countDown);

				if(countDown <= 0.0f){
					_notifications.RemoveAt(0);	
					Destroy(nsi.gameObject);
					if(_notifications.Count > 0){
						_notificationState = NotificationState.moving;
						countDown = 1.0f;
					}else{
						_notificationState = NotificationState.empty;
					}
				}

				break;

		}
	}
	
	/// <summary>
	/// Only the first queued achievement starts the display; later ones wait for CloseAchievement.
	/// </summary>
	public void addAchievement(Achievement achievement, int icontype, int pointMultiplier){	//	icontype unused

		_achievements.Add(new AchievementWithMultiplier(achievement, pointMultiplier));
		if(_achievements.Count == 1){
			ShowNextAchievement();
		}
		
	}
	
	IEnumerator WaitAndShow(){
		yield return new WaitForSeconds(0.1f);
		ShowNextAchievement();
	}
	
	/// <summary>
	/// The head is shown but left in the list, so any addAchievement call while it is visible only
	/// queues.
	/// </summary>
	void ShowNextAchievement(){
		
		if(_achievements.Count > 0){
			AchievementWithMultiplier meta = _achievements[0];
			Achievement achievement = meta._achievement;
			GameObject item = (GameObject)Instantiate(_achievementPrefab,Vector3.zero,Quaternion.identity);
			item.transform.parent = _achievementHolder.transform;
			item.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
			item.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			
			AchievementItemScript ais = item.GetComponent<AchievementItemScript>();
			ais.SetAchievement(achievement,meta._multiplier); // no icon required for new types of achievements
			ais._alertPanel = this;
			item.SetActive(true);
			
		}
	}
	
	/// <summary>
	/// Removes the head, then shows the next one after the 0.1 second pause in WaitAndShow.
	/// </summary>
	public void CloseAchievement(){
		_achievements.RemoveAt(0);
		if(_achievements.Count > 0){
			StartCoroutine(WaitAndShow());
		}
		
	}

	/// <summary>
	/// showLogin and showRegistration each hide the other, so at most one of the two is active.
	/// </summary>
	public void showLogin(){
		_loginPanel.SetActive(true);
		_registrationPanel.SetActive(false);
	}

	public void hideLogin(){
		_loginPanel.SetActive(false);
	}

	public bool isLoginShowing(){
		return _loginPanel.activeSelf;
	}

	/// <summary>
	/// Closing goes through the overlay's own DismissLoginView rather than deactivating the object
	/// directly.
	/// </summary>
	public void showLoginOverlay(LoginCallback callback){
		_loginOverlayPanel.gameObject.SetActive(true);
		_loginOverlayPanel._loginCallback = callback;
	}

	public void hideLoginOverlay(){
		_loginOverlayPanel.DismissLoginView();
	}

	public bool isLoginOverlayShowing(){
		return _loginOverlayPanel.gameObject.activeSelf;
	}

	public void showRegistration(){
		_loginPanel.SetActive(false);
		_registrationPanel.SetActive(true);
	}

	public void hideRegistration(){
		_registrationPanel.SetActive(false);
	}

	public bool isRegistrationShowing(){
		return _registrationPanel.activeSelf;
	}

	public void showTakePicture(){
		_takePicturePanel.SetActive(true);
	}

	public void hideTakePicture(){
		_takePicturePanel.SetActive(false);
	}

	public bool isTakePictureShowing(){
		return _takePicturePanel.activeSelf;
	}

	public void showActivation(){
		_activationPanel.SetActive(true);
	}

	public void hideActivation(){
		_activationPanel.SetActive(false);
	}

	public bool isActivationShowing(){
		return _activationPanel.activeSelf;
	}

	/// <summary>
	/// The calling object is stored on the panel and then hidden while the reset panel is open.
	/// </summary>
	public void showResetScore(GameObject calledFrom){
		_resetScorePanel._calledFrom = calledFrom;
		calledFrom.SetActive(false);
		_resetScorePanel.gameObject.SetActive(true);
	}
	public void hideResetScore(){
		_resetScorePanel.gameObject.SetActive(false);
	}
	public bool isResetScoreShowing(){
		return _resetScorePanel.gameObject.activeSelf;
	}

	public void showChangePassword(){
		_changePasswordPanel.SetActive(true);
	}

	public void hideChangePassword(){
		_changePasswordPanel.SetActive(false);
	}

	public bool isChangePasswordShowing(){
		return _changePasswordPanel.activeSelf;
	}

	/// <summary>
	/// Same pattern as showResetScore: the caller is stored on the panel and hidden.
	/// </summary>
	public void showForgotPassword(GameObject calledFrom){
		_forgotPasswordPanel._calledFrom = calledFrom;
		calledFrom.SetActive(false);
		_forgotPasswordPanel.gameObject.SetActive(true);
	}
	public void hideForgotPassword(){
		_forgotPasswordPanel.gameObject.SetActive(false);
	}
	public bool isForgotPasswordShowing(){
		return _forgotPasswordPanel.gameObject.activeSelf;
	}

	public void showEditAccounts(){
		_EditAccountPanel.SetActive(true);
	}
	public bool isEditAccountsShowing(){
		return _EditAccountPanel.activeSelf;
	}

	public void showBuyConfirmation(PregameItemObject itemObject) {
		_buyConfirmationPanel.SetActive(true);
		_buyConfirmationPanel.GetComponent<BuyConfirmationPanel>().SetItemObject (itemObject);
	}

	public void hideBuyConfirmation() {
		_buyConfirmationPanel.SetActive(false);
	}
	
	public bool isBuyConfirmationShowing() {
		return _buyConfirmationPanel.activeSelf;
	}

	/// <summary>
	/// Shown around network requests, such as the activation upload, which hides it whether the
	/// request succeeds or fails.
	/// </summary>
	public void showSpinner() {
		_spinnerPanel.SetActive(true);
	}

	public void hideSpinner() {
		_spinnerPanel.SetActive(false);
	}
	
}
