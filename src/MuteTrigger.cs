using UnityEngine;

/// <summary>
/// Fades the music out while an achievement plays.
/// </summary>
public class MuteTrigger : MonoBehaviour
{
	public void MuteTrack() { }
}
