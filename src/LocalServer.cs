using UnityEngine;

/// <summary>
/// The authoritative local game, for single-player, practice and the Bluetooth host.
/// </summary>
public class LocalServer : MonoBehaviour
{
	public void SaveGameState() { }
	public void FillTableWithBots() { }
	public GameState LoadSavedGame() { return null; }
	public void savedGameLoaded(GameState gs) { }
	public void GotMessageFromClient(string json) { }
	public void BroadcastPing() { }
	public void CheckClientDisconnect() { }
	public void networkPlayerConnected(int hostId, int connectionId, int channelId) { }
	public void networkPlayerDisconnected(int connectionId) { }
}
