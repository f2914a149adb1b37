using UnityEngine;
using SmartLocalization;

public class LanguageTwButton : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Switches the UI to zh-TW and saves that key through PreferenceHelper.
	/// </summary>
	void OnMouseUpAsButton () {
		LanguageManager.Instance.ChangeLanguage("zh-TW");
		PreferenceHelper.SaveLanguageKey ("zh-TW");
	}
}
