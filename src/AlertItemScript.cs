/*
 * Builds one alert card: it fills in a localized title and message, spawns a row of buttons from a
 * prefab, and reports a chosen button index to an optional callback. While the card exists, Start
 * hides the scene objects "00Headshot" and "1Webcam" if they are found, and Dismiss re-enables
 * only the ones it hid. AlertPanel creates each card, calls SetTitleMessageButton, then sets its
 * sorting order.
 */
using UnityEngine;
using SmartLocalization;

public class AlertItemScript : MonoBehaviour {
	public AlertPanel _panel;
	public TextMesh _title;
	public TextMesh _message;
	GameObject _wct;
	GameObject _wctLive;
	/// <summary>
	/// These record whether Start actually hid each object, so Dismiss never enables something this
	/// card did not turn off.
	/// </summary>
	bool _hidWct=false;
	bool _hidWctLive=false;

	public GameObject _buttonPrefab;
	AlertItemCallback _callback;
	AlertButton[] _alertButtons;	
	
	// Use this for initialization
	void Start () {
		_wct = GameObject.Find("00Headshot");
		_wctLive = GameObject.Find("1Webcam");
		
		if (_wct){
			_wct.SetActive(false);
			_hidWct = true;
		}
		if (_wctLive){
			_wctLive.SetActive(false);
			_hidWctLive = true;

		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// AlertPanel gives 1050 to the front alert and 1000 to alerts queued behind it.
	/// </summary>
	public void SetBaseLayerOrder(int layerOrder)
	{
		_title.GetComponent<MeshRenderer>().sortingOrder = layerOrder;
		_message.GetComponent<MeshRenderer>().sortingOrder = layerOrder;

		// Guards calls made before SetTitleMessageButton has built the buttons.
		if(_alertButtons == null){
			return;
		}

		for(int i = 0; i < _alertButtons.Length; i++){
			_alertButtons[i].SetBaseLayerOrder(layerOrder);	
		}
	}

	public void SetTitleMessageButton(string titleKey, string messageKey, AlertItemCallback callback, params string[] buttons){
		this.gameObject.SetActive(true);
		_callback = callback;
		string title = LanguageManager.Instance.GetTextValue(titleKey);
		string message = LanguageManager.Instance.GetTextValue(messageKey);

		// A null or empty lookup falls back to showing the key itself.
		if(title == null || title.Length == 0){
			title = titleKey;
		}

		if(message == null || message.Length == 0){
			message = messageKey;
		}

		_title.text = title;
		_message.text=message;

		// Buttons are 2 units apart and centred on x = 0, so three buttons sit at -2, 0 and 2, all
		// 1.3 units below the text.
		float stepx = 2.0f;

		float bx = 0.0f;
		// Only an explicit null gets the single default button; an empty array goes to the else
		// branch and creates no buttons.
		if(buttons == null){
			GameObject button = (GameObject)Instantiate(_buttonPrefab,Vector3.zero,Quaternion.identity);
			button.transform.parent = this.transform;
			button.transform.localPosition = new Vector3(bx,-1.3f,0.0f);
			button.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			button.name = 0 + button.name;
			AlertButton ab = button.GetComponent<AlertButton>();
			ab.index = 0;
			ab._alertItem = this;
			ab.SetTitle(LanguageManager.Instance.GetTextValue("Alert.OK"));
			_alertButtons = new AlertButton[1];
			_alertButtons[0] = ab;
		}else{
			bx = -(stepx * (buttons.Length - 1)) / 2.0f;
			_alertButtons = new AlertButton[buttons.Length];
			for (int i = 0; i < buttons.Length; ++i){
				GameObject button = (GameObject)Instantiate(_buttonPrefab,Vector3.zero,Quaternion.identity);
				button.transform.parent = this.transform;
				button.transform.localPosition = new Vector3(bx,-1.3f,0.0f);
				button.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				button.name = i + button.name;
				AlertButton ab = button.GetComponent<AlertButton>();
				ab.index = i;
				ab._alertItem = this;
				ab.SetTitle(LanguageManager.Instance.GetTextValue(buttons[i]));
				bx += stepx;
				_alertButtons[i] = ab;
			}
		}
	}

	/// <summary>
	/// The panel starts its dismiss transition first, then the hidden objects return, then the
	/// callback gets the index.
	/// </summary>
	public void Dismiss(int index){
		_panel.dismissAlert();
		if(_hidWct == true){
			_wct.SetActive(true);
		}
		if(_hidWctLive == true){
			_wctLive.SetActive(true);
		}
		if(_callback){
			_callback.AlertCallback(index);
		}
	}
	
	
}
