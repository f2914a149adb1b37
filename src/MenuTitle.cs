using UnityEngine;

/// <summary>
/// The submenu's title; its light is a child, so both go together.
/// </summary>
public class MenuTitle : MonoBehaviour
{
	public void HideTitleAndLight() {
		gameObject.SetActive(false);
	}
}
