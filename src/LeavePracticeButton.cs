using UnityEngine;

public class LeavePracticeButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Needs a collider to get clicks; loads the same scene as a full table.
	/// </summary>
	void OnMouseDown()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene ("05OnlineGamePlay3");
	}
}
