/*
 * Shows a countdown value as whole seconds on a text mesh, and starts or stops the countdown
 * animation by setting the Animator's "Off" bool.
 */
using UnityEngine;

public class CountDownScript : MonoBehaviour
{
	public TextMesh	_countDownMesh;
	private Animator _countDownAnim;
	
	// Use this for initialization
	void Start ()
	{
		_countDownAnim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void SetTimeLeft( float timeleft){
		// The int cast drops the fraction, so 4.9 seconds shows "4".
		_countDownMesh.text = ((int)timeleft).ToString();
		
	}
	
	public void StartCountDown()
	{
		// Fetches the Animator here too, in case this is called before Start has run.
		if( !_countDownAnim )
		{
			_countDownAnim = GetComponent<Animator>();
		}
		
		_countDownAnim.SetBool("Off", false);
	}
	
	public void StopCountDown()
	{
		if( _countDownAnim )
		{
			_countDownAnim.SetBool("Off", true);
		}
	}
}
