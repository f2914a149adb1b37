/*
 * Opens and closes a submenu through the Animator's "Show" bool and tracks whether its show
 * animation has finished. ShowSubmenu stores the calling button, which ShowLeftBar and TurnOff
 * then use, so it must run first; TurnOff hides that button's left bar, stops its animation and
 * hides the ad banner.
 */
using UnityEngine;

public class SubMenuControl : MonoBehaviour {
	
	protected Animator myAnim;
	MenuButton _menuButton;
	public MenuTitle _menuTitle;

	CoinScript _SFX;

	GameObject _TitleScreenUI;
	GameObject _GameUI;
	GameObject _GameAnim;
	AlrilioRevMobBanner _adControl;

	/// <summary>
	/// Set true only by FinishedShowAnimation, and cleared when a new show starts or on TurnOff.
	/// </summary>
	bool _showing;

	void Start () {
		_showing = false;
		myAnim   = GetComponent<Animator>();
		_SFX = GetComponent<CoinScript>();

		// If this object is missing, _adControl stays null and the banner calls below do nothing.
		GameObject revmobObj = GameObject.Find ("0Revmob");
		if (revmobObj) {
			_adControl = revmobObj.GetComponent<AlrilioRevMobBanner> ();
		} else {
			Debug.Log("Revmob module missing!!");
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// True only when the object is active, the show animation has finished and "Show" is still
	/// set.
	/// </summary>
	public bool isShowing()
	{
		if (gameObject.activeSelf == true) {
			if (_showing == true) {
				if (myAnim.GetBool ("Show") == true) {
					return true;
				}
			}
		}
		return false;
	}

	public void ShowSubmenu(MenuButton button)
	{
		gameObject.SetActive (true);

		_menuButton = button;

		// Already shown, so the animation is not restarted and only the left bar is shown.
		if (myAnim.GetBool ("Show") == true) {
			_menuButton.showLeftbar ();
		} else {
			_showing = false;
			myAnim.SetBool ("Show", true);
		}
	}
	
	public void ShowAd() {
		if (_adControl) {
			_adControl.ShowBanner();
		}
	}

	public void HideSubmenu()
	{
		myAnim.SetBool("Show", false);
	}

	public void PlaySound1()
	{
		_SFX.TriggerSound1 ();
	}

	public void PlaySound2()
	{
		_SFX.TriggerSound2 ();
	}

	public void ShowLeftBar()
	{
		_menuButton.showLeftbar ();
	}
	public void FinishedShowAnimation()
	{
		_showing = true;
	}
	public void FadeoutSubTitles()
	{
		_menuTitle.HideTitleAndLight ();

	}

	public void TurnOff()
	{
		_menuButton.hideLeftbar ();
		_menuButton.setAnimationOn(false);
		_showing = false;
		if (_adControl) {
			_adControl.HideBanner();
		}
	}

	public void DisableMyself()
	{
	}
}
