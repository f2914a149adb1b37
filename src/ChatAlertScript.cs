using UnityEngine;

public class ChatAlertScript : MonoBehaviour {

	private Animator _Anim;

	
	// Use this for initialization
	void Start () {
		_Anim = GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Needs Start to have run, since _Anim is fetched there.
	/// </summary>
	public void StartBlinking(){
		_Anim.SetTrigger ("blink");
	}
}
