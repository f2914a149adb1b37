/*
 * Shows or hides the optional left (chat) button and the right button together, or the chat button
 * alone.
 */
using UnityEngine;

public class GameUpperButtons : MonoBehaviour {

    public GameUpperLeftButton _leftButton;
    public GameUpperRightButton _rightButton;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {


    }

    public void UpperButtonsOn()
    {
        // Only the left button is checked for presence; the right button is used without a check.
        if (_leftButton)
        {
            _leftButton.ShowButton();
        }
        _rightButton.ShowButton();
    }

    public void UpperButtonsOff()
    {
        if (_leftButton)
        {
            _leftButton.HideButton();
        }
        _rightButton.HideButton();
    }


    public void HideChatButton()
    {
        if (_leftButton)
        {
            _leftButton.HideButton();
        }
    }

    public void ShowChatButton()
    {
        if (_leftButton)
        {
            _leftButton.ShowButton();
        }
    }
}
