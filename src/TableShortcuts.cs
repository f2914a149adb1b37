/*
 * Turns taps and swipes on the table into commands on userPlayer. OnMouseDown records where the
 * press started; OnMouseUp checks for a double tap and then for a swipe.
 */
using UnityEngine;

public class TableShortcuts : MonoBehaviour {

	Vector2 firstPressPos;
	Vector2 secondPressPos;
	Vector2 currentSwipe;

	float lastTapTime = 0;
	float doubleClickDelay = 0.2f;

	public UserGamePlayer userPlayer;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseUp()
	{
		// Two releases within 0.2 seconds count as a double tap, and the swipe checks below still
		// run afterwards.
		if(Time.time < (lastTapTime + doubleClickDelay))
		{
			DoubleClick();
		}
		else
		{
			lastTapTime = Time.time;
		}
		secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		
		currentSwipe = new Vector2(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
		
		// A move shorter than a tenth of the screen width is not a swipe; on a 1080-pixel-wide
		// screen that is 108 pixels.
		if(currentSwipe.magnitude < Screen.width/10f)
			return;
		currentSwipe.Normalize();
		
		// For the normalised vector, |x| < 0.5 means within 30° of vertical. Diagonals between 30°
		// and 60° trigger no command.
		if(currentSwipe.y > 0  && currentSwipe.x > -0.5f && currentSwipe.x < 0.5f)
		{
			userPlayer.SelectNextAvailable();
		}
		if(currentSwipe.y < 0  && currentSwipe.x > -0.5f && currentSwipe.x < 0.5f)
		{
			userPlayer.DeselectAll();
		}
		if(currentSwipe.x < 0  && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f)
		{
			userPlayer.UpdateLocks();
		}
		if(currentSwipe.x > 0  && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f)
		{
			userPlayer.ToggleSort();
		}
	}

	void OnMouseDown()
	{
		firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
	}
	void DoubleClick()
	{
		// Acts only on the player's turn, and only when no move has already been attempted.
		if(userPlayer.IsMyTurn () && !userPlayer.AttemptedMove())
		{
			userPlayer.DeselectAll ();
			userPlayer.SendMove();
		}
	}
}
