using UnityEngine;

public class RandomCardAnimScript : MonoBehaviour {

    private Animator _CardAnim;
    public int _RandomF;

    private void OnEnable()
    {
        // Cached once, but OnEnable rerolls on every re-enable.
        if (_CardAnim == null)
        {
            _CardAnim = GetComponent<Animator>();
        }
        Randomize();
    }

    private void OnDisable()
    {
        
    }
    // Use this for initialization
    private void Start () {

    }
	
	// Update is called once per frame
	private void Update () {
		
	}

    public void Randomize()
    {   //this OnEnable() when seen in game (Prevents repeating sound)
        // Integer Random.Range excludes the upper bound, so Amount is 1 to 10.
        _RandomF = Random.Range(1, 11);
        _CardAnim.SetInteger("Amount", _RandomF);
    }
}
