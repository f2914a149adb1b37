using UnityEngine;

public class GameUpperLeftButton : MonoBehaviour {
    
    Animator _Anim;

	// Use this for initialization
	void Start () {
        _Anim = GetComponent<Animator>();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Uses the Animator cached in Start, so call this only after Start has run.
    /// </summary>
    public void ShowButton()
    {
        _Anim.SetBool("On", true);
    }

    public void HideButton()
    {
        _Anim.SetBool("On", false);
    }
}
