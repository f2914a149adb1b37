/*
 * Right-hand panel that fetches two top-ten leaderboards from the server's Leaders.php, one by
 * total score and one by average, and displays them. Enabling the panel or showing it through
 * SetShow calls RefreshLeaders. That call does nothing if a fetch is pending or the last one
 * finished under 300 seconds ago; otherwise it swaps the lists for loading indicators and starts
 * the download. Hiding sets the animator's Show flag to false and deactivates the object 0.25 s
 * later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class LeadersPanel : RightPanel
{

	bool _refreshing = false;

	public GameObject _totalLoading;
	public GameObject _avgLoading;
	public GameObject _totalList;
	public GameObject _avgList;
	public TextMesh[] _totalLeaderNames;
	public TextMesh[] _totalLeaderScores;
	public TextMesh[] _avgLeaderNames;
	public TextMesh[] _avgLeaderScores;

	/// <summary>
	/// Starts far in the past so the first refresh is never throttled.
	/// </summary>
	float _lastRefreshed = -1000.0f;
	
	void Start ()
	{
	}
	
	void Update ()
	{
	}
	
	void OnEnable ()
	{
		RefreshLeaders ();
	}
	
	void OnDisable ()
	{
		// Disabling stops a pending fetch; the next OnEnable starts it again.
		_refreshing = false;
	}
	
	public void RefreshLeaders ()
	{
		if (_refreshing)	// let a pending refresh complete itself.
			return;
		if (Time.time - _lastRefreshed < 300.0f)	//	use the results of the result refresh if they're 
			return;									//  more recent than the leaders refresh rate.
		_refreshing = true;
		_totalLoading.SetActive (true);
		_avgLoading.SetActive (true);
		_totalList.SetActive (false);
		_avgList.SetActive (false);
		StartCoroutine (GetLeadersFromServer ());
	}
	
	IEnumerator GetLeadersFromServer ()
	{
		string leadersURL = "http://" + Big2PhotonClient.Instance ().ServerIP + "/Leaders.php";
		
		WWW w = new WWW (leadersURL);
		yield return w;
		
		// The timestamp and flags reset even on error, so a failed fetch also waits the full 300 s
		// and the lists keep their previous text.
		_lastRefreshed = Time.time;
		_refreshing = false;
		_totalLoading.SetActive (false);
		_avgLoading.SetActive (false);
		_totalList.SetActive (true);
		_avgList.SetActive (true);
		
		if (!string.IsNullOrEmpty (w.error)) {
			print (w.error);
		} else {
			
			string response = w.text;
			IDictionary N = (IDictionary)Json.Deserialize (response);
			List<object> totalLeaders = (List<object>)N ["total"];
			// Exactly ten entries are read from each array into the ten text slots, and scores are
			// read as strings.
			for (int i = 0; i < 10; ++i) {
				IDictionary leader = (IDictionary)totalLeaders [i];
				_totalLeaderNames [i].text = (string)leader ["alias"];
				_totalLeaderScores [i].text = (string)leader ["score"];
			}
			
			List<object> avgLeaders = (List<object>)N ["average"];
			for (int i = 0; i < 10; ++i) {
				IDictionary leader = (IDictionary)avgLeaders [i];
				_avgLeaderNames [i].text = (string)leader ["alias"];
				_avgLeaderScores [i].text = (string)leader ["average"];
			}	
		}
	}

	public override void SetShow(bool show)
	{
		if (show)
		{
			// Cancels a pending DelayDisable so a quick hide followed by a show does not
			// deactivate the panel; it was started by name, so stopping it by name matches.
			StopCoroutine("DelayDisable");
			gameObject.SetActive(true);
			RefreshLeaders ();
		}
		
		// If the panel is hidden and already inactive, nothing is animated.
		if (gameObject.activeSelf)
		{
			if (myAnim == null)
				myAnim = GetComponent<Animator>();
			
			myAnim.SetBool("Show", show);
			if (!show && gameObject.activeSelf)
				StartCoroutine("DelayDisable");
		}
	}
	
	IEnumerator DelayDisable()
	{
		yield return new WaitForSeconds(0.25f);
		gameObject.SetActive(false);
	}
}
