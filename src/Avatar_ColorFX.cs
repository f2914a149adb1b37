/*
 * Acts as a clickable colour swatch: on click it passes the sprite colour read at Start to the
 * avatar effect's _colorOnStart, shows _thisColor and hides every object in _otherColors.
 */
using UnityEngine;
using UnityEngine.UI;


public class Avatar_ColorFX : MonoBehaviour {

	private Color _Color;

	public Avatar_Flick_FX _changeAvatarColor;

	public GameObject _thisColor;
	public GameObject[] _otherColors;
	// Use this for initialization
	void Start () {

		_Color = this.GetComponent<SpriteRenderer> ().color;

	}

	void OnMouseUpAsButton ()
	{
		_changeAvatarColor._colorOnStart = _Color;

		_thisColor.SetActive (true);

		foreach (GameObject otherC in _otherColors) {
			otherC.SetActive (false);
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}
