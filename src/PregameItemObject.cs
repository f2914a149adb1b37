/*
 * Holds one shop item's data: its ID, localization keys for its name and description, its price in
 * points and its sprite, all filled by the constructor.
 */
using UnityEngine;

public class PregameItemObject{

	public int id;
	public string nameKey;
	public string descriptionKey;
	public int pointsCost;
	public Sprite sprite;

	public PregameItemObject( int id, string nameKey, string descriptionKey, int pointsCost, Sprite sprite ){
		this.id = id;
		this.nameKey = nameKey;
		this.descriptionKey = descriptionKey;
		this.pointsCost = pointsCost;
		this.sprite = sprite;
	}
}
