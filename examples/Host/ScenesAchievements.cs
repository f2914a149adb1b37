// Achievements in the menu and on the single-player table: the top bar's achievement panel (lights
// "Achievement0".."Achievement31", active while earned), the alert panel's achievement holder and popup
// prefab "AchievementItem", and the CoinFactory with its "Coin" prefab crediting the top bar's points.
// The popup's animation events are reached with `call "AchievementItem(Clone)" CreateCoins`,
// PowerUpChecker, DestoryMyself, and the coin's with `call "Coin(Clone)" CoinArrives` / AnimationOver.
using UnityEngine;

static class ScenesAchievements
{
	public static void Add(TopBarScript topBar, AlertPanel alert, MusicControlScript music)
	{
		AchievementPanel panel = topBar.achievementPanel = Build.Add<AchievementPanel>("AchievementPanel", topBar.gameObject);
		panel._lights = new GameObject[AchievementManager.Instance().getAchievements().Length];
		for (int i = 0; i < panel._lights.Length; i++)
		{
			panel._lights[i] = Build.Sprite("Achievement" + i, panel.gameObject).gameObject;
			panel._lights[i].SetActive(false);
		}

		alert._achievementHolder = Build.Obj("AchievementHolder", alert.gameObject);
		AchievementItemScript item = Build.Add<AchievementItemScript>("AchievementItem");
		item.gameObject.AddComponent<Animator>();
		item._titleMesh = Build.Text("AchievementTitle", item.gameObject);
		item._titleMesh.gameObject.AddComponent<SmartLocalization.AlrilioLocalizeTextMesh>();
		item._scoreMesh = Build.Text("AchievementScore", item.gameObject);
		item._bypassFlash = Build.Sprite("BypassFlash", item.gameObject).gameObject;
		item._bypassFlash.SetActive(false);
		item._SFX = item.gameObject.AddComponent<PlaySound>();
		item._Muter = item.gameObject.AddComponent<MuteTrigger>();
		item._Muter._music = music;
		item._PowerupAnim = Build.Obj("PowerUp", item.gameObject);
		item._PowerupAnim.AddComponent<PointMultiplierCallback>()._achievementItem = item;
		item._PowerUpType = Build.Sprite("PowerUpType", item._PowerupAnim);
		item._AddedPoints = Build.Text("AddedPoints", item._PowerupAnim);
		item.multiplierSprites = new Sprite[] { new Sprite(), new Sprite(), new Sprite() };
		alert._achievementPrefab = EngineHost.MakePrefab(item.gameObject);

		CoinFactory factory = Build.Add<CoinFactory>("CoinFactory");
		factory._topBar = topBar;
		factory.coinPrefab = EngineHost.MakePrefab(Build.Add<CoinScript>("Coin").gameObject);
	}
}

static partial class Menu
{
	static partial void MenuAchievements()
	{
		ScenesAchievements.Add(TopBar, Alert, Music);
	}
}

static partial class ScenesTable
{
	static partial void TableAchievements()
	{
		GameObject music = GameObject.Find("0Music");
		ScenesAchievements.Add(TopBar, Alert, music ? music.GetComponent<MusicControlScript>() : null);
	}
}
