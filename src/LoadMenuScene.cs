using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs once on start and immediately replaces this scene with build index one.
/// </summary>
public class LoadMenuScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
        AlrilioLog.LogDebug("Load Menu Scene ");
        
        SceneManager.LoadScene(1);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
