/*
 * Scrolling list of lobby tables that keeps at most six row objects alive and recycles them.
 * RefreshTable rebuilds the visible rows from _lobbyScene._tableInfos and sets the scroll view's
 * limit. Update watches this object's vertical offset and moves rows between currentRows and the
 * disposedRows pool as they scroll off one end and onto the other.
 */
using UnityEngine;
using System.Collections.Generic;

public class OpenTablesTable : MonoBehaviour {

	public LobbySceneScript _lobbyScene;
	public AlrilioScrollView _scrollView;
	public GameObject _rowPrefab;
	/// <summary>
	/// Index of the first table shown; currentRows holds rows for consecutive indexes starting
	/// here.
	/// </summary>
	private int currentTop = 0;
	public GameObject _emptyLabel;
	
	private List<GameObject> disposedRows = new List<GameObject>();
	private List<GameObject> currentRows = new List<GameObject>();
	private float rowHeight = 0.65f;
	private int numberOfVisibleRows = 6;
	
	// Use this for initialization
	void Start () {
		currentTop = 0;
		RefreshTable();
	}
	
	// Update is called once per frame
	void Update () {
		// The offset is compared in row units. Example: y = 1.4 gives 2.15, which is more than
		// currentTop + 1 when currentTop is 0. So topFinal is 2, two rows leave the front, and
		// rows for indexes 6 and 7 are appended if those tables exist.
		if(transform.localPosition.y/rowHeight > currentTop + 1){
			//Going down
			int topFinal = (int) (transform.localPosition.y/rowHeight);
			int count = topFinal - currentTop;
			for(int i = 0; i < count; i++){
				if(currentRows.Count > 0){
					GameObject row = currentRows[0];
					currentRows.RemoveAt(0);
					disposedRows.Add(row);
					currentTop++;
					
					int pos = currentTop + numberOfVisibleRows - 1;
					if(pos < _lobbyScene._tableInfos.Count){
						CreateRow(pos, false);
					}
				}
			}
			
		}else if(transform.localPosition.y/rowHeight < currentTop){
			//going up
			int topfinal = (int) (transform.localPosition.y/rowHeight);
			int count = currentTop - topfinal;
			for(int i = 0; i < count; i++){
				int pos = currentTop + numberOfVisibleRows - 1;
				if(pos >= _lobbyScene._tableInfos.Count){
					pos = _lobbyScene._tableInfos.Count-1;
				}
				
				// Scrolling up recycles the bottom row and builds the row just above the current
				// top. That row is inserted at the front so currentRows stays ordered.
				GameObject row = currentRows[currentRows.Count - 1];
				currentRows.RemoveAt(currentRows.Count-1);
				disposedRows.Add(row);
				currentTop--;  
				
				CreateRow(currentTop, true);	
			}
			currentTop = topfinal;
		}
	}
	
	public void RefreshTable(){
		//clear the table
		foreach(GameObject row in currentRows){
			row.SetActive(false);
			disposedRows.Add(row);
		}
			
		currentRows.Clear();

		transform.localPosition = Vector3.zero;
		currentTop = 0;
		
		//set it up
		for(int i = 0; i < _lobbyScene._tableInfos.Count; i++){
			if(i < numberOfVisibleRows){
				CreateRow(i, false);				
			}
		}
		
		// Scroll limit in world units: 10 tables give (10 - 6 + 0.5) * 0.65 = 2.925. With six or
		// fewer tables the limit is clamped to 0.
		float max = (_lobbyScene._tableInfos.Count - numberOfVisibleRows + 0.5f) * rowHeight;
		if(max < 0){
			_scrollView.topLimit = 0;
		}else{
			_scrollView.topLimit = max;
		}
		
		if(_lobbyScene._tableInfos.Count == 0){
			_emptyLabel.SetActive(true);
		}else{
			_emptyLabel.SetActive(false);
		}
	}
	
	private LobbyTableRow CreateRow(int rowIndex, bool top){
		GameObject row = null;
		
		// Pooled rows are reused first; a new row is instantiated under this object only when the
		// pool is empty.
		if(disposedRows.Count > 0){
			row = disposedRows[0];
			row.SetActive(true);
			disposedRows.RemoveAt(0);
		}else{
			row = (GameObject) Instantiate(_rowPrefab, Vector3.zero, Quaternion.identity);
			row.transform.parent = transform;
		}
		
		row.transform.localPosition = new Vector3(0, -rowIndex * rowHeight, 0);
		row.name = rowIndex + "TableRow";
		LobbyTableRow script = row.GetComponent<LobbyTableRow>();
		script.SetTable(_lobbyScene._tableInfos[rowIndex].tablename, _lobbyScene._tableInfos[rowIndex].players);
		
		// Even and odd rows share a colour but differ in alpha (88 versus 45 out of 255), which
		// gives striped rows.
		if(rowIndex%2 == 0){
			script.SetBackgroundColor(new Color(233f/255, 220f/255, 198f/255, 88f/255));
		}else{
			script.SetBackgroundColor(new Color(233f/255, 220f/255, 198f/255, 45f/255));
		}
		
		script._scrollView = _scrollView;
		
		if(top){
			currentRows.Insert(0, row);
		}else{
			currentRows.Add(row);
		}
		
		return script;
	}
}
