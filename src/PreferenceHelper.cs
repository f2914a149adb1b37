/*
 * Reads and writes the game's settings and offline statistics in PlayerPrefs, with a fixed default
 * for each key never saved; every setter calls PlayerPrefs.Save at once.
 */
using UnityEngine;

/// <summary>
/// Saved login, local offline stats, sound settings, language and bot level, kept in PlayerPrefs.
/// </summary>
public static class PreferenceHelper
{
	public static string GetUsername() { return PlayerPrefs.GetString("Username", ""); }
	public static string GetPassword() { return PlayerPrefs.GetString("Password", ""); }

	public static int GetLocalScore() { return PlayerPrefs.GetInt("LocalScore", 0); }
	public static int GetLocalWin() { return PlayerPrefs.GetInt("LocalWin", 0); }
	public static int GetLocalPlayed() { return PlayerPrefs.GetInt("LocalPlayed", 0); }
	public static int GetLocalStreak() { return PlayerPrefs.GetInt("LocalStreak", 0); }

	/// <summary>
	/// Overwrites all four totals with the values given; the caller works out the new totals.
	/// </summary>
	public static void UpdateStat(int score, int played, int won, int streak)
	{
		PlayerPrefs.SetInt("LocalScore", score);
		PlayerPrefs.SetInt("LocalPlayed", played);
		PlayerPrefs.SetInt("LocalWin", won);
		PlayerPrefs.SetInt("LocalStreak", streak);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Stored as 1 or 0; with no key the music is unmuted.
	/// </summary>
	public static bool GetMute() { return PlayerPrefs.GetInt("Mute", 0) == 1; }
	public static void SaveMute(bool mute) { PlayerPrefs.SetInt("Mute", mute ? 1 : 0); PlayerPrefs.Save(); }
	/// <summary>
	/// Defaults to full level, 1, when never saved.
	/// </summary>
	public static float GetMusicLevel() { return PlayerPrefs.GetFloat("MusicLevel", 1f); }

	/// <summary>
	/// English, "en", until a language is saved.
	/// </summary>
	public static string GetLanguageKey() { return PlayerPrefs.GetString("LanguageKey", "en"); }
	public static void SaveLanguageKey(string key) { PlayerPrefs.SetString("LanguageKey", key); PlayerPrefs.Save(); }

	public static int GetBotLevel() { return PlayerPrefs.GetInt("BotLevel", 0); }
	public static void SaveBotLevel(int level) { PlayerPrefs.SetInt("BotLevel", level); PlayerPrefs.Save(); }
}
