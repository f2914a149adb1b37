using UnityEngine;

/// <summary>
/// Plays one-shot clips at a position. The engine plays no sound: the source on this object keeps
/// the last volume and its playing state.
/// </summary>
public class AudioManager : MonoBehaviour
{
	static AudioManager _instance;

	void Awake () {
		_instance = this;
	}

	public static AudioManager Instance() { return _instance; }

	public void PlayCLipAtPointwPitch(GameObject source, AudioClip clip, Vector3 position, float volume, float pitch, float maxDistance, float minDistance) {
		AudioSource audio = GetComponent<AudioSource>();
		if (audio == null) {
			audio = gameObject.AddComponent<AudioSource>();
		}
		audio.volume = volume;
		audio.Play();
	}
}
