using UnityEngine;

/// <summary>
/// Sends the selected cards while active.
/// </summary>
public class PlayButton : MonoBehaviour
{
	public void ActivateButton() { }
	public void DeActivateButton() { }
}
