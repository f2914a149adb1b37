/*
 * A clickable alert button. A click passes its index to the owning alert item's Dismiss, and
 * SetBaseLayerOrder stacks button, glow and text just above a base order.
 */
using UnityEngine;

public class AlertButton : MonoBehaviour {

	public AlertItemScript _alertItem;
	public int index;

	public TextMesh _text;

	public SpriteRenderer _glo;
	public SpriteRenderer _button;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetTitle(string text)
	{
		_text.text = text;
	}

	void OnMouseUpAsButton() {

		_alertItem.Dismiss(index);
	}

	public void SetBaseLayerOrder(int layerOrder)
	{
		_text.GetComponent<MeshRenderer>().sortingOrder = layerOrder + 3;
		_glo.sortingOrder = layerOrder + 2;
		_button.sortingOrder = layerOrder + 1;
	}
}
