using UnityEngine;

public class HomeButton : MonoBehaviour {
	public SubMenuControl submenu;
	public MenuActiveLight activeLight;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Needs a collider to receive mouse events. Acts on press, not release.
	/// </summary>
	void OnMouseDown () {
		submenu.HideSubmenu();
		activeLight.HideTitleAndLight();
	}
	
	void OnMouseUp () {
	}
}
