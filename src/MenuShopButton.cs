using UnityEngine;

/// <summary>
/// Opens the shop panel.
/// </summary>
public class MenuShopButton : MonoBehaviour
{
	public void ShowShop() { }
}
