/*
 * A coin that plays one of three sounds through AudioManager, each with a random volume and pitch.
 * It reports its point value to the CoinFactory instance and destroys its own game object. Every
 * coin looks up one shared object by name and creates it when it is absent.
 */
using UnityEngine;

public class CoinScript : MonoBehaviour {
	
	public AudioClip _SoundClip;
	public AudioClip _SoundClip2;
	public AudioClip _SoundClip3;
	GameObject _AudioBucket;
	
	public float maxVol = 1;
	public float minVol = 0.8f;
	
	public float maxDis = 20f;
	public float minDis = 10f;
	
	public float _PitchLo = 1;
	public float _PitchHi = 1;
	
	
	public float maxVol2 = 1;
	public float minVol2 = 0.8f;
	
	public float _PitchLo2 = 1;
	public float _PitchHi2 = 1;
	
	
	public float maxVol3 = 1;
	public float minVol3 = 0.8f;
	
	public float _PitchLo3 = 1;
	public float _PitchHi3 = 1;
	
	/// <summary>
	/// Defaults to 1; CoinFactory overwrites it with the value the coin carries.
	/// </summary>
	public int _points = 1;
	
	void Awake ()
	{
		// The first coin creates the named object, and later coins find and reuse it.
		_AudioBucket = GameObject.Find("0AudioBucket");
		if ( _AudioBucket == null )
		{
			GameObject gd = new GameObject();
			gd.name = "0AudioBucket";
			_AudioBucket = gd;
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void TriggerSound1()
	{
		// Unity's bool check fails for a null or destroyed instance, so the sound is then skipped.
		if ( AudioManager.Instance() )
		{
			// Volume and pitch are drawn afresh on each play; with the default pitch range of 1 to
			// 1 the pitch stays 1.
			AudioManager.Instance().PlayCLipAtPointwPitch(this.gameObject,_SoundClip, this.transform.position, Random.Range(minVol,maxVol), Random.Range(_PitchLo,_PitchHi), maxDis, minDis);
		}
	}
	
	public void TriggerSound2()
	{
		if ( AudioManager.Instance() )
		{
		AudioManager.Instance().PlayCLipAtPointwPitch(this.gameObject,_SoundClip2, this.transform.position, Random.Range(minVol2,maxVol2), Random.Range(_PitchLo2,_PitchHi2), maxDis, minDis);
		}
	}
	
	public void TriggerSound3()
	{
		if ( AudioManager.Instance() )
		{
			AudioManager.Instance().PlayCLipAtPointwPitch(this.gameObject,_SoundClip3, this.transform.position, Random.Range(minVol3,maxVol3), Random.Range(_PitchLo3,_PitchHi3), maxDis, minDis);
		}
	}
	
	void CoinArrives()
	{
		if ( CoinFactory.Instance() )
		{
			// The factory passes these points on to the top bar's AddPoints.
			CoinFactory.Instance().CoinArrived(_points);
		}
	}
	
	void AnimationOver()
	{
		Destroy(this.gameObject);
	}
}
