/*
 * Reveals a row's items, description and divider in stages as it scrolls into view. All of them
 * start hidden.
 */
using UnityEngine;

public class MyStuffRow : MonoBehaviour {
	public GameObject title;
	public GameObject[] items;
	public GameObject description;
	public GameObject div;
	float previousydiff = 0;

	public float yoffset;

	// Use this for initialization
	void Start () {
		foreach (GameObject item in items) {
			item.SetActive(false);
		}
		description.SetActive (false);
		div.SetActive (false);
	}

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// ydiff is the scroll position minus this row's yoffset. Above 2.5 everything shows, between
	/// 0.87 and 2.5 only the items show, and at or below 0.87 all hide. Objects are toggled only
	/// when a band edge is crossed, measured against previousydiff. Example: with yoffset 1, moving
	/// from 3.0 to 2.5 gives ydiff 1.5, so the description and divider hide and the items stay.
	/// </summary>
	public void setInscreen( float yposition ){
		float ydiff = yposition - yoffset;
		if (ydiff > 2.5f) {
			if (previousydiff <= 2.5f){
				foreach (GameObject item in items) {
					item.SetActive(true);
				}
				description.SetActive (true);
				div.SetActive (true);
			}
		} else if (ydiff > 0.87f) {
			if ( previousydiff > 2.5f ){
				description.SetActive(false);
				div.SetActive(false);
			}
			else if (previousydiff <= 0.87f){
				foreach (GameObject item in items) {
					item.SetActive(true);
				}
			}
		} else {
			if ( previousydiff > 0.87f ){
				foreach (GameObject item in items) {
					item.SetActive(false);
				}
				description.SetActive (false);
				div.SetActive (false);
			}
		}
		previousydiff = ydiff;
	}
}
