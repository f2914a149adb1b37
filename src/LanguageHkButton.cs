using UnityEngine;
using SmartLocalization;

public class LanguageHkButton : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Switches the UI to zh-HK and saves that key through PreferenceHelper.
	/// </summary>
	void OnMouseUpAsButton () {
		LanguageManager.Instance.ChangeLanguage("zh-HK");
		PreferenceHelper.SaveLanguageKey ("zh-HK");
	}
}
