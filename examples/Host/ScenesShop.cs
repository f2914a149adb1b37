// The shop and items. On the menu and the single-player table: the shop panel "ShopPanel" (opened by the top bar's
// ShopButton, and on the table by a power-up the user lacks) with its table
// "ShopTable" of rows (buy buttons Buy0..Buy11 for the items by ItemID, then Buy12.. for the point packs), my stuff
// "MyStuffPanel" inside it (MyStuff0..MyStuff11 by ItemID, each with its Badge), and the buy confirmation
// "BuyConfirmationPanel" (AddQty, MinusQty, ConfirmBuy, CancelBuy). On the table: the score card's power-ups panel
// "PowerUps" (PowerUp0..PowerUp11 by ItemID in four groups, PowerUpsDone, DeselectAll; PowerUpsPullUp on the score
// card) and each seat's picked items "UserItems".
using SmartLocalization;
using UnityEngine;

static partial class Menu
{
	static partial void MenuShop()
	{
		Shop(TopBar, Alert);
	}

	/// <summary>The top bar's ShopButton with the shop panel it opens and the buy confirmation; the menu and the
	/// single-player table have them.</summary>
	public static void Shop(TopBarScript topBar, AlertPanel alert)
	{
		ShopPanel shop = global::Build.Add<ShopPanel>("ShopPanel");
		shop._photonClient = Big2PhotonClient.Instance();
		ShopTableView table = global::Build.Add<ShopTableView>("ShopTable", shop.gameObject);
		shop._shopTable = table.gameObject;
		table._rowPrefab = ShopRow();
		topBar._menuShopButton = global::Build.Add<MenuShopButton>("ShopButton");
		topBar._menuShopButton._shopPanel = shop.gameObject;

		// My stuff: four rows of three items, all shown at once (the host does not scroll).
		MyStuffPanel stuff = global::Build.Add<MyStuffPanel>("MyStuffPanel", shop.gameObject);
		stuff._scrollPanel = global::Build.Add<AlrilioScrollView>("MyStuffScroll", stuff.gameObject);
		stuff.items = new MyStuffItem[12];
		stuff.myItemRows = new MyStuffRow[4];
		Material full = new Material(), grey = new Material();
		for (int r = 0; r < 4; r++)
		{
			MyStuffRow row = stuff.myItemRows[r] = global::Build.Add<MyStuffRow>("MyStuffRow" + r, stuff._scrollPanel.gameObject);
			row.title = global::Build.Obj("RowTitle", row.gameObject);
			row.description = global::Build.Obj("RowDescription", row.gameObject);
			row.div = global::Build.Obj("RowDiv", row.gameObject);
			row.items = new GameObject[0];
			for (int i = 3 * r; i < 3 * r + 3; i++)
			{
				SpriteRenderer image = global::Build.Sprite("MyStuff" + i, row.gameObject);
				MyStuffItem item = stuff.items[i] = image.gameObject.AddComponent<MyStuffItem>();
				item._itemID = i;
				item._imageRenderer = image;
				item._inventoryTag = global::Build.Obj("Badge", item.gameObject);
				item._inventoryText = global::Build.Text("BadgeCount", item._inventoryTag);
				item._fullColorMaterial = full;
				item._grayScaleMaterial = grey;
			}
		}
		shop.gameObject.SetActive(false);

		BuyConfirmationPanel buy = global::Build.Add<BuyConfirmationPanel>("BuyConfirmationPanel");
		buy._renderer = global::Build.Sprite("ItemImage", buy.gameObject);
		buy._titleMesh = ShopLocalized("ItemTitle", buy.gameObject);
		buy._costMesh = global::Build.Text("Cost", buy.gameObject);
		buy._qtyMesh = global::Build.Text("Qty", buy.gameObject);
		buy._totalMesh = global::Build.Text("Total", buy.gameObject);
		buy._totalPointsMesh = global::Build.Text("TotalPoints", buy.gameObject);
		global::Build.Add<BuyAddQtyButton>("AddQty", buy.gameObject)._confirmationPanel = buy;
		global::Build.Add<BuyMinusQtyButton>("MinusQty", buy.gameObject)._confirmationPanel = buy;
		global::Build.Add<ConfirmBuyButton>("ConfirmBuy", buy.gameObject)._confirmationPanel = buy;
		global::Build.Add<CancelBuyButton>("CancelBuy", buy.gameObject)._alertPanel = alert;
		alert._buyConfirmationPanel = buy.gameObject;
		buy.gameObject.SetActive(false);
	}

