using UnityEngine;
using Facebook.Unity;

public class MenuScene : MonoBehaviour
{
	private TopBarScript _topBarScript;

	void Awake ()
	{
	    // SetInit runs once the SDK is ready. OnHideUnity runs when a Facebook overlay takes or
	    // gives back the screen.
	    FB.Init(SetInit, OnHideUnity, null);   
	}
	
	private void SetInit()
	{
		Big2PhotonClient.Instance().debugMessage += "SetInit";
		// Only a session that is already signed in gets passed on here. Nothing here prompts the
		// player to sign in.
		if (FB.IsLoggedIn) 
		{
			Debug.Log ("FB already logged in");
			OnLoggedIn();
		}
		
	}
	
	private void OnHideUnity(bool isGameShown)
	{
		Debug.Log("OnHideUnity");
		if (!isGameShown)
		{
			// Pause the game - we will need to hide
			Time.timeScale = 0;
		}
		else
		{
			// Resume the game - we're getting focus again
			Time.timeScale = 1;
		}
	}
	
	//this function handles the life-cycle for handling facebook logged in.
	private void OnLoggedIn(){
		Debug.Log ("Logged in. ID: " + AccessToken.CurrentAccessToken.UserId);
		// An empty token is logged as an error and is not sent to the photon client.
		if (AccessToken.CurrentAccessToken.TokenString.Length > 0){
			Big2PhotonClient.Instance().FBLogin(AccessToken.CurrentAccessToken.TokenString);
		}else{
			Debug.LogError("Logged in but no access token?");
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		GameObject topBarObj = GameObject.Find ("1TopBar");
		if (topBarObj) {
			_topBarScript = topBarObj.GetComponent<TopBarScript> ();
		}
	
		// The top bar is found by the object name "1TopBar". If it is missing, no scores are
		// shown. When logged out, the counters show zeros and the points are left as they were.
		if (_topBarScript) {
			Big2PhotonClient photonClient = Big2PhotonClient.Instance ();
			if (photonClient.IsLoggedIn ()) {
				_topBarScript.UpdateScoreAndRounds (photonClient._score, photonClient._played, photonClient._currentStreak);
				_topBarScript.UpdatePoints (photonClient.Points);
			} else {
				_topBarScript.UpdateScoreAndRounds (0, 0, 0);
			} 
		}
		GameObject revmobObj = GameObject.Find("0Revmob");
		
		if( revmobObj )
		{
			// The ad banner is hidden while the menu is up.
			AlrilioRevMobBanner adBanner = revmobObj.GetComponent<AlrilioRevMobBanner>();
			adBanner.HideBanner();
		}
		else
		{
			Debug.Log("Revmob module missing!!");
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
