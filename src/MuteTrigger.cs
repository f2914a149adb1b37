using UnityEngine;
using System.Collections;

/// <summary>
/// Fades the music out while an achievement plays, then back in. Music the player muted stays
/// muted.
/// </summary>
public class MuteTrigger : MonoBehaviour
{
	public MusicControlScript _music;
	public float _fadeTime = 0.5f;
	public float _muteTime = 3f;

	public void MuteTrack() {
		if (_music.IsMuted()) {
			return;
		}
		_music.MuteTrack(_fadeTime);
		StartCoroutine(UnMuteLater());
	}

	IEnumerator UnMuteLater() {
		yield return new WaitForSeconds(_muteTime);
		_music.UnMuteTrack(_fadeTime);
	}
}
