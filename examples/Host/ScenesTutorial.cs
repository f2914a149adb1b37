// The tutorial (build index 7, "Tutorial"): the DemoServerConnector with its two message lines and plates,
// the score menu button, and the user's hand and buttons from the table scene. The menu's
// TutorialButton loads it. The menu's MenuLocal hook also adds the Bluetooth client.
using UnityEngine;
using UnityEngine.SceneManagement;

static class ScenesTutorial
{
	static void Register()
	{
		EngineHost.RegisterScene(7, "Tutorial", Tutorial);
	}

	static void Tutorial()
	{
		// The top bar and alert panel with the achievement popups, as on the table: a lesson's move may earn one.
		TopBarScript topBar = Build.TopBar();
		AlertPanel alert = Build.Alert();
		GameObject music = GameObject.Find("0Music");
		ScenesAchievements.Add(topBar, alert, music ? music.GetComponent<MusicControlScript>() : null);
		ScenesTable.Cards();
		DemoUserGamePlayer user = Build.Add<DemoUserGamePlayer>("UserPlayer");
		user.position = 0;
		ScenesTable.UserSeat(user);
		Build.Add<TableShortcuts>("TableArea").userPlayer = user;

		DemoServerConnector demo = Build.Add<DemoServerConnector>("DemoServerConnector");
		demo._userPlayer = user;
		user.setConnector(demo);
		demo._messageTextL1 = Build.Text("MessageL1", null);
		demo._messageTextL2 = Build.Text("MessageL2", null);
		demo._messagePlate1 = Build.Obj("MessagePlate1");
		demo._messagePlate2 = Build.Obj("MessagePlate2");
		demo._scoreMenuButton = Build.Obj("ScoreMenuButton");
		demo._scoreMenuButton.SetActive(false);
	}
}

static partial class Menu
{
	static partial void MenuLocal()
	{
		ScenesBluetooth.MultiClient();
		global::Build.Add<TutorialButton>("TutorialButton");
	}
}

/// <summary>Host helper: the menu button that opens the tutorial.</summary>
class TutorialButton : MonoBehaviour
{
	void OnMouseUpAsButton()
	{
		SceneManager.LoadScene("Tutorial");
	}
}
