/*
 * Shows which pregame items are selected, with one badge per item category. Item ids are grouped
 * into four categories (timer, point multiplier, score multiplier and insurance), and each
 * category has its own sprite renderer. Selecting an item puts its sprite on that category's
 * renderer and shows it, so a later pick in the same category replaces the earlier one.
 * Deselecting hides the category's badge whichever item of that category is passed. Ids outside
 * these twelve are ignored by both methods.
 */
using UnityEngine;

public class UserPregameItems : MonoBehaviour
{
	public SpriteRenderer _timerRenderer;
	public SpriteRenderer _pointMultiplierRenderer;
	public SpriteRenderer _scoreMultiplierRenderer;
	public SpriteRenderer _scoreInsuranceRenderer;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void SelectPregameObject(PregameItemObject itemObject)
	{
		switch(itemObject.id)
		{
		case (int)ItemManager.ItemID.Time3:
		case (int)ItemManager.ItemID.Time5:
		case (int)ItemManager.ItemID.Time10:
			_timerRenderer.sprite = itemObject.sprite;
			_timerRenderer.gameObject.SetActive( true );
			break;
		case (int)ItemManager.ItemID.Pointx2:
		case (int)ItemManager.ItemID.Pointx4:
		case (int)ItemManager.ItemID.Pointx8:
			_pointMultiplierRenderer.sprite = itemObject.sprite;
			_pointMultiplierRenderer.gameObject.SetActive( true );
			break;
		case (int)ItemManager.ItemID.Score10:
		case (int)ItemManager.ItemID.Score30:
		case (int)ItemManager.ItemID.Score50:
			_scoreMultiplierRenderer.sprite = itemObject.sprite;
			_scoreMultiplierRenderer.gameObject.SetActive( true );
			break;
		case (int)ItemManager.ItemID.Insurance10:
		case (int)ItemManager.ItemID.Insurance30:
		case (int)ItemManager.ItemID.Insurance50:
			_scoreInsuranceRenderer.sprite = itemObject.sprite;
			_scoreInsuranceRenderer.gameObject.SetActive( true );
			break;
		}

	}

	/// <summary>
	/// Only the badge is hidden; its sprite stays in place until the next selection in that
	/// category overwrites it.
	/// </summary>
	public void DeselectPregameObject(PregameItemObject itemObject)
	{
		switch(itemObject.id)
		{
		case (int)ItemManager.ItemID.Time3:
		case (int)ItemManager.ItemID.Time5:
		case (int)ItemManager.ItemID.Time10:
			_timerRenderer.gameObject.SetActive( false );
			break;
		case (int)ItemManager.ItemID.Pointx2:
		case (int)ItemManager.ItemID.Pointx4:
		case (int)ItemManager.ItemID.Pointx8:
			_pointMultiplierRenderer.gameObject.SetActive( false );
			break;
		case (int)ItemManager.ItemID.Score10:
		case (int)ItemManager.ItemID.Score30:
		case (int)ItemManager.ItemID.Score50:
			_scoreMultiplierRenderer.gameObject.SetActive( false );
			break;
		case (int)ItemManager.ItemID.Insurance10:
		case (int)ItemManager.ItemID.Insurance30:
		case (int)ItemManager.ItemID.Insurance50:
			_scoreInsuranceRenderer.gameObject.SetActive( false );
			break;
		}
	}

	/// <summary>
	/// Hides all four badges at once, whether or not anything was selected.
	/// </summary>
	public void DeselectAllItems()
	{
		_timerRenderer.gameObject.SetActive( false );
		_pointMultiplierRenderer.gameObject.SetActive( false );
		_scoreMultiplierRenderer.gameObject.SetActive( false );
		_scoreInsuranceRenderer.gameObject.SetActive( false );
	}
}
