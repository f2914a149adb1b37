using UnityEngine;

/// <summary>
/// The shop's rows: one per power-up and one per point pack.
/// </summary>
public class ShopTableView : MonoBehaviour
{
	public void RefreshTable() { }
}
