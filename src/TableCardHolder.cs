/*
 * Shows one set of played cards as prefab clones under this transform, or a pass marker for an
 * empty play. The clones are rebuilt only when the card sequence changes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TableCardHolder : MonoBehaviour {
	
	//Cards passed
	public int[] cards;
	public List<GameObject> tableCards = new List<GameObject>();
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Equal contents return early, so a caller that passes a fresh array every frame does not
	/// rebuild. If exactly one side is null, the code falls through and rebuilds. The array passed
	/// in is stored as it is.
	/// </summary>
	public void SetCards(int[] icards)
	{
		if (cards == null && icards == null)
			return;
		else if (cards == null || icards == null)
		{
		} 
		else if (cards.SequenceEqual (icards))
			return;
		
		cards = icards; 
		
		foreach (GameObject cardObject in tableCards)
			Destroy (cardObject);
		tableCards.Clear ();
		
		
		if (icards == null)
			return;
		
		if (icards.Length > 0)
		{
			// Cards are placed 5 apart and centred on zero: 3 cards sit at -5, 0 and 5, and each
			// later card is 0.1 lower in z.
			float startPostion = (icards.Length-1) * -5f / 2f;
			for (int i = 0; i < icards.Length; i++) {
				GameObject CloneCard = Instantiate(CardManager_old.Instance().cardPrefabs[cards[i]],Vector3.zero,Quaternion.identity) as GameObject;
				CloneCard.transform.parent = this.transform;
				CloneCard.transform.localScale = Vector3.one;
				CloneCard.transform.localPosition = new Vector3(startPostion + i*5f,0,-0.1f*i);
				
				tableCards.Add(CloneCard);
			}
		}
		else
		{
			GameObject CloneCard = Instantiate(CardManager_old.Instance().passPrefab,Vector3.zero,Quaternion.identity) as GameObject;
			CloneCard.transform.parent = this.transform;
			CloneCard.transform.localScale = Vector3.one;
			CloneCard.transform.localPosition = new Vector3(0,0,-0.1f);
			
			tableCards.Add(CloneCard);
		}
	}
}
