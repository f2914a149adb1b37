/*
 * Shows the shop table and makes sure the point-pack listings are loaded. On enable, it asks
 * Google Play for them if ItemManager has none yet. When the query succeeds, it stores the SKUs in
 * ItemManager and redraws the table.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopPanel : MonoBehaviour {

	public Big2PhotonClient _photonClient;
	public GameObject _shopTable;
	
	bool _previouslyLoaded = false;

	// Use this for initialization
	void Awake () {
		
	}

	void OnEnable () {
		// Subscribed only while enabled. OnDisable removes the handler, so a query that finishes
		// after the shop closes is not applied here.
		GoogleIABManager.queryInventorySucceededEvent += RefreshTable;
		if (!ItemManager.Instance()._currencyPackLoaded) {
			_previouslyLoaded = false;
			ItemManager.Instance().requestIAB();
		} else {
			if (!_previouslyLoaded) {
				_shopTable.GetComponent<ShopTableView>().RefreshTable();
			}
		}
		UpdateStatus ();
	}

	void OnDisable() {
		GoogleIABManager.queryInventorySucceededEvent -= RefreshTable;
	}

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void UpdateStatus(){
		_shopTable.SetActive(true);
	}

	/// <summary>
	/// The SKUs must reach ItemManager before the table is redrawn, so the table reads the new
	/// packs rather than the placeholders.
	/// </summary>
	void RefreshTable( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) {
		ItemManager.Instance().AddGoogleSkuInfo(skus);
		_shopTable.GetComponent<ShopTableView>().RefreshTable();
	}
}
