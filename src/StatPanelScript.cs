/*
 * Shows career stats from the shared Big2PhotonClient beside local stats from PreferenceHelper,
 * recomputing both when the panel is enabled or shown. SetShow drives a slide Animator. When
 * hiding, it deactivates the object after 0.25 seconds unless a later show cancels that first.
 */
using UnityEngine;
using System.Collections;

public class StatPanelScript : RightPanel {

	public Big2PhotonClient _big2Client;

	public TextMesh CareerScore;
	public TextMesh CareerAverage;
	public TextMesh CareerWinPercentage;
	public TextMesh CareerStreak;

	public TextMesh LocalScoreText;
	public TextMesh LocalAverageText;
	public TextMesh LocalWinPercentageText;
	public TextMesh LocalStreakText;

	void OnEnable(){
		RefreshScore ();
	}

	public void RefreshScore(){

		CareerScore.text = _big2Client._score.ToString();
		// A zero count skips the division. For example, a score of 150 over 10 played shows 15,
		// and 3 wins over 12 played since 30 shows 25%.
		if (_big2Client._played == 0) {
			CareerAverage.text = "0";
		} else {
			CareerAverage.text = (((float)_big2Client._score) / _big2Client._played).ToString();
		}

		if (_big2Client._playedSince30 == 0) {
			CareerWinPercentage.text = "0%";
		} else {
			CareerWinPercentage.text = (_big2Client._gamesWon * 100f / _big2Client._playedSince30).ToString() + "%";
		}

		CareerStreak.text = _big2Client._longestStreak.ToString();

		int localScore = PreferenceHelper.GetLocalScore ();
		int localPlayed = PreferenceHelper.GetLocalPlayed ();
		int localWin = PreferenceHelper.GetLocalWin ();
		int localStreak = PreferenceHelper.GetLocalStreak ();
		
		LocalScoreText.text = localScore.ToString();
		
		
		// The local win percentage divides by all local games played, unlike the career figure.
		if(localPlayed == 0){
			LocalAverageText.text = "0";
			LocalWinPercentageText.text = "0%";
		} else {
			LocalAverageText.text = (((float)localScore) / localPlayed).ToString();
			LocalWinPercentageText.text = (((float)localWin) * 100 / localPlayed) + "%";
		}
		LocalStreakText.text = localStreak.ToString();


	}

	public override void SetShow(bool show){
		if (show) {
			// Stopping the pending DelayDisable by name keeps a quick hide-then-show from
			// deactivating the panel that is now visible.
			StopCoroutine("DelayDisable");
			this.gameObject.SetActive (true);

			RefreshScore();
		}
		
		if (this.gameObject.activeSelf) {
			if(myAnim == null){
				myAnim = GetComponent<Animator>();
			}
			myAnim.SetBool("Show", show);
			
			if(!show && this.gameObject.activeSelf){
				StartCoroutine("DelayDisable");
			}
		}
	}

	IEnumerator DelayDisable(){
		yield return new WaitForSeconds (0.25f); // wait until slide animation is complete
		this.gameObject.SetActive (false); //disable
	}

}
