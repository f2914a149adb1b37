using UnityEngine;

/// <summary>
/// The score card between hands: score rows, seats, and the Ready action.
/// </summary>
public class ScoreCardScript : MonoBehaviour
{
	public void Refresh() { }
	public void UpdateProfiles() { }
	public void ShowScoreCard() { }
	public void TurnScoreCardOff(string sceneName) { }
	public void UpdateButtons() { }
	public void deselectAllPregameItems(int seat) { }
	public PlayerInfoScript getUserPlayerInfo() { return null; }
}
