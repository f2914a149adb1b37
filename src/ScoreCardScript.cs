using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The score card between hands: the rows of running totals, the seats, and the Ready action.
/// </summary>
public class ScoreCardScript : MonoBehaviour
{
	public ServerConnector _connector;
	public TextMesh _rows;
	public PlayerInfoScript[] _players;
	public PowerUpsPanelScript _powerUps;
	public GameObject _readyButton;

	void Start()
	{
		if (_connector.gameOver)
			ShowScoreCard();
		else
			gameObject.SetActive(false);
	}

	public void Refresh()
	{
		string rows = string.Empty;
		foreach (int[] row in _connector.scoreList)
			rows += string.Join(" ", row) + "\n";
		_rows.text = rows.TrimEnd();
		UpdateProfiles();
	}

	public void UpdateProfiles()
	{
		for (int i = 0; i < 4; i++)
			_players[i].SetGamePlayer(_connector.players[i]);
	}

	public void ShowScoreCard()
	{
		gameObject.SetActive(true);
		Refresh();
		UpdateButtons();
	}

	public void TurnScoreCardOff(string sceneName)
	{
		gameObject.SetActive(false);
		SceneManager.LoadScene(sceneName);
	}

	public void UpdateButtons()
	{
		_readyButton.SetActive(!_connector.ReadyWaitingForOthers());
	}

	/// <summary>
	/// The Ready button: asks for the next hand with the selected power-ups, shows them on the
	/// user's seat, then uses them up.
	/// </summary>
	public void Ready()
	{
		gameObject.SetActive(false);
		int[] items = _powerUps.GetSelectedItems();
		_connector.nextGame(items);
		if (_connector.players[0].playerInfoUI)
			_connector.players[0].playerInfoUI.UsingPregameItems(items);
		_powerUps.ConsumeSelectedItems();
	}

	public void deselectAllPregameItems(int seat)
	{
		_players[(seat - _connector.players[0].position + 4) % 4].DeselectAllItems();
	}

	public PlayerInfoScript getUserPlayerInfo()
	{
		return _players[0];
	}
}
