/*
 * Switches a target object on or off after a delay: StartTimer starts a coroutine that waits Timer
 * seconds, then calls TurnOff, TurnOn or both as the flags say, and each of those sets the
 * target's active state and its Animator's HIT bool together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;




public class ANIM_EVENT : MonoBehaviour {

	public GameObject _TargetObject;
	Animator anim;
	public bool _TurnOff;
	public bool _TurnOn;



	public float Timer = 3f;

	// Use this for initialization
	void Start () {

		anim = GetComponent<Animator> ();
		// Unless _TurnOff is set, the target starts hidden so that a later TurnOn can reveal it.
		if (_TurnOff) {
			
		} else {
			_TargetObject.SetActive (false);
		}
	}

	// Update is called once per frame
	void Update () {



	}



	public void StartTimer()
	{
		print ("TIMER JUST Starting " + Time.time);
		// StartCoroutine returns at once, so the next print runs before the wait ends.
		StartCoroutine (WaitAndPrint(Timer));
		print ("Before WaitAndPrint Finishes " + Time.time);
	}

	IEnumerator WaitAndPrint(float WaitTime) {
		yield return new WaitForSeconds(WaitTime);
		//..this code will be delayed by WaitTime seconds.
		//Wait for x seconds
		if (_TurnOff) {
			TurnOff ();
		}
		if (_TurnOn) {
			TurnOn ();
		}
		print("WaitAndPrint " + Time.time);
	}



	void reset()
	{
		anim.SetBool("HIT", false);
		anim.SetBool("TOGGLE", false);
	}

	public void TurnOn()
	{
		_TargetObject.SetActive (true);				
		_TargetObject.GetComponent<Animator>().SetBool("HIT", true);




	}
	public void TurnOff()
	{		
		_TargetObject.SetActive (false);
		_TargetObject.GetComponent<Animator>().SetBool("HIT", false);

	}

	public void ResetWin()
	{
		_TurnOn = true;

	}





}
