using UnityEngine;

/// <summary>
/// Takes the profile photo from the webcam. Tapping the photo opens the take-picture panel with the front
/// camera's live picture; TakePicture copies the frame into a Texture2D and shows it on the photo.
/// </summary>
public class HeadshotImageScript : MonoBehaviour
{
	public bool _isHeadshotSet;
	public AlertPanel _alertPanel;
	public MeshRenderer _wctLive;

	WebCamTexture _webcam;
	Texture2D _headshot;

	void OnMouseUpAsButton()
	{
		WebCamDevice[] devices = WebCamTexture.devices;
		string deviceName = devices[0].name;
		for (int i = 0; i < devices.Length; ++i)
			if (devices[i].isFrontFacing)
				deviceName = devices[i].name;

		_webcam = new WebCamTexture(deviceName, 640, 480, 12);
		_wctLive.material.mainTexture = _webcam;
		_wctLive.gameObject.SetActive(true);
		_webcam.Play();
		_alertPanel.showTakePicture();
	}

	public void TakePicture()
	{
		_headshot = new Texture2D(_webcam.width, _webcam.height);
		_headshot.SetPixels(_webcam.GetPixels());
		_headshot.Apply();
		_webcam.Stop();
		GetComponent<Renderer>().material.mainTexture = _headshot;
		_isHeadshotSet = true;
		_wctLive.gameObject.SetActive(false);
		_alertPanel.hideTakePicture();
	}

	public Texture2D GetHeadshotTexture2D()
	{
		return _headshot;
	}
}
