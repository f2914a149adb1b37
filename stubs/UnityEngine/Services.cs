// Stand-in for UnityEngine's static services: Time, Random, Debug, PlayerPrefs, Screen, Input, SystemInfo, Resources, Application.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return EngineHost.time; } }
		public static float deltaTime { get { return EngineHost.deltaTime; } }
		public static float timeScale { get { return EngineHost.timeScale; } set { EngineHost.timeScale = value; } }
	}

	public static class Random
	{
		static readonly System.Random rng = new System.Random();
		/// <summary>
		/// NextDouble stays below 1, so max itself is never returned, whereas Unity's float Range
		/// includes max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Console.Out.WriteLine("ERROR: " + (message == null ? "Null" : message.ToString())); }
	}

	/// Kept in the file named by BIG2_PREFS (default big2.prefs), one escaped key=typed value a line; written on every Set and on Save.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> prefs;

		static string Path { get { return Environment.GetEnvironmentVariable("BIG2_PREFS") ?? "big2.prefs"; } }

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (!File.Exists(Path)) return prefs;
				foreach (string line in File.ReadAllLines(Path))
				{
					int eq = line.IndexOf('=');
					if (eq < 0 || line.Length < eq + 3) continue;
					string key = Uri.UnescapeDataString(line.Substring(0, eq)), v = Uri.UnescapeDataString(line.Substring(eq + 3));
					char type = line[eq + 1];
					prefs[key] = type == 'i' ? int.Parse(v) : type == 'f' ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
				}
				return prefs;
			}
		}

		static T Get<T>(string key, T defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
		static void Set(string key, object value) { Prefs[key] = value; Save(); }

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> p in Prefs)
			{
				string type = p.Value is int ? "i" : p.Value is float ? "f" : "s";
				string v = p.Value is float ? ((float)p.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : p.Value.ToString();
				lines.Add(Uri.EscapeDataString(p.Key) + "=" + type + ":" + Uri.EscapeDataString(v));
			}
			File.WriteAllLines(Path, lines);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is a fixed 1280 by 720, unlike Unity, which reports the actual window size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return EngineHost.mousePosition; } }
		public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && EngineHost.frameKey == key; }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// The value comes from BIG2_DEVICE_ID with a fixed fallback, unlike Unity, which derives
		/// the identifier from the device.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return Environment.GetEnvironmentVariable("BIG2_DEVICE_ID") ?? "device-1"; } }
	}

	public static class Resources
	{
		/// Sixteen blank sprites for any path.
		public static T[] LoadAll<T>(string path) where T : Object
		{
			// Any type other than Sprite gives an empty array, and nothing at the path is looked
			// up, unlike Unity's Resources.LoadAll.
			if (typeof(T) != typeof(Sprite)) return new T[0];
			T[] found = new T[16];
			for (int i = 0; i < found.Length; i++) found[i] = (T)(Object)new Sprite { name = path + "_" + i };
			return found;
		}
	}

	public static class Application
	{
		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; private set; }
		internal Scene(int buildIndex) { this.buildIndex = buildIndex; }
	}

	public static class SceneManager
	{
		/// The load happens at the end of the current frame.
		public static void LoadScene(string sceneName) { EngineHost.RequestScene(EngineHost.SceneIndex(sceneName)); }
		public static void LoadScene(int sceneBuildIndex) { EngineHost.RequestScene(sceneBuildIndex); }
		public static Scene GetActiveScene() { return EngineHost.activeScene; }
	}
}
