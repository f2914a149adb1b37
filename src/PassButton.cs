using UnityEngine;

/// <summary>
/// Sends a pass; shown only while the user may play.
/// </summary>
public class PassButton : MonoBehaviour
{
	public UserGamePlayer _player;

	void OnMouseUpAsButton()
	{
		_player.DeselectAll();
		_player.SendMove();
	}

	public void ActivateButton()
	{
		gameObject.SetActive(true);
	}

	public void DeActivateButton()
	{
		gameObject.SetActive(false);
	}
}
