/*
 * Draws an IMGUI text field for a private table name over the screen area of a sprite, and toggles
 * a watermark object as a hint. The sprite rectangle is converted to screen coordinates in Start
 * and again in every Update, so the field follows camera or sprite changes. CreatePrivateTable and
 * JoinPrivateTable send the typed name to the client.
 */
using UnityEngine;

public class PrivateTableScript : MonoBehaviour {
	
	public Big2PhotonClient _photonClient;
	private string _table_name = string.Empty;
	private string _default = string.Empty;
	private AlertPanel _alertPanel;
	private TopBarScript _topBarScript;

	public	GameObject _tableField;
	public	GameObject _tableWaterMark;
	public	GUIStyle textFieldStyle;

	private Vector3 tablePos;
	private Vector2 tableSize;

	private float _tablePadding = 0.1f;
	
	// Use this for initialization
	void Start () {
		GameObject alert = GameObject.Find("0Alert");
		if(alert){
			_alertPanel = alert.GetComponent<AlertPanel>();
		}
		
		GameObject topBar = GameObject.Find("1TopBar");
		if(topBar){
			_topBarScript = topBar.GetComponent<TopBarScript>();
		}
		
		_tableWaterMark.SetActive(true);
		SpriteRenderer tableRenderer = (SpriteRenderer) _tableField.GetComponent<Renderer>();
		Bounds spriteBounds = tableRenderer.bounds;
		tablePos = Camera.main.WorldToScreenPoint(new Vector3(spriteBounds.min.x, spriteBounds.max.y));
		Vector3 br = Camera.main.WorldToScreenPoint(new Vector3(spriteBounds.max.x, spriteBounds.min.y));
		tableSize = new Vector2(br.x-tablePos.x, tablePos.y - br.y);
	}
	
	// Update is called once per frame
	void Update () {
		SpriteRenderer tableRenderer = (SpriteRenderer) _tableField.GetComponent<Renderer>();
		Bounds spriteBounds = tableRenderer.bounds;
		// Update moves the left edge inward by _tablePadding world units, which Start does not.
		tablePos = Camera.main.WorldToScreenPoint(new Vector3(spriteBounds.min.x+_tablePadding, spriteBounds.max.y));
		Vector3 br = Camera.main.WorldToScreenPoint(new Vector3(spriteBounds.max.x, spriteBounds.min.y));
		tableSize = new Vector2(br.x-tablePos.x, tablePos.y - br.y);
	}
	
	void OnGUI(){
		// The field is hidden while an alert or the top-bar menu is open, but it is always drawn
		// when no alert panel was found.
		if((_alertPanel && !_alertPanel.isAlertShowing() && (_topBarScript == null || !_topBarScript.IsMenuShowing())) || _alertPanel == null){
			GUI.skin.settings.cursorColor = Color.black;
			GUI.SetNextControlName("table_name");
			// GUI rectangles measure y from the top while WorldToScreenPoint measures from the
			// bottom, hence pixelHeight minus the y. Input is capped at 40 characters.
			_table_name = GUI.TextField(new Rect(tablePos.x, Camera.main.pixelHeight - (tablePos.y), tableSize.x, tableSize.y), _table_name, 40, textFieldStyle);
		}

		if(Event.current.type == EventType.Repaint){
			if(GUI.GetNameOfFocusedControl() == "table_name"){
				if(_table_name == _default){
					_table_name = string.Empty;
				}
				_tableWaterMark.SetActive(false);
			}else{
				if(_table_name == string.Empty){
					_table_name = _default;
				}
				_tableWaterMark.SetActive(true);
			}
		}
		
		// Net effect: the watermark stays visible only while the field is unfocused and empty.
		if(Event.current.type == EventType.Repaint && GUI.GetNameOfFocusedControl() != "table_name" && _table_name != string.Empty){
			_tableWaterMark.SetActive(false);
		}
	}
	
	public void CreatePrivateTable(){
		// An empty name sends nothing.
		if(_table_name.Length > 0){
			Big2PhotonClient.Instance().CreatePrivateTable(_table_name);
		}
	}
	
	public void JoinPrivateTable(){
		if(_table_name.Length > 0){
			Big2PhotonClient.Instance().JoinTable(_table_name);
		}
	}
}
