using UnityEngine;

public class SingleBtnScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void OnClick()
	{
		Debug.Log("Single player clicked");
	}
}