	/// <summary>The prefab of a shop row; ShopTableView clones it per item and per pack.</summary>
	static ShopItemRow ShopRow()
	{
		ShopItemRow row = global::Build.Add<ShopItemRow>("ShopItemRow");
		row._nameMesh = ShopLocalized("ItemName", row.gameObject);
		row._descriptionMesh = ShopLocalized("ItemDescription", row.gameObject);
		row._image = global::Build.Sprite("ItemImage", row.gameObject);
		row._coinImage = global::Build.Sprite("Coin", row.gameObject).gameObject;
		row._priceMesh = global::Build.Text("Price", row.gameObject);
		row._currencyText = global::Build.Text("Currency", row.gameObject);
		row._buyButton = global::Build.Add<BuyButton>("BuyButton", row.gameObject);
		row._loadingMesh = global::Build.Text("Loading", row.gameObject, "Loading...").gameObject;
		EngineHost.MakePrefab(row.gameObject);
		return row;
	}

	static TextMesh ShopLocalized(string name, GameObject parent)
	{
		TextMesh text = global::Build.Text(name, parent);
		text.gameObject.AddComponent<AlrilioLocalizeTextMesh>();
		return text;
	}
}

static partial class ScenesTable
{
	static partial void TablePowerUps()
	{
		Menu.Shop(TopBar, Alert);
		PowerUpsPanelScript panel = ScoreCard._powerUps;
		panel.gameObject.AddComponent<Animator>();
		Build.Add<PowerUpsPullUpScript>("PowerUpsPullUp", ScoreCard.gameObject)._panel = panel;
		Build.Add<PowerUpsDoneButton>("PowerUpsDone", panel.gameObject)._panel = panel;
		Build.Add<DeselectAllButton>("DeselectAll", panel.gameObject)._powerUpsPanel = panel;
		Material full = new Material(), half = new Material(), grey = new Material();
		panel._groups = new PregameItemsGroup[4];
		for (int g = 0; g < 4; g++)
		{
			PregameItemsGroup group = panel._groups[g] = Build.Add<PregameItemsGroup>("PowerUpGroup" + g, panel.gameObject);
			group._scoreCard = ScoreCard;
			group.options = new PregameItemOption[3];
			for (int k = 0; k < 3; k++)
			{
				PregameItemOption option = group.options[k] = Build.Add<PregameItemOption>("PowerUp" + (3 * g + k), group.gameObject);
				option._itemID = 3 * g + k;
				option._itemGroup = group;
				option._imageRenderer = option.gameObject.AddComponent<SpriteRenderer>();
				option._inventoryTag = Build.Obj("Badge", option.gameObject);
				option._inventoryText = Build.Text("BadgeCount", option._inventoryTag);
				option.fullColorMaterial = full;
				option.halfColorMaterial = half;
				option.grayScaleMaterial = grey;
			}
		}
		foreach (PlayerInfoScript seat in ScoreCard._players)
		{
			UserPregameItems items = seat._userItems = Build.Add<UserPregameItems>("UserItems", seat.gameObject);
			items._timerRenderer = Build.Sprite("Timer", items.gameObject);
			items._pointMultiplierRenderer = Build.Sprite("PointMultiplier", items.gameObject);
			items._scoreMultiplierRenderer = Build.Sprite("ScoreMultiplier", items.gameObject);
			items._scoreInsuranceRenderer = Build.Sprite("ScoreInsurance", items.gameObject);
			items.DeselectAllItems();
		}
	}
}
