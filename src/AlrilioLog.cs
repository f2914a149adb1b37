using UnityEngine;

/// <summary>
/// Debug-only logging wrapper.
/// </summary>
public static class AlrilioLog
{
	public static void LogDebug(string message)
	{
		Debug.Log(message);
	}
}
