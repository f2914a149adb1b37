/*
 * Lets the player choose one purchased table as the active one. Clicking a purchased, inactive
 * table marks it active, clears the flag on each object in _tempOtherPurchased and has every one
 * of them refresh its display. Clicking an unpurchased table passes the click to the buy shortcut.
 */
using UnityEngine;

public class ActivateTableScript : MonoBehaviour {

    public GameObject _ActiveFrame;
    public GameObject _ActiveUI;
    private Animator _Anim;
    public bool _isActive;
    public bool _Purchased;
    public GameObject[] _tempOtherPurchased;
    

    public BuyButton _buyShortcut;




    // Use this for initialization
    void Start () {
        _Anim = GetComponent<Animator>();

        TableCheck();
	}



    private void OnMouseUpAsButton()
    {
        
        if (_Purchased && !_isActive)
        {
            _isActive = true;
            foreach (GameObject purchased in _tempOtherPurchased)
            {
                // The others must be refreshed here, because TableCheck runs only on Start and on
                // a click.
                purchased.GetComponent<ActivateTableScript>()._isActive = false;
                purchased.GetComponent<ActivateTableScript>().TableCheck();
            }
            TableCheck();
        }

        if (!_Purchased)
        {
            _buyShortcut.OnMouseUpAsButton();
        }

       
    }

    private void TableCheck()
    {
        if (_Purchased && _isActive)
        {
            _Anim.enabled = true;

            _ActiveUI.SetActive(false);
            _ActiveFrame.SetActive(true);
        }

        if (_Purchased && !_isActive)
        {
            _Anim.enabled = false;
            _ActiveUI.SetActive(true);
            _ActiveFrame.SetActive(false);
        }

        // An unpurchased table only hides its UI and leaves the animator and frame as they are.
        if (!_Purchased)
        {
            _ActiveUI.SetActive(false);
        }

    }


    // Update is called once per frame
    void Update () {
		
	}
}
