/*
 * One lobby list row that shows a table name and "players / 4". It forwards presses and drags to
 * the shared scroll view and joins its table when released.
 */
using UnityEngine;
using System;

public class LobbyTableRow : MonoBehaviour {
	
	public AlrilioScrollView _scrollView;
	public SpriteRenderer background;
	public TextMesh tablenameMesh;
	public TextMesh seatMesh;
	
	private float downy, upy;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnMouseDown(){
		
		downy = Input.mousePosition.y;
		_scrollView.RowMouseDown();
	}
	
	void OnMouseDrag(){
		_scrollView.RowMouseDrag();
	}
	
	public void SetTable(string tablename, int players){
		tablenameMesh.text = tablename;
		seatMesh.text = players + " / 4";
	}

	/// <summary>
	/// A release counts as a tap only if the pointer moved less than 5 pixels vertically since the
	/// press; otherwise it was a scroll and is ignored. The displayed text is the table name passed
	/// to JoinTable.
	/// </summary>
	void OnMouseUpAsButton(){
		
		upy = Input.mousePosition.y;
		
		if(Math.Abs(upy-downy) < 5){
			Debug.Log("Clicked on tablename " + tablenameMesh.text);
			Big2PhotonClient.Instance().JoinTable(tablenameMesh.text);
		}else{
			Debug.Log("ignore because moved = " + Math.Abs(upy-downy));
		}
		
	}
	
	public void SetBackgroundColor(Color color){
		background.color = color;
	}
}
