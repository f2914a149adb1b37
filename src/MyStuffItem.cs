/*
 * Shows one item's owned count in the my-stuff view. Refresh hides the count tag and greys the
 * image at zero, and otherwise shows the tag in full colour.
 */
using UnityEngine;

public class MyStuffItem : MonoBehaviour {

	public int _itemID;
	public GameObject _inventoryTag;
	public TextMesh _inventoryText;
	public SpriteRenderer _imageRenderer;

	public Material _grayScaleMaterial;
	public Material _fullColorMaterial;

	// Use this for initialization
	void Awake () {
		// Replaces any renderer assigned in the inspector. The cast throws if the renderer is
		// another type. Refresh runs right after, so the icon is correct from the start.
		_imageRenderer = (SpriteRenderer) gameObject.GetComponent<Renderer> ();
		Refresh ();
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void Refresh(){
		int inventory = ItemManager.Instance ().Inventory (_itemID);
		if (inventory == 0) {
			_inventoryTag.SetActive (false);
			greyScale ();
		} else {
			_inventoryTag.SetActive (true);
			fullColor();
		}
		_inventoryText.text = inventory.ToString ();
	}
	
	public void fullColor() {
		_imageRenderer.material = _fullColorMaterial;
	}
	
	public void greyScale() {
		_imageRenderer.material = _grayScaleMaterial;
	}
}
