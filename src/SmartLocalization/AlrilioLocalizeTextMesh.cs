/*
 * Keeps a TextMesh set to the localized text for localizedKey, updating it on every language
 * change and raising textChangeHandler after each update.
 */
using UnityEngine;

namespace SmartLocalization
{
	/// <summary>
	/// Alrilio localize text.
	/// </summary>
	[RequireComponent(typeof(TextMesh))]
	public class AlrilioLocalizeTextMesh : MonoBehaviour {
		private TextMesh textObject;
		/// <summary>
		/// The localized key to use.
		/// </summary>
		public string localizedKey = "INSERT_KEY_HERE";
		public delegate void TextMeshChanged(TextMesh t);
		public event TextMeshChanged textChangeHandler;
		// Use this for initialization
		void Start () {
			textObject = GetComponent<TextMesh>();
			
			LanguageManager languageManager = LanguageManager.Instance;
			languageManager.OnChangeLanguage += new ChangeLanguageEventHandler(OnChangeLanguage);
			
			OnChangeLanguage(languageManager);
		}
		
		void OnDestroy()
		{
			// Unsubscribes only when a LanguageManager exists. A new delegate with the same target
			// and method removes the one added in Start.
			if(LanguageManager.HasInstance == true){
				LanguageManager.Instance.OnChangeLanguage -= new ChangeLanguageEventHandler(OnChangeLanguage);
			}
		}
		
		void OnChangeLanguage(LanguageManager languageManager)
		{
			if(textObject != null){
				textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
				if(textChangeHandler != null) textChangeHandler.Invoke(textObject);
			}
		}
		
		/// <summary>
		/// Before Start runs, textObject is null, so the key is only stored here and is applied
		/// later in Start.
		/// </summary>
		public void UpdateLocalizedKey(string key){
			localizedKey = key;
			OnChangeLanguage(LanguageManager.Instance);
		}
	}	
}
