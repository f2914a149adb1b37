using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The user's seat: drives UserPlayerUI, sends the selected cards and plays the move countdown.
/// </summary>
public class UserGamePlayer : GamePlayer
{
	public void ShowToast(string title, string message) { }
	public void resetGameState() { }
	public void ClearHand() { }
	public void SelectNextAvailable() { }
	public void DeselectAll() { }
	public void UpdateLocks() { }
	public void ToggleSort() { }
	public bool IsMyTurn() { return next == position; }
	public bool AttemptedMove() { return false; }
	public void SendMove() { }
	public void EnablePlay() { }
	public void StopMoveCountDown() { }
}
