using UnityEngine;

/// <summary>
/// The menu's account area: the connect button while offline, else the anonymous or the logout panel
/// for the client's state.
/// </summary>
public class OnlinePanels : MonoBehaviour
{
	public GameObject connect, anonymous, logout;

	void Update()
	{
		Big2PhotonClient.ClientState s = Big2PhotonClient.Instance().state;
		Toggle(connect, s == Big2PhotonClient.ClientState.Disconnected || s == Big2PhotonClient.ClientState.Connected);
		Toggle(anonymous, s == Big2PhotonClient.ClientState.LoggedInAnonymously);
		Toggle(logout, s == Big2PhotonClient.ClientState.LoggedInWithAccount);
	}

	static void Toggle(GameObject go, bool on)
	{
		if (go.activeSelf != on) go.SetActive(on);
	}
}
