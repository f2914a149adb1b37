// The menu's online objects: the login overlay (shown with `call 0Alert showLoginOverlay`) with its login, cancel and
// skip buttons, the connect button, the anonymous and logout panels (the menu's OnlinePanels shows the one for the
// client's state), the server countdown and the admin panel TestGui.
// Settings: BIG2_SERVER (operations, default 127.0.0.1:5055) and BIG2_WEB (web pages, default 127.0.0.1:8080).
using System;
using UnityEngine;

static partial class Menu
{
	static partial void ConfigurePhotonClient(Big2PhotonClient client)
	{
		client.ServerAddress = Environment.GetEnvironmentVariable("BIG2_SERVER") ?? "127.0.0.1:5055";
		client.ServerIP = Environment.GetEnvironmentVariable("BIG2_WEB") ?? "127.0.0.1:8080";
	}

	static partial void MenuOnline()
	{
		Big2PhotonClient client = Big2PhotonClient.Instance();
		Alert._spinnerPanel = Hidden(global::Build.Obj("Spinner"));

		LoginPanelScript login = global::Build.Add<LoginPanelScript>("LoginOverlay");
		login._alertPanel = Alert;
		login._emailField = global::Build.Sprite("EmailField", login.gameObject).gameObject;
		login._emailWaterMark = global::Build.Obj("EmailWaterMark", login.gameObject);
		login._passwordField = global::Build.Sprite("PasswordField", login.gameObject).gameObject;
		login._passwordWaterMark = global::Build.Obj("PasswordWaterMark", login.gameObject);
		global::Build.Add<LoginButton>("LoginButton", login.gameObject)._loginPanel = login;
		global::Build.Add<CancelLoginButton>("CancelLoginButton", login.gameObject);
		global::Build.Add<SkipButton>("SkipButton", login.gameObject);
		Alert._loginOverlayPanel = login;
		Hidden(login.gameObject);

		OnlinePanels panels = global::Build.Add<OnlinePanels>("OnlinePanels");
		panels.connect = global::Build.Add<ConnectButton>("ConnectButton").gameObject;
		AnonymousPanelScript anonymous = global::Build.Add<AnonymousPanelScript>("AnonymousPanel");
		anonymous.usernameMesh = global::Build.Text("AnonymousName", anonymous.gameObject);
		panels.anonymous = Hidden(anonymous.gameObject);
		LogoutPanelScript logout = global::Build.Add<LogoutPanelScript>("LogoutPanel");
		logout._alertPanel = Alert;
		logout._big2Client = client;
		logout.imageRenderer = global::Build.Sprite("Photo", logout.gameObject);
		logout._activateBtn = global::Build.Add<ActivateBtnScript>("ActivateBtn", logout.gameObject);
		logout._activateBtn._alertPanel = Alert;
		logout.usernameTextMesh = global::Build.Text("Username", logout.gameObject);
		logout.scoreTextMesh = global::Build.Text("Score", logout.gameObject);
		logout.playedTextMesh = global::Build.Text("Played", logout.gameObject);
		logout.averageTextMesh = global::Build.Text("Average", logout.gameObject);
		panels.logout = Hidden(logout.gameObject);

		global::Build.Text("ServerCountDown", null).gameObject.AddComponent<ServerCountDownScript>();
		global::Build.Add<TestGui>("TestGui")._big2PhotonClient = client;
	}

	static GameObject Hidden(GameObject go)
	{
		go.SetActive(false);
		return go;
	}
}
