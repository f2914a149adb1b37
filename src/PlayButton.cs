using UnityEngine;

/// <summary>
/// Sends the selected cards; shown only while the user may play.
/// </summary>
public class PlayButton : MonoBehaviour
{
	public UserGamePlayer _player;

	void OnMouseUpAsButton()
	{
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
