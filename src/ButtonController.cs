using UnityEngine;

public class ButtonController : MonoBehaviour {
	
	public PlayButton _PlayButton;
	public PassButton _PassButton;
	
	// Use this for initialization
	void Start () {
		// Both buttons start disabled until Activate is called.
		DeActivate();
	}
	
	void wake()
	{
		
	}
	
	public void Activate()
	{
		_PlayButton.ActivateButton();
		_PassButton.ActivateButton();
	}
	
	public void DeActivate()
	{
		_PlayButton.DeActivateButton();
		_PassButton.DeActivateButton();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
