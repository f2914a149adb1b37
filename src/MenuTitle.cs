using UnityEngine;

/// <summary>
/// The submenu's title and its light.
/// </summary>
public class MenuTitle : MonoBehaviour
{
	public void HideTitleAndLight() { }
}
