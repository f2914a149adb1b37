using UnityEngine;

public class GameUpperRightButton : MonoBehaviour {

    Animator _Anim;

    // Use this for initialization
    void Start()
    {
        _Anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Drives the "On" Animator bool. Valid only after Start has cached the Animator.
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
