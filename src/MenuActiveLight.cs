using UnityEngine;

/// <summary>
/// The light of the active menu; hiding it also hides the submenu's title.
/// </summary>
public class MenuActiveLight : MonoBehaviour
{
	public MenuTitle _title;

	public void HideTitleAndLight() {
		gameObject.SetActive(false);
		_title.HideTitleAndLight();
	}
}
