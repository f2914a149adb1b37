/*
 * Toggles a remember-me box on each press, swapping its sprite, its glow and the button sound's
 * pitch.
 */
using UnityEngine;

public class RememberMeCheckBox : MonoBehaviour {

	public GameObject _Glow;
	public ButtonSound _AudioPitch;

	public AllSettingsScript _allSettings;
	public Sprite _uncheckedSprite;
	public Sprite _checkedSprite;
	
	// Use this for initialization
	private SpriteRenderer _spriteRenderer;
	private bool _rememberMe;
	void Start () {
		_Glow.SetActive(false);
		_spriteRenderer = GetComponent<SpriteRenderer>();
		SetChecked(_rememberMe);
	}
	
	// Update is called once per frame
	void Update () {
		
	}


	/// <summary>
	/// Checked sets pitch 3.5 and shows the glow. Unchecked sets pitch 1.75 and hides the glow.
	/// </summary>
	public void SetChecked(bool icheck){
		if (icheck) {
			_spriteRenderer.sprite = _checkedSprite;
			_AudioPitch._Pitch = 3.5f;
			_Glow.SetActive(true);
		} else {
			_spriteRenderer.sprite = _uncheckedSprite;
			_AudioPitch._Pitch = 1.75f;
			_Glow.SetActive(false);
		}

	}

	/// <summary>
	/// Runs on press rather than release, so each press flips the state once.
	/// </summary>
	void OnMouseDown()
	{
		_rememberMe = !_rememberMe;
		Debug.Log("On Mouse Down remember me "+_rememberMe);
		SetChecked (_rememberMe);
	}
}
