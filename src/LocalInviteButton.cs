using UnityEngine;

/// <summary>
/// Empty placeholder; Start and Update do nothing, so attaching it adds no behaviour.
/// </summary>
public class LocalInviteButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}//end of class
