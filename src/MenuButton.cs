using UnityEngine;
using SmartLocalization;

/// <summary>
/// A menu button: shows its submenu with its own side bar, the submenu's title and the active
/// light, and its right-hand panel. The submenu's animation events call back into it to show or
/// hide the side bar and to switch its highlight off. Another button's side bar is put away first.
/// </summary>
public class MenuButton : MonoBehaviour
{
	public SubMenuControl _submenu;
	public GameObject _leftbar;
	public RightPanel _rightPanel;
	public MenuTitle _title;
	public string _titleKey;
	public MenuActiveLight _activeLight;

	static MenuButton _current;
	Animator myAnim;

	void Start () {
		myAnim = GetComponent<Animator>();
	}

	void OnMouseUpAsButton () {
		if (_current && _current != this) {
			_current.hideLeftbar();
			_current.setAnimationOn(false);
		}
		_current = this;
		setAnimationOn(true);
		_activeLight.gameObject.SetActive(true);
		_title.gameObject.SetActive(true);
		_title.GetComponent<AlrilioLocalizeTextMesh>().UpdateLocalizedKey(_titleKey);
		_submenu.ShowSubmenu(this);
		if (_rightPanel) {
			_rightPanel.SetShow(true);
		}
	}

	public void showLeftbar() {
		_leftbar.SetActive(true);
	}

	public void hideLeftbar() {
		_leftbar.SetActive(false);
		if (_rightPanel) {
			_rightPanel.SetShow(false);
		}
	}

	public void setAnimationOn(bool on) {
		myAnim.SetBool("Active", on);
	}
}
