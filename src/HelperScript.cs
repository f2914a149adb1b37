/*
 * Checks user input (digits-only codes, email shape, a fixed list of banned substrings) and builds
 * the lowercase hex MD5 digest of a string's UTF-8 bytes.
 */
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Input checks and the password hash sent to the web pages.
/// </summary>
public static class HelperScript
{
	static readonly string[] _profanity = { "fuck", "shit", "bitch", "cunt", "asshole" };

	/// <summary>
	/// Only numbers, case-insensitive.
	/// </summary>
	public static bool IsActivationCode(string code)
	{
		// Null, empty, a space or a sign all fail.
		return !string.IsNullOrEmpty(code) && Regex.IsMatch(code, "^[0-9]+$");
	}

	public static string md5(string text)
	{
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
		StringBuilder sb = new StringBuilder();
		// Each byte becomes two lowercase hex digits, so the result is always 32 characters.
		foreach (byte b in hash) sb.Append(b.ToString("x2"));
		return sb.ToString();
	}

	public static bool ContainsProfanity(string text)
	{
		// Null counts as empty. Matching is by substring after lowercasing, so any word that
		// contains a listed term also matches.
		string lower = (text ?? "").ToLowerInvariant();
		foreach (string word in _profanity)
			if (lower.Contains(word)) return true;
		return false;
	}

	public static bool IsEmail(string text)
	{
		return !string.IsNullOrEmpty(text) && Regex.IsMatch(text, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
	}
}
