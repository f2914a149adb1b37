using UnityEngine;

public class InHandScript : MonoBehaviour {
	
	Animator _anim;
	string lastCalled;
	// Use this for initialization
	void Start () {
		_anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Both methods drive the "HIT" Animator bool and require Start to have run.
	/// </summary>
	public void CardsOff()
	{
		lastCalled = "OFF!!!!";
		_anim.SetBool("HIT", false);
	}
	public void CardsOn()
	{
		lastCalled = "ON####";
		_anim.SetBool("HIT", true);
	}
}
