/*
 * A one-button IMGUI harness that calls ShowIWin on the win animation with fixed sample arguments
 * for the user's player.
 */
using UnityEngine;


public class TestWinLose : MonoBehaviour
{ 
    public TheyWinAnimationEvent winAnimation;

    public GamePlayer userGamePlayer;

	void Start () {
	    
	}
	
	void Update () {
           
	}


  void OnGUI()
   {
       if (GUI.Button(new Rect(10, 70, 150, 30), "Show I Win"))
       {
           winAnimation.ShowIWin(userGamePlayer, new int[] { 0, 1, 2 }, 123, 456, new int[]{}, 1.3f, 4);
       }
   }
}
