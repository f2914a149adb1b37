/*
 * Controls the slide-up power-ups panel. ShowPanel and HidePanel set the animator's Appear flag
 * and the _PanelisUp state the pull-up button checks. The other methods pass each request to every
 * item group to refresh, deselect, collect or consume that group's single selection. The panel
 * refreshes on enable and on every inventory change from ItemManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerUpsPanelScript : MonoBehaviour {

	Animator _animator;

	public bool _PanelisUp = false;

	public PregameItemsGroup[] _groups;

	// Use this for initialization
	void Start () {
		_animator = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnDisable() {
		ItemManager.Instance()._inventoryChangeHandler -= Refresh;
	}

	void OnEnable() {
		ItemManager.Instance()._inventoryChangeHandler += Refresh;
		Refresh ();
	}

	public void ShowPanel(){
		_animator.SetBool("Appear", true);
		_PanelisUp = true;
	}

	public void HidePanel(){
		_animator.SetBool("Appear", false);
		_PanelisUp = false;
	}

	public void Refresh(){
		foreach (PregameItemsGroup group in _groups) {
			group.Refresh();
		}
	}

	public void DeselectAll(){
		foreach (PregameItemsGroup group in _groups) {
			group.DeselectAllInGroup();
		}
	}

	/// <summary>
	/// Returns at most one ID per group, in group order. Groups with nothing selected add nothing,
	/// so the array can be empty.
	/// </summary>
	public int[] GetSelectedItems(){
		List<int> selectedItems = new List<int> ();
		foreach (PregameItemsGroup group in _groups) {
			PregameItemOption selected = group.GetSelectedItem();
			if ( selected != null )
				selectedItems.Add (selected._itemID);
		}
		return selectedItems.ToArray ();
	}

	public void ConsumeSelectedItems(){
		foreach (PregameItemsGroup group in _groups) {
			group.ConsumeSelectedItem();
		}
	}
}
