using UnityEngine;

/// <summary>
/// Sends a pass while active.
/// </summary>
public class PassButton : MonoBehaviour
{
	public void ActivateButton() { }
	public void DeActivateButton() { }
}
