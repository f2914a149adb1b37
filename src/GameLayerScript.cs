/*
 * Slides the in-game layer in and out through the Animator's Enable flag, and shows or hides the
 * upper buttons. UpperButtonsOn and UpperButtonsOff are not called from this class.
 */
using UnityEngine;

public class GameLayerScript : MonoBehaviour {

    Animator _Anim;
    public GameUpperButtons _UpperButtons;

    bool showButtons = false;

	// Use this for initialization
	void Start () {
        _Anim = GetComponent<Animator>();
    }
	
	// Update is called once per frame
	void Update () {
	
	}
    
    public void CallInGameLayer()
    {
        showButtons = true;
        _Anim.SetBool("Enable", true);
    }
    
    public void HideInGameLayer()
    {
        showButtons = false;
        _Anim.SetBool("Enable", false);
    }

    void UpperButtonsOn()
    {
        // Buttons appear only after CallInGameLayer; hiding always goes through.
        if (showButtons)
        {
            _UpperButtons.UpperButtonsOn();
        }
    }

    void UpperButtonsOff()
    {
        _UpperButtons.UpperButtonsOff();
    }
}
