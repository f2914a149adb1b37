/*
 * On-screen view of one CardObject. It copies the card's selected flag into the Animator's
 * "selected" and "fastSelect" parameters, and toggles selection when the card is clicked. The
 * CardObject is the instance the caller passed in, so selection changed here is seen through the
 * caller's references.
 */
using UnityEngine;

public class CardObjectUI : MonoBehaviour {

	private CardObject _card;
	public SpriteRenderer _cardRenderer;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Must run before the getters, which read _card. A selected card is raised 0.3 at once;
	/// otherwise the card is reset to its base position and notSelected fires.
	/// </summary>
	public void setCard (CardObject card)
	{
		_card = card;
		if (card.selected)
        {
            _cardRenderer.transform.localPosition = new Vector3(0, 0.3f, 0);
            GetComponent<Animator>().SetBool("fastSelect", true);
            GetComponent<Animator>().SetBool("selected", true);
        }
		else{
            _cardRenderer.transform.localPosition = new Vector3(0,0,0);
            GetComponent<Animator>().SetBool("fastSelect", false);
			GetComponent<Animator>().SetBool("selected",false);
            GetComponent<Animator>().SetTrigger("notSelected");
        }
	}

	public int getCardValue()
	{
		return _card.cardValue;
	}

	public bool isLocked()
	{
		return _card.cardlock;
	}

	public void Select()
	{
		_card.selected = true;
		GetComponent<Animator>().SetBool("selected",true);
	}

	public void deselect()
	{
        _card.selected = false;
        GetComponent<Animator>().SetBool("fastSelect", false);
		GetComponent<Animator>().SetBool("selected",false);
        GetComponent<Animator>().SetTrigger("notSelected");
	}

	public void setSprite(Sprite sprite)
	{
		_cardRenderer.sprite = sprite;
	}

	public void enableAnimation()
	{
		GetComponent<Animator>().enabled = true;
	}

	void OnMouseOver()
	{
	}

	void OnMouseExit()
	{
	}

	void OnMouseDown()
	{
	}

	/// <summary>
	/// Clears fastSelect, toggles the shared model, then copies the new state into the animator.
	/// </summary>
	void OnMouseUp()
	{
        GetComponent<Animator>().SetBool("fastSelect",false);
        _card.Toggle();
		if(_card.selected){
			GetComponent<Animator>().SetBool("selected",true);
		}
		else
		{
            GetComponent<Animator>().SetBool("selected",false);
		}
	}
}
