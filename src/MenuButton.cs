using UnityEngine;

/// <summary>
/// A menu button: shows its submenu and its right-hand panel.
/// </summary>
public class MenuButton : MonoBehaviour
{
	public void showLeftbar() { }
	public void hideLeftbar() { }
	public void setAnimationOn(bool on) { }
}
