using UnityEngine;

/// <summary>
/// Plays its clip through AudioManager when triggered.
/// </summary>
public class PlaySound : MonoBehaviour
{
	public AudioClip _SoundClip;
	public float _Volume = 1f;
	public float _Pitch = 1f;
	public float maxDis = 20f;
	public float minDis = 10f;

	public void TriggerSound() {
		if (AudioManager.Instance()) {
			AudioManager.Instance().PlayCLipAtPointwPitch(gameObject, _SoundClip, transform.position, _Volume, _Pitch, maxDis, minDis);
		}
	}
}
