using UnityEngine;

/// <summary>
/// Opens the shop panel.
/// </summary>
public class MenuShopButton : MonoBehaviour
{
	public GameObject _shopPanel;

	void OnMouseUpAsButton () {
		ShowShop();
	}

	public void ShowShop() {
		_shopPanel.SetActive(true);
	}
}
