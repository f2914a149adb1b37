using UnityEngine;
using UnityEngine.SceneManagement;

public class SkipButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseUpAsButton(){
		// LoadScene completes in the next frame, so the overlay is hidden before the new scene
		// appears.
		SceneManager.LoadScene ("03OnlineLobby");
		AlertPanel.Instance ().hideLoginOverlay ();
	}
}
