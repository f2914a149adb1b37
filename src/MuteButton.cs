using UnityEngine;

/// <summary>
/// Mutes and unmutes the music.
/// </summary>
public class MuteButton : MonoBehaviour
{
}
