using UnityEngine;

/// <summary>
/// A non-blocking toast on the table.
/// </summary>
public class InGameAlert : MonoBehaviour
{
	public void ShowInGameAlert() { }
	public void HideInGameAlert() { }
	public void SetTitleAndMessage(string title, string message) { }
}
