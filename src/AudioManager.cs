using UnityEngine;

/// <summary>
/// Plays one-shot clips at a position.
/// </summary>
public class AudioManager : MonoBehaviour
{
	static AudioManager _instance;

	public static AudioManager Instance() { return _instance; }

	public void PlayCLipAtPointwPitch(GameObject source, AudioClip clip, Vector3 position, float volume, float pitch, float maxDistance, float minDistance) { }
}
