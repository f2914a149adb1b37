/*
 * Darkens every sprite under the table hand and the second player's hand when it starts, then
 * restores them to white when AnimationOver runs. A click only sets the animator's Off bool. The
 * Off methods brighten the arrays that the On methods filled, so each On method must run first.
 */
using UnityEngine;

public class AchievementDimScript : MonoBehaviour {

	public GameObject _TableCards;
	public GameObject _P2Cards;

	public SpriteRenderer[] _SRenderers;
	public SpriteRenderer[] _S2Renderers;
    public Animator _anim;




    // Use this for initialization
    void Start () {
		_anim = gameObject.GetComponent<Animator> ();
		_TableCards = GameObject.Find ("5TableHAND");
		_P2Cards = GameObject.Find ("Player2HAND");
		TableDimmerOn ();
		P2DimmerOn ();

    }

    // Update is called once per frame
    void Update () {
		
	}

	public void P2DimmerOn() {
		if (_P2Cards)
        {
            // The renderers are cached so that P2DimmerOff later brightens exactly this set.
            _S2Renderers = _P2Cards.GetComponentsInChildren<SpriteRenderer>();

			foreach (SpriteRenderer SR in _S2Renderers) {
				// A sprite's colour multiplies its texture, so 0.15 on each channel gives 15%
				// brightness at full opacity.
				SR.color = new Color(0.15f, 0.15f, 0.15f, 1.0f);

			}
        }
		

		
	}
	public void P2DimmerOff() {
		foreach (SpriteRenderer SR in _S2Renderers) {

			SR.color = new Color(1f, 1f, 1f, 1.0f);

		}
	}

	public void TableDimmerOn() {
        if (_TableCards)
        {
            _SRenderers = _TableCards.GetComponentsInChildren<SpriteRenderer>();
            
            foreach (SpriteRenderer SR in _SRenderers)
            {
                SR.color = new Color(0.15f, 0.15f, 0.15f, 1.0f);
            }
        }
		
	}
	public void TableDimmerOff() {
		foreach (SpriteRenderer SR in _SRenderers) {
			
			SR.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

		}
	}

	public void OnMouseDown () {
        _anim.SetBool("Off", true);
        
		
	}
	public void AnimationOver()
    {
		Debug.Log ("animation over !! " + _anim.GetBool ("Off"));
		P2DimmerOff ();
		TableDimmerOff ();

	}


}
