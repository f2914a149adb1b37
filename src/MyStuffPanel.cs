/*
 * Keeps the my-stuff icons in step with the inventory by listening to ItemManager while enabled.
 * As the scroll view's listener, it shows the lower rows in stages as the list scrolls.
 */
using UnityEngine;

public class MyStuffPanel : AlrilioScrollViewListener {
	public MyStuffItem[] items;
	public MyStuffRow[] myItemRows;
	public AlrilioScrollView _scrollPanel;
	// Use this for initialization
	void Awake () {
		_scrollPanel._listener = this;
	}

	void Start () {

	}

	// Update is called once per frame
	void Update () {
		
	}

	void OnDisable() {
		ItemManager.Instance()._inventoryChangeHandler -= RefreshInventory;
	}

	void OnEnable() {
		ItemManager.Instance()._inventoryChangeHandler += RefreshInventory;
		RefreshInventory ();
	}

	public void RefreshInventory(){
		foreach (MyStuffItem item in items) {
			item.Refresh();
		}
	}

	/// <summary>
	/// Only rows 2 and 3 follow the scroll position. Row 3 is active only once the content sits
	/// above 3.5 local units, and is switched off at or below that.
	/// </summary>
	public override void ScrollViewMoved( Transform t ){
		myItemRows[2].setInscreen (t.localPosition.y);
		if ( t.localPosition.y > 3.5f ){
			myItemRows[3].gameObject.SetActive(true);
			myItemRows[3].setInscreen(t.localPosition.y);
		}
		else{
			myItemRows[3].gameObject.SetActive(false);
		}
		
	}
}
