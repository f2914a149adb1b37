/*
 * Streams a webcam onto this object's renderer material, choosing the last front-facing device
 * listed and otherwise the first device.
 */
using UnityEngine;

public class TestWebcam : MonoBehaviour
{
	void Start()
	{
		WebCamDevice[] devices = WebCamTexture.devices;
		if( devices.Length == 0 )
			return;
		// Default used when no device reports front facing; each later front-facing match
		// overwrites it.
		string deviceName = devices[0].name;
		
		for( int i = 0; i < devices.Length; ++i )
		{
			UnityEngine.Debug.Log("Devices = " + devices[i].name);
			if( devices[i].isFrontFacing )
				deviceName = devices[i].name;
		}

		UnityEngine.Debug.Log ("Selected Device = " + deviceName);
		// Width, height and frame rate here are requested values.
		WebCamTexture texture = new WebCamTexture( deviceName, 640, 480, 12 );
		GetComponent<Renderer>().material.mainTexture = texture;
		texture.Play();

	}

	// Update is called once per frame
	void Update()
	{

	}
}
