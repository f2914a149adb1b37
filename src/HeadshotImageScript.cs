using UnityEngine;

/// <summary>
/// Takes the profile photo from the webcam.
/// </summary>
public class HeadshotImageScript : MonoBehaviour
{
	public bool _isHeadshotSet;

	public Texture2D GetHeadshotTexture2D() { return null; }
}
