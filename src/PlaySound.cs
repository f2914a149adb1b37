using UnityEngine;

/// <summary>
/// Plays its clip when triggered.
/// </summary>
public class PlaySound : MonoBehaviour
{
	public void TriggerSound() { }
}
