using UnityEngine;
using UnityEngine.SceneManagement;
using SmartLocalization;

/// <summary>
/// Runs once on start: applies the saved language and immediately replaces this scene with build index one.
/// </summary>
public class LoadMenuScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
        AlrilioLog.LogDebug("Load Menu Scene ");
        LanguageManager.Instance.ChangeLanguage(PreferenceHelper.GetLanguageKey());
        
        SceneManager.LoadScene(1);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
