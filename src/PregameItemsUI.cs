/*
 * Shows one sprite slot for each item category in use: time extension, point multiplier, score
 * multiplier and score insurance. Each slot shows the sprite that ItemManager holds for the item
 * ID passed in.
 */
using UnityEngine;

public class PregameItemsUI : MonoBehaviour {
	
	public SpriteRenderer _timeExtension;
	public SpriteRenderer _pointMultiplier;
	public SpriteRenderer _scoreMultiplier;
	public SpriteRenderer _scoreInsurance;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Hides all four slots.
	/// </summary>
	public void ResetItems()
	{
		_timeExtension.gameObject.SetActive(false);
		_pointMultiplier.gameObject.SetActive(false);
		_scoreMultiplier.gameObject.SetActive(false);
		_scoreInsurance.gameObject.SetActive(false);
	}
	
	public void SetUsingItems(int[] itemIDs)
	{
		// Clearing first leaves only the categories passed in on screen; a null or empty array
		// leaves all four hidden.
		_timeExtension.gameObject.SetActive(false);
		_pointMultiplier.gameObject.SetActive(false);
		_scoreMultiplier.gameObject.SetActive(false);
		_scoreInsurance.gameObject.SetActive(false);
		
		if ( itemIDs != null )
		{
			for ( int i = 0; i < itemIDs.Length; ++i )
			{
				// IDs outside the listed cases are ignored. Within one category the last ID wins,
				// so [Time3, Time10] shows the Time10 sprite.
				switch (itemIDs[i]) 
				{
				case (int)(ItemManager.ItemID.Time3):
				case (int)(ItemManager.ItemID.Time5):
				case (int)(ItemManager.ItemID.Time10):
					{
						_timeExtension.gameObject.SetActive(true);
						_timeExtension.sprite = ItemManager.Instance().ItemForID(itemIDs[i]).sprite;
					}
					break;
				case (int)(ItemManager.ItemID.Pointx2):
				case (int)(ItemManager.ItemID.Pointx4):
				case (int)(ItemManager.ItemID.Pointx8):
					{
						_pointMultiplier.gameObject.SetActive(true);
						_pointMultiplier.sprite = ItemManager.Instance().ItemForID(itemIDs[i]).sprite;
					}
					break;
				case (int)(ItemManager.ItemID.Score10):
				case (int)(ItemManager.ItemID.Score30):
				case (int)(ItemManager.ItemID.Score50):
					{
						_scoreMultiplier.gameObject.SetActive(true);
						_scoreMultiplier.sprite = ItemManager.Instance().ItemForID(itemIDs[i]).sprite;
						
					}
					break;
				case (int)(ItemManager.ItemID.Insurance10):
				case (int)(ItemManager.ItemID.Insurance30):
				case (int)(ItemManager.ItemID.Insurance50):
					{
						_scoreInsurance.gameObject.SetActive(true);
						_scoreInsurance.sprite = ItemManager.Instance().ItemForID(itemIDs[i]).sprite;
					}
					break;
				}
			}
		}
		
	}
}
