using UnityEngine;

/// <summary>
/// The avatar's flicker.
/// </summary>
public class Avatar_Flick_FX : MonoBehaviour
{
	public Color _colorOnStart;
}
