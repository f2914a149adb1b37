/*
 * Punches the C1 camera object with iTween, moving it in y and turning it about z, each frame that
 * _Shake is true. After 0.25 seconds a coroutine sets reset, and Update then eases C1 back toward
 * the pose captured in Start. The shake amounts are drawn at random once, in Start, so every hit
 * uses the same pair. WinnerOn and WinnerOff switch the Animator's WINNER flag.
 */
using UnityEngine;
using System.Collections;

public class Cam_FX : MonoBehaviour {
	
	public GameObject C1;
	
	public float pShake;
	public float maxPShake = 0.1f;
	public float minPShake;
	
	public float POSTime = 1f;
	
	
	public float rShake = 1.0f;
	public float maxRShake = 3f;
	public float minRShake = 0;
	
	public float ROTTime = 1f;
	
	
	public bool _Shake;
	public bool reset;

	public Vector3 startPOS;
	public Vector3 startROT;

	public PlaySound _SFX;
	
	Animator _Anim;
	
	// Use this for initialization
	void Start () 
	{
		_SFX = GetComponent<PlaySound>();
		startPOS = C1.transform.position;
		startROT = C1.transform.localEulerAngles;
		reset = false;
		// The amounts are chosen once here, not for each hit.
		pShake = Random.Range(minPShake, maxPShake);
		rShake = Random.Range(minRShake, maxRShake);
		_Anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// _Shake is not cleared here, so while it stays true a new punch and a new coroutine start
		// every frame.
		if (_Shake)
		{
			targetHit();
			Debug.Log("CAM SHOOK!");
		}
		ResetCAM();
	}
	
	void targetHit()
	{
		reset = false;
		StartCoroutine("CamShake");
		iTween.PunchPosition(C1, iTween.Hash("y",pShake,"easeType", "easeInOutQuad", "loopType", "none", "delay",0f, "time",POSTime));
		iTween.PunchRotation(C1, iTween.Hash("z",rShake,"easeType", "easeInOutQuad", "loopType", "none", "delay",0f, "time",ROTTime));
	}
	
	public void ResetCAM()
	{
		if (reset)
		{
			// Each frame this moves 2*deltaTime of the remaining gap; at 60 fps that is about
			// 3.3%. It reads the world position but writes the local one.
			C1.transform.localPosition = Vector3.Lerp(C1.transform.position, startPOS, Time.deltaTime*2);
			// With t = 1 the rotation snaps straight back to startROT.
			C1.transform.localEulerAngles = Vector3.Lerp(C1.transform.localEulerAngles, startROT, 1);
		}
	}
	
	IEnumerator CamShake()
	{
		yield return new WaitForSeconds(0.25f);
		reset = true;
	}

    void PlaySound()
    {
        _SFX.TriggerSound();
    }

    public void WinnerOn()
    {
        _Anim.SetBool("WINNER", true);
    }

    public void WinnerOff()
    {
        _Anim.SetBool("WINNER", false);
    }
}
