/*
 * Singleton that builds card views. Both sprite arrays are indexed by card value, so each value in
 * use needs an entry. Instance() returns the object only after its Start has run.
 */
using UnityEngine;

public class CardsFactory : MonoBehaviour {

	private static CardsFactory instance;
	public  Sprite[] cardSprites;
	public  Sprite[] miniCardSprites;
	public  GameObject cardPrefab; 
	public  GameObject cardHolder;
	// Use this for initialization
	void Start () {
		instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public static CardsFactory Instance()
	{
		return instance;
	}

	public Sprite getSpriteForCard(int cardvalue)
	{
		return cardSprites [cardvalue];
	}

	public Sprite getMiniSpriteForCard(int cardvalue)
	{
		return miniCardSprites [cardvalue];
	}



	/// <summary>
	/// The prefab must carry a CardObjectUI; each new card is parented under cardHolder.
	/// </summary>
	public CardObjectUI createCard(CardObject cardobj)
	{
		GameObject cardObject = Instantiate (cardPrefab) ;
		CardObjectUI cardUI = cardObject.GetComponent<CardObjectUI> ();
		cardUI.setCard(cardobj);
		cardUI.setSprite (cardSprites [cardobj.cardValue]);
		cardUI.transform.parent = cardHolder.transform;
		return cardUI;
	}



}
