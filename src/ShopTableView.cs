using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop's rows: one per power-up and one per point pack, built from the row prefab. Each row's
/// buy button is named "Buy" and its row number (items first, by ItemID; then the packs).
/// </summary>
public class ShopTableView : MonoBehaviour
{
	public ShopItemRow _rowPrefab;
	public float _rowHeight = 1.5f;

	List<ShopItemRow> _rows = new List<ShopItemRow>();

	public void RefreshTable() {
		foreach (ShopItemRow row in _rows) {
			Destroy(row.gameObject);
		}
		_rows.Clear();
		ItemManager itemManager = ItemManager.Instance();
		for (int i = 0; i < itemManager.GetNumberOfItems(); i++) {
			AddRow().SetShopItem(itemManager.ItemForID(i));
		}
		foreach (CurrencyPack pack in itemManager.GetCurrencyPacks()) {
			AddRow().SetCurrenyPack(pack);
		}
	}

	ShopItemRow AddRow() {
		ShopItemRow row = Instantiate(_rowPrefab);
		row.transform.parent = transform;
		row.transform.localPosition = new Vector3(0, -_rowHeight * _rows.Count, 0);
		row.gameObject.name = "ShopRow" + _rows.Count;
		row._buyButton.gameObject.name = "Buy" + _rows.Count;
		_rows.Add(row);
		return row;
	}
}
