using UnityEngine;

/// <summary>
/// The light of the active menu.
/// </summary>
public class MenuActiveLight : MonoBehaviour
{
	public void HideTitleAndLight() { }
}
