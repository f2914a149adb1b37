// Helpers the scene builders share: objects with a component, texts, sprites, and the top bar and
// alert panel that several scenes hold.
using UnityEngine;

/// <summary>
/// Static helpers the scene builders call to make objects with their components and to assemble the
/// shared top bar, alert panel and seat layouts.
/// </summary>
public static class Build
{
	public static GameObject Obj(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		// A null or destroyed parent fails Unity's bool test, so the object stays at the scene
		// root.
		if (parent) go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// The component is returned rather than the object, so callers reach the object through
	/// .gameObject.
	/// </summary>
	public static T Add<T>(string name, GameObject parent = null) where T : Component, new()
	{
		return Obj(name, parent).AddComponent<T>();
	}

	public static TextMesh Text(string name, GameObject parent, string text = "")
	{
		TextMesh t = Add<TextMesh>(name, parent);
		// A TextMesh is drawn through a MeshRenderer on the same object, so each text gets one.
		t.gameObject.AddComponent<MeshRenderer>();
		t.text = text;
		return t;
	}

	public static SpriteRenderer Sprite(string name, GameObject parent)
	{
		SpriteRenderer s = Add<SpriteRenderer>(name, parent);
		// Each renderer gets its own new Sprite, so code reading .sprite finds a value.
		s.sprite = new Sprite();
		return s;
	}

	/// <summary>"1TopBar": score, rounds, points and streak.</summary>
	public static TopBarScript TopBar()
	{
		// Each of the four parts is a child with its own script, and that script's _numberMesh is
		// a text on a grandchild, for example 1TopBar/Score/ScoreText.
		TopBarScript bar = Add<TopBarScript>("1TopBar");
		bar.scoreScript = Add<TopBarScoreScript>("Score", bar.gameObject);
		bar.scoreScript._numberMesh = Text("ScoreText", bar.scoreScript.gameObject);
		bar.roundsScript = Add<TopBarRoundsScript>("Rounds", bar.gameObject);
		bar.roundsScript._numberMesh = Text("RoundsText", bar.roundsScript.gameObject);
		bar.pointsScript = Add<TopBarPointsScript>("Points", bar.gameObject);
		bar.pointsScript._numberMesh = Text("PointsText", bar.pointsScript.gameObject);
		bar.streakScript = Add<TopBarStreakScript>("Streak", bar.gameObject);
		bar.streakScript._numberMesh = Text("StreakText", bar.streakScript.gameObject);
		return bar;
	}

	/// <summary>"0Alert": the queue of alerts with its item and button prefabs.</summary>
	public static AlertPanel Alert()
	{
		AlertPanel panel = Add<AlertPanel>("0Alert");
		panel._display = Obj("AlertDisplay", panel.gameObject);
		// The display starts inactive.
		panel._display.SetActive(false);
		panel._notificationParent = Obj("Notifications", panel.gameObject);

		// The button and the item are built at the root, not under the panel. The button's prefab
		// is made first so the item carries it into its own prefab.
		AlertButton button = Add<AlertButton>("AlertButton");
		button._text = Text("AlertButtonText", button.gameObject);
		button._glo = Sprite("Glow", button.gameObject);
		button._button = Sprite("Button", button.gameObject);
		AlertItemScript item = Add<AlertItemScript>("AlertItem");
		item._title = Text("AlertTitle", item.gameObject);
		item._message = Text("AlertMessage", item.gameObject);
		item._buttonPrefab = EngineHost.MakePrefab(button.gameObject);
		panel._itemPrefab = EngineHost.MakePrefab(item.gameObject);
		return panel;
	}

	/// <summary>A seat's profile on a score card or in the waiting room.</summary>
	public static PlayerInfoScript Seat(int i, GameObject parent)
	{
		// The index only shapes the name, for example 2 gives "Seat2".
		PlayerInfoScript seat = Add<PlayerInfoScript>("Seat" + i, parent);
		seat._spriteRenderer = Sprite("Avatar", seat.gameObject);
		seat._nameMesh = Text("Name", seat.gameObject);
		seat._scoreMesh = Text("Score", seat.gameObject);
		seat._playedMesh = Text("Played", seat.gameObject);
		seat._scorePlate = Obj("ScorePlate", seat.gameObject);
		// The empty sprite is a separate object from the Avatar renderer's sprite.
		seat._emptySprite = new Sprite();
		return seat;
	}
}
