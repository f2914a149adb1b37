using UnityEngine;

/// <summary>
/// A non-blocking toast on the table.
/// </summary>
public class InGameAlert : MonoBehaviour
{
	public TextMesh _title;
	public TextMesh _message;

	public void ShowInGameAlert()
	{
		gameObject.SetActive(true);
	}

	public void HideInGameAlert()
	{
		gameObject.SetActive(false);
	}

	public void SetTitleAndMessage(string title, string message)
	{
		_title.text = title;
		_message.text = message;
	}
}
