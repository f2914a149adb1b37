// Replacement for the SmartLocalization plugin: texts from Languages/<code>.txt (lines key=value) beside the program, language switch with a change event.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SmartLocalization
{
	public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

	/// <summary>Lives on a kept object, so it is made anew (in English) after the engine is reset.</summary>
	public class LanguageManager : MonoBehaviour
	{
		static LanguageManager instance;
		Dictionary<string, string> texts = new Dictionary<string, string>();

		public event ChangeLanguageEventHandler OnChangeLanguage;

		public static LanguageManager Instance
		{
			get
			{
				if (instance == null)
				{
					GameObject go = new GameObject("LanguageManager");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<LanguageManager>();
					instance.Load("en");
				}
				return instance;
			}
		}

		public static bool HasInstance
		{
			get { return instance != null; }
		}

		public string GetTextValue(string key)
		{
			string value;
			return key != null && texts.TryGetValue(key, out value) ? value : null;
		}

		public void ChangeLanguage(string code)
		{
			Load(code);
			if (OnChangeLanguage != null) OnChangeLanguage(this);
		}

		void Load(string code)
		{
			Dictionary<string, string> loaded = new Dictionary<string, string>();
			string path = Path.Combine(AppContext.BaseDirectory, "Languages", code + ".txt");
			if (File.Exists(path))
			{
				foreach (string line in File.ReadAllLines(path))
				{
					int eq = line.IndexOf('=');
					if (eq > 0) loaded[line.Substring(0, eq).Trim()] = line.Substring(eq + 1);
				}
			}
			else Debug.LogError("No language file " + path);
			texts = loaded;
			Debug.Log("Language: " + code);
		}
	}
}
