using UnityEngine;

/// <summary>
/// The avatar's colour: taken from its sprite at start, set again each frame, so a colour swatch
/// that changes _colorOnStart recolours the avatar.
/// </summary>
public class Avatar_Flick_FX : MonoBehaviour
{
	public Color _colorOnStart;

	SpriteRenderer _renderer;

	void Start () {
		_renderer = GetComponent<SpriteRenderer>();
		_colorOnStart = _renderer.color;
	}

	void Update () {
		_renderer.color = _colorOnStart;
	}
}
