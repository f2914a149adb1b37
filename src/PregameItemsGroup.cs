/*
 * Keeps at most one option in the group selected and reports every select and deselect to the
 * user's player info on the score card. The power-ups panel later reads or consumes the selected
 * option.
 */
using UnityEngine;

public class PregameItemsGroup : MonoBehaviour {

	public PregameItemOption[] options;

	PregameItemOption _selectedOption;

	public ScoreCardScript _scoreCard;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Options refresh first, which can deselect empty ones. Any option still marked selected is
	/// then reselected so its neighbours and the player info match it.
	/// </summary>
	public void Refresh(){
		foreach (PregameItemOption option in options) {
			option.Refresh();
		}
		foreach (PregameItemOption option in options) {
			if (option.isSelected()) {
				SelectItem (option);
			}
		}
	}

	/// <summary>
	/// Tells the player info to drop every option, not only the selected one.
	/// </summary>
	public void DeselectAllInGroup(){
		foreach (PregameItemOption option in options) {
			option.SetSelected(false);
			_scoreCard.getUserPlayerInfo().DeselectPregameItem(option);
		}
		_selectedOption = null;
	}

	public void SelectItem( PregameItemOption option ){
		foreach (PregameItemOption item in options) {
			if ( item == option ){
				item.SetSelected(true);
			}else{
				item.SetSelected(false);
			}
		}
		_selectedOption = option;

		_scoreCard.getUserPlayerInfo ().SelectPregameItem (option._itemID);
	}
	
	public void DeselectItem( PregameItemOption option ){
		option.SetSelected (false);
		if (_selectedOption == option) {
			_selectedOption = null;
		}
		_scoreCard.getUserPlayerInfo().DeselectPregameItem (option);
	}

	public PregameItemOption GetSelectedItem(){
		return _selectedOption;
	}

	public void ConsumeSelectedItem(){
		if (_selectedOption != null) {
			Debug.Log("consuming "+_selectedOption._itemID);
			_selectedOption.Consume();
		}
	}
}
