using UnityEngine;

/// <summary>
/// Mutes and unmutes the music with a fade, and saves the choice.
/// </summary>
public class MuteButton : MonoBehaviour
{
	public MusicControlScript _music;
	public float _fadeTime = 1f;

	void OnMouseUpAsButton () {
		if (_music.IsMuted()) {
			_music.UnMuteTrack(_fadeTime);
		} else {
			_music.MuteTrack(_fadeTime);
		}
		PreferenceHelper.SaveMute(_music.IsMuted());
		Debug.Log(_music.IsMuted() ? "Music muted" : "Music unmuted");
	}
}
