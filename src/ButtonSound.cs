using UnityEngine;

/// <summary>
/// A button's click sound.
/// </summary>
public class ButtonSound : MonoBehaviour
{
	public float _Pitch = 1f;
}
