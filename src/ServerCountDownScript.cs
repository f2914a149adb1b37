/*
 * Counts down a time set by SetTimeLeft and writes a server-update notice into the attached
 * TextMesh every frame.
 */
using UnityEngine;

public class ServerCountDownScript : MonoBehaviour {
	private float mTimeLeft = 0;
	private TextMesh mTimeText;

	// Use this for initialization
	void Start () {	
		mTimeText = GetComponent<TextMesh>();
	}
	
	// Update is called once per frame
	void Update () {
		if (mTimeLeft > 0) {
			mTimeLeft -= Time.deltaTime;
			if (mTimeLeft >= 0) {
				// Above 60 seconds only whole minutes are shown; for example, 125 gives 2. Once
				// the time drops below zero, "NOW" is shown and further updates stop.
				if (mTimeLeft > 60) {
					mTimeText.text = "Server update in " + (int)(mTimeLeft/60) + " minute(s)";
				} else {
					mTimeText.text = "Server update in " + (int)(mTimeLeft) + " seconds";
				}	
			} else {
				mTimeText.text = "Server update NOW";
			}
		}
	}
	
	public void SetTimeLeft(float timeLeft) {
		mTimeLeft = timeLeft;
	}
}
