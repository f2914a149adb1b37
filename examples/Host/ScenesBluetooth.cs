// Local play on two devices over Bluetooth. The menu holds "11MultiClient" (MultiPeerClient), kept across scenes
// once a role is chosen: `call 11MultiClient becomeAServer` on the host, `call 11MultiClient becomeAClient` on the
// joiner. "04HostMultiGamePlay4" (build index 41) is the table with the host's LocalServer, and `click FillWithBotsButton`
// on its score card seats bots in the empty seats; "04JoinMultiGamePlay4" (index 42) is the joiner's table.
// On either table, the alert panel lives on into the menu until its alerts are dismissed (e.g. "A player disconnected").
using UnityEngine;
using UnityEngine.SceneManagement;

static class ScenesBluetooth
{
	static void Register()
	{
		EngineHost.RegisterScene(41, "04HostMultiGamePlay4", HostTable);
		EngineHost.RegisterScene(42, "04JoinMultiGamePlay4", () => JoinTable());
	}

	/// <summary>The menu's "11MultiClient"; called from the menu's MenuLocal hook.</summary>
	public static void MultiClient()
	{
		MultiPeerClient client = Build.Add<MultiPeerClient>("11MultiClient");
		client.userAvatar = new Sprite();
		client.botAvatars = new Sprite[] { new Sprite(), new Sprite() };
		client.gameObject.AddComponent<KeepWhenChosen>();
	}

	static void HostTable()
	{
		MultiPeerClient client = JoinTable();
		LocalServer server = Build.Add<LocalServer>("LocalServer");
		server._client = client;
		server._connector = ScenesTable.Connector;
		client._localServer = server;
		Build.Add<FillWithBotsButton>("FillWithBotsButton", ScenesTable.ScoreCard.gameObject)._connector = ScenesTable.Connector;
	}

	static MultiPeerClient JoinTable()
	{
		ScenesTable.Table();
		ScenesTable.Alert.gameObject.AddComponent<AlertToMenu>();
		return GameObject.Find("11MultiClient").GetComponent<MultiPeerClient>();
	}
}

/// <summary>Host helper on "11MultiClient": choosing a role (the same UI event) keeps the client across scenes.</summary>
class KeepWhenChosen : MonoBehaviour
{
	void becomeAServer() { DontDestroyOnLoad(gameObject); }
	void becomeAClient() { DontDestroyOnLoad(gameObject); }
}

/// <summary>Host helper: the table's alert panel is kept into the next scene until its alerts are dismissed.</summary>
class AlertToMenu : MonoBehaviour
{
	int _scene;

	void Awake()
	{
		_scene = SceneManager.GetActiveScene().buildIndex;
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		if (SceneManager.GetActiveScene().buildIndex != _scene && !GetComponent<AlertPanel>().isAlertShowing())
			Destroy(gameObject);
	}
}

/// <summary>Host helper: the score card's button that stops waiting for joiners and seats bots.</summary>
class FillWithBotsButton : MonoBehaviour
{
	public MultiServerConnector _connector;

	void OnMouseUpAsButton() { _connector.StopInvitingAndFillWithBots(); }
}
