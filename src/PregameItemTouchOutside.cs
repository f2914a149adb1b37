using UnityEngine;

[System.Obsolete("Use PregameItemOption instead")]
public class PregameItemTouchOutside : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseDown(){
		Debug.LogError ("This class is deprecated");
	}
}
