using UnityEngine;
using SmartLocalization;

public class LanguageEnButton : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Switches the UI to English and saves "en" through PreferenceHelper.
	/// </summary>
	void OnMouseUpAsButton () {
		LanguageManager.Instance.ChangeLanguage("en");
		PreferenceHelper.SaveLanguageKey ("en");
	}
}
