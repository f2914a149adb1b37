using UnityEngine;

/// <summary>
/// A button's click sound, played through AudioManager at _Pitch.
/// </summary>
public class ButtonSound : MonoBehaviour
{
	public AudioClip _SoundClip;
	public float _Volume = 1f;
	public float _Pitch = 1f;

	void OnMouseDown () {
		if (AudioManager.Instance()) {
			AudioManager.Instance().PlayCLipAtPointwPitch(gameObject, _SoundClip, transform.position, _Volume, _Pitch, 20f, 10f);
		}
	}
}
