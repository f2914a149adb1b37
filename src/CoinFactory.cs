/*
 * Spawns coin prefabs at random points inside an offset box and forwards arriving coin points to
 * the top bar. Calls to CreateCoin add to one pending count. The first call made while nothing is
 * pending starts a coroutine that spawns one 1-point coin every _CoinGenSpeed seconds.
 * FinishGeneratingCoin empties the rest of the count into a single coin.
 */
using UnityEngine;
using System.Collections;

public class CoinFactory : MonoBehaviour 
{

	public GameObject coinPrefab;
	public TopBarScript _topBar;
	
	public int coinToCreate;
	
	public float _XOffsetRight;
	public float _XOffsetLeft;
	
	public float _YOffsetUp;
	public float _YOffsetDown;
	
	public float _CoinGenSpeed = 0.1f;
	
	/// <summary>
	/// Awake sets this, so the last CoinFactory to wake is the one returned.
	/// </summary>
	static CoinFactory instance = null;
	public static CoinFactory Instance()
	{
		return instance;
	}

	void Awake ()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	void OnGUI()
	{
		
	}
	
	IEnumerator CreateCoins()
	{
		while ( coinToCreate > 0 )
		{
			GenerateCoin(1);
			coinToCreate--;
			yield return new WaitForSeconds(_CoinGenSpeed);
		}
	}
	
	public void FinishGeneratingCoin()
	{
		if ( coinToCreate > 0 )
		{
			// The remaining count becomes one coin; with 4 pending, one coin worth 4 points is
			// spawned. The running coroutine then sees 0 and stops.
			GenerateCoin(coinToCreate);
			coinToCreate = 0;
		}
	}
	
	void GenerateCoin(int value)
	{
		CoinScript coin = GameObject.Instantiate(coinPrefab).GetComponent<CoinScript>();
		coin.transform.parent = transform;
		coin.transform.localScale = new Vector3(2f,2f,2f);
		coin._points = value;
		// The position is set in world space after parenting, with z fixed at 0.
		coin.transform.position = new Vector3( Random.Range(_XOffsetLeft, _XOffsetRight), Random.Range(_YOffsetUp,_YOffsetDown), 0);
	}
	
	public void CreateCoin(int howmany)
	{
		coinToCreate += howmany;
		// The count equals howmany only when nothing was pending before. With 3 pending,
		// CreateCoin(2) gives 5 and starts no second coroutine.
		if ( coinToCreate == howmany )
		{
			StartCoroutine( CreateCoins() );
		}
	}
	
	public void CoinArrived(int points)
	{
		_topBar.AddPoints(points);
	}
}
