using UnityEngine;

/// <summary>
/// Shows one icon slot per item kind. The S, M and L sizes of a kind share a slot.
/// </summary>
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
	
	public void ResetItems()
	{
		_timeExtension.gameObject.SetActive(false);
		_pointMultiplier.gameObject.SetActive(false);
		_scoreMultiplier.gameObject.SetActive(false);
		_scoreInsurance.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// All slots are hidden first, so only the IDs passed now stay visible. A null array leaves all
	/// of them hidden.
	/// </summary>
	public void SetUsingItems(int[] itemIDs)
	{
		_timeExtension.gameObject.SetActive(false);
		_pointMultiplier.gameObject.SetActive(false);
		_scoreMultiplier.gameObject.SetActive(false);
		_scoreInsurance.gameObject.SetActive(false);
		
		if ( itemIDs != null )
		{
			for ( int i = 0; i < itemIDs.Length; ++i )
			{
				// Unknown IDs are ignored. When two IDs fall in the same slot, the later one's
				// sprite wins.
				switch (itemIDs[i]) 
				{
				case (int)(ItemType.LongTimerS):
				case (int)(ItemType.LongTimerM):
				case (int)(ItemType.LongTimerL):
					{
						_timeExtension.gameObject.SetActive(true);
						// ItemForID must return an item for every type listed in these cases.
						_timeExtension.sprite = ItemManager.Instance().ItemForID(itemIDs[i]).sprite;
					}
					break;
				case (int)(ItemType.PointMultiPlierS):
				case (int)(ItemType.PointMultiPlierM):
				case (int)(ItemType.PointMultiPlierL):
					{
						_pointMultiplier.gameObject.SetActive(true);
						_pointMultiplier.sprite = ItemManager.Instance().ItemForID(itemIDs[i]).sprite;
					}
					break;
				case (int)(ItemType.ScoreMultiPlierS):
				case (int)(ItemType.ScoreMultiPlierM):
				case (int)(ItemType.ScoreMultiPlierL):
					{
						_scoreMultiplier.gameObject.SetActive(true);
						_scoreMultiplier.sprite = ItemManager.Instance().ItemForID(itemIDs[i]).sprite;
						
					}
					break;
				case (int)(ItemType.ScoreInsuranceS):
				case (int)(ItemType.ScoreInsuranceM):
				case (int)(ItemType.ScoreInsuranceL):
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
