using UnityEngine;

public class SpinnerScript : MonoBehaviour {

	float angle = 0;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Turns at 300 degrees per second, negative so it spins clockwise; at 60 fps that is 5
		// degrees per frame.
		angle += Time.deltaTime *-300;
		transform.localEulerAngles = new Vector3(0, 0, angle);
	}

}
