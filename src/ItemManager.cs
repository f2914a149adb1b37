/*
 * Keeps the single catalogue of twelve points-priced power-up items, the player's count of each,
 * and the real-money point packs shown in the shop. The singleton is built on the first Instance()
 * call, which loads item sprites and starts Google Play billing. Initialize, Reset, AddItems and
 * UsedItem all fire _inventoryChangeHandler so listening panels can redraw. Point packs start as
 * placeholders until AddGoogleSkuInfo replaces them with store listings.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public delegate void InventoryChangeHandler();

public class ItemManager {
	
	/// <summary>
	/// These three product IDs are what requestIAB queries and what AddGoogleSkuInfo matches to
	/// pick localization keys.
	/// </summary>
	public const string HUNDREDPOINT_PACK_PRODUCT_ID = "hk.com.alrilio.big2online.100_points_pack";
	public const string FIVEHUNDREDPOINT_PACK_PRODUCT_ID = "hk.com.alrilio.big2online.500_points_pack";
	public const string THOUSANDPOINT_PACK_PRODUCT_ID = "hk.com.alrilio.big2online.1000_points_pack";

	static ItemManager _instance;
	/// <summary>
	/// Both arrays are indexed by ItemID value, so slot i of each refers to the same item.
	/// </summary>
	PregameItemObject[] _items = new PregameItemObject[12];
	int[] _inventory = new int[12] ;
	static Dictionary<string,int> _productTotalCost;
	
	/// <summary>
	/// Stays false until store listings arrive; ShopPanel reads it to decide whether to query
	/// Google Play.
	/// </summary>
	public bool _currencyPackLoaded = false;
	CurrencyPack[] _currencyPacks; 

	public enum ItemID{
		Time3 = 0,
		Time5 = 1,
		Time10 = 2,
		Pointx2 = 3,
		Pointx4 = 4,
		Pointx8 = 5,
		Score10 = 6,
		Score30 = 7,
		Score50 = 8,
		Insurance10 = 9,
		Insurance30 = 10,
		Insurance50 = 11
	}
	
	/// <summary>
	/// Fired after every inventory change here, with no arguments; listeners re-read counts through
	/// Inventory().
	/// </summary>
	public event InventoryChangeHandler _inventoryChangeHandler;

	public static ItemManager Instance(){
		if (_instance == null) {
			_instance = new ItemManager();
		}
		return _instance;
	}

	public ItemManager(){
		// Sprites are picked by load-order index up to 12, so the Items folder must yield at least
		// 13 sprites or the constructor throws.
		Sprite[] shopSprites = Resources.LoadAll<Sprite>("Items");
		_items[0] = new PregameItemObject( (int)ItemID.Time3, "Item.TimeExtender3", "Item.TimeExtender3Desc", 10, shopSprites[1] );
		_items[1] = new PregameItemObject( (int)ItemID.Time5, "Item.TimeExtender5", "Item.TimeExtender5Desc", 30, shopSprites[2] );
		_items[2] = new PregameItemObject( (int)ItemID.Time10, "Item.TimerExtender10", "Item.TimerExtender10Desc", 100, shopSprites[3] );
		
		_items[3] = new PregameItemObject( (int)ItemID.Pointx2, "Item.PointX2", "Item.PointX2Desc", 10, shopSprites[7] );
		_items[4] = new PregameItemObject( (int)ItemID.Pointx4, "Item.PointX4", "Item.PointX4Desc", 30, shopSprites[8] );
		_items[5] = new PregameItemObject( (int)ItemID.Pointx8, "Item.PointX8", "Item.PointX8Desc", 100, shopSprites[9] );
		
		_items[6] = new PregameItemObject( (int)ItemID.Score10, "Item.Score10", "Item.Score10Desc", 10, shopSprites[4] );
		_items[7] = new PregameItemObject( (int)ItemID.Score30, "Item.Score30", "Item.Score30Desc", 30, shopSprites[5] );
		_items[8] = new PregameItemObject( (int)ItemID.Score50, "Item.Score50", "Item.Score50Desc", 100, shopSprites[6] );
		
		_items[9] = new PregameItemObject( (int)ItemID.Insurance10, "Item.Insurance10", "Item.Insurance10Desc", 10, shopSprites[10] );
		_items[10] = new PregameItemObject( (int)ItemID.Insurance30, "Item.Insurance30", "Item.Insurance30Desc", 30, shopSprites[11] );
		_items[11] = new PregameItemObject( (int)ItemID.Insurance50, "Item.Insurance50", "Item.Insurance50Desc", 100, shopSprites[12] );

		// Placeholder packs are shown until the store answers; they pass true as the last
		// argument, while store-built packs pass false.
		_currencyPacks = new CurrencyPack[3];
		_currencyPacks [0] = new CurrencyPack ("Item.100Points", "Item.100PointsPack", HUNDREDPOINT_PACK_PRODUCT_ID, "0.00", "$68.80", "USD", true);
		_currencyPacks [1] = new CurrencyPack ("Item.500Points", "Item.500PointsPack", FIVEHUNDREDPOINT_PACK_PRODUCT_ID, "53.00", "$53.00", "USD", true);
		_currencyPacks [2] = new CurrencyPack ("Item.1000Points", "Item.1000PointsPack", THOUSANDPOINT_PACK_PRODUCT_ID, "768.00", "$768.00", "USD", true);


		string key = "your public key from the Android developer portal here";
		key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		// Billing is initialised once, when the singleton is first created.
		GoogleIAB.init(key);
	}

	

	void TestData(){
		// Gives slot i a count of (i+1)*2, so slot 0 gets 2 and slot 11 gets 24, then notifies
		// listeners.
		for (int i = 0; i<12; i++) {
			_inventory[i] = (i+1) * 2;
		}
		if (_inventoryChangeHandler != null)
			_inventoryChangeHandler ();
	}

	public void Reset(){
		_inventory = new int[12];
		if (_inventoryChangeHandler != null)
			_inventoryChangeHandler ();
	}

	/// <summary>
	/// Keeps the caller's array itself rather than a copy, so later changes here show up in that
	/// array too.
	/// </summary>
	public void Initialize(int[] inventories){
		_inventory = inventories;
		if (_inventoryChangeHandler != null)
			_inventoryChangeHandler ();
	}

	public int GetNumberOfItems(){
		return _items.Length;
	}

	/// <summary>
	/// Item IDs index straight into the array; values outside 0–11 throw IndexOutOfRangeException.
	/// </summary>
	public PregameItemObject ItemForID( int itemID ){
		return _items[itemID];
	}

	public int Inventory( int itemID ){
		return _inventory[itemID];
	}

	public void AddItems( int itemID, int qty ){
		_inventory[itemID] += qty;
		if (_inventoryChangeHandler != null)
			_inventoryChangeHandler ();
	}

	public void UsedItems( int[] itemIDs ){
		foreach (int itemID in itemIDs) {
			UsedItem(itemID);
		}
	}

	/// <summary>
	/// Counts never drop below zero, but listeners are notified even when nothing changed.
	/// </summary>
	public void UsedItem( int itemID ){
		if ( _inventory [itemID] > 0 ) {	
			_inventory [itemID]--;
		}
		if (_inventoryChangeHandler != null)
			_inventoryChangeHandler ();
	}

	public CurrencyPack[] GetCurrencyPacks(){
		return _currencyPacks;
	}

	/// <summary>
	/// Results come back through GoogleIABManager's query-succeeded event, which ShopPanel handles
	/// by passing the SKUs to AddGoogleSkuInfo.
	/// </summary>
	public void requestIAB(){
		string[] packIds = {HUNDREDPOINT_PACK_PRODUCT_ID, FIVEHUNDREDPOINT_PACK_PRODUCT_ID, THOUSANDPOINT_PACK_PRODUCT_ID}; 
		GoogleIAB.queryInventory(packIds);
	}

	/// <summary>
	/// Replaces all packs with one per SKU, in SKU order, then sorts them by CurrencyPack's own
	/// comparison. A product ID not listed above keeps empty localization keys. Both price
	/// arguments receive the same digits-only string, e.g. "$7.99" becomes "7.99".
	/// </summary>
	public void AddGoogleSkuInfo( List<GoogleSkuInfo> googleSkus ){
		Debug.Log ("Add google sku info called");

		_currencyPacks = new CurrencyPack[googleSkus.Count];

		for (int i = 0; i<googleSkus.Count; i++) {
			GoogleSkuInfo googleSku = googleSkus[i];
			string currencyTitleKey = string.Empty;
			string currencyDescriptionKey = string.Empty;

			switch( googleSku.productId ){
			case HUNDREDPOINT_PACK_PRODUCT_ID:
				currencyTitleKey = "Item.100Points";
				currencyDescriptionKey = "Item.100PointsPack";
				break;
			case FIVEHUNDREDPOINT_PACK_PRODUCT_ID:
				currencyTitleKey = "Item.500Points";
				currencyDescriptionKey = "Item.500PointsPack";
				break;
			case THOUSANDPOINT_PACK_PRODUCT_ID:
				currencyTitleKey = "Item.1000Points";
				currencyDescriptionKey = "Item.1000PointsPack";
				break;
			}
			
			_currencyPacks[i] = new CurrencyPack( currencyTitleKey, currencyDescriptionKey, googleSku.productId, RemoveNonNumeric(googleSku.price), RemoveNonNumeric(googleSku.price),
			                                     googleSku.priceCurrencyCode, false);
		}
		System.Array.Sort (_currencyPacks);
		_currencyPackLoaded = true;
	}

	/// <summary>
	/// Cuts the string just before its last "(", so "Pack (App)" becomes "Pack ". A "(" at index 0,
	/// or none at all, leaves the input unchanged.
	/// </summary>
	string RemoveLastParentheses (string input)
	{
		int lastPara = input.LastIndexOf ("(");
		if (lastPara > 0) {
			return input.Substring(0, lastPara);
		}
		return input;
	}

	string RemoveNonNumeric( string input ){
		// Keeps only digits and dots, so a currency symbol or a thousands comma is stripped:
		// "1,200.50" becomes "1200.50".
		var regex = new System.Text.RegularExpressions.Regex( "[^0-9.]" );
		return regex.Replace (input, string.Empty);
	}
}
