/*
 * One selectable power-up icon in a pregame group. Its material shows its state: grey when none
 * are owned, half colour when owned but unselected, full colour when selected. While selected, the
 * count shown is one lower, to preview using one. Taps go through the owning PregameItemsGroup so
 * a group has one selection, and tapping an empty item opens the shop through the top bar.
 */
using UnityEngine;

public class PregameItemOption : MonoBehaviour {

	public int _itemID;
	public PregameItemsGroup _itemGroup;
	public GameObject _inventoryTag;
	public TextMesh _inventoryText;

	bool selected = false;

	public SpriteRenderer _imageRenderer;
	public Material fullColorMaterial;
	public Material halfColorMaterial;
	public Material grayScaleMaterial;

	TopBarScript _topBarScript;

	// Use this for initialization
	void Awake () {
		// The top bar is found by object name. If it is absent, tapping an empty item does
		// nothing.
		GameObject topBar = GameObject.Find ("1TopBar");
		if (topBar) {
			_topBarScript = topBar.GetComponent<TopBarScript>();
		}

		_imageRenderer = (SpriteRenderer) gameObject.GetComponent<Renderer> ();
		SetSelected( false );
		Refresh ();
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// At zero, the option is deselected through its group so the group and the player info clear
	/// too, and the group's SetSelected call greys it. Example: 3 owned and selected shows 2.
	/// </summary>
	public void Refresh(){
		int inventory = ItemManager.Instance ().Inventory (_itemID);
		if (inventory == 0) {
			selected = false;
			_inventoryTag.SetActive (false);
			_itemGroup.DeselectItem( this );
			_inventoryText.text = inventory.ToString ();
		} else {
			if (selected) {
				fullColor ();
				_inventoryText.text = (inventory - 1).ToString ();
			} else {
				halfColor ();
				_inventoryText.text = inventory.ToString ();
			}
			_inventoryTag.SetActive (true);
		}
	}

	public bool CanSelect(){
		return (ItemManager.Instance ().Inventory (_itemID) > 0);
	}

	public bool isSelected(){
		return selected;
	}

	/// <summary>
	/// Selecting shows the count minus one. Deselecting greys the icon at zero and otherwise
	/// restores the full count in half colour.
	/// </summary>
	public void SetSelected ( bool iselected ){
		selected = iselected;
		if (selected) {
			_inventoryText.text = (ItemManager.Instance ().Inventory (_itemID) - 1).ToString ();
			fullColor ();
		} else {
			if (ItemManager.Instance ().Inventory (_itemID) == 0) {
				greyScale();
			}else{
				_inventoryText.text = ItemManager.Instance ().Inventory (_itemID).ToString ();
				halfColor ();
			}
		}
	}

	public void fullColor() {
		_imageRenderer.material = fullColorMaterial;
	}

	public void halfColor() {
		_imageRenderer.material = halfColorMaterial;
	} 

	public void greyScale() {
		if (_imageRenderer == null) {
			Debug.LogError ("image renderer is null "+gameObject.name);
		} else {
			_imageRenderer.material = grayScaleMaterial;
		}
	} 

	/// <summary>
	/// The else-if only matches a count of exactly zero, so a negative count makes the tap do
	/// nothing.
	/// </summary>
	void OnMouseUpAsButton(){
		if (CanSelect ()) {
			if (selected) {
				_itemGroup.DeselectItem (this);
			} else {
				_itemGroup.SelectItem (this);
			}
		} else if (ItemManager.Instance ().Inventory (_itemID) == 0) {
			if (_topBarScript){
				_topBarScript.showShop();
			}
		}
	}

	/// <summary>
	/// Spends one item only if selected. ItemManager's change event then refreshes the panels that
	/// listen to it.
	/// </summary>
	public void Consume(){
		Debug.Log ("consume me? " + _itemID);
		if ( selected ) {
			ItemManager.Instance ().UsedItem (_itemID);
		}
	}
}
