// The start scene (build index 0) and the menu (index 1, "02Menu2_02"). Each area adds its own
// menu objects in its own file by implementing one of Menu's partial methods.
using UnityEngine;

static class ScenesMenu
{
	static void Register()
	{
		EngineHost.RegisterScene(0, "00Start", Start);
		EngineHost.RegisterScene(1, "02Menu2_02", Menu.Build);
	}

	static void Start()
	{
		Build.Add<LoadMenuScene>("LoadMenuScene");
		Big2PhotonClient client = Build.Add<Big2PhotonClient>("Big2PhotonClient");
		client.gameObject.AddComponent<DontDestroy>();
		Menu.ConfigureClient(client);
	}
}

/// <summary>The menu scene; the partial hooks are filled by the areas' files.</summary>
static partial class Menu
{
	public static TopBarScript TopBar;
	public static AlertPanel Alert;
	public static AlrilioRevMobBanner Revmob;

	public static void Build()
	{
		global::Build.Add<MenuScene>("MenuScene");
		TopBar = global::Build.TopBar();
		Alert = global::Build.Alert();
		Revmob = global::Build.Add<AlrilioRevMobBanner>("0Revmob");
		global::Build.Add<Button_Target>("SinglePlayerButton");
		MenuMenus();
		MenuOnline();
		MenuAccounts();
		MenuShop();
		MenuLocal();
		MenuAchievements();
	}

	public static void ConfigureClient(Big2PhotonClient client)
	{
		ConfigurePhotonClient(client);
	}

	static partial void ConfigurePhotonClient(Big2PhotonClient client);
	static partial void MenuMenus();
	static partial void MenuOnline();
	static partial void MenuAccounts();
	static partial void MenuShop();
	static partial void MenuLocal();
	static partial void MenuAchievements();
}
