using UnityEngine;

public class CardManager_old : MonoBehaviour {

	private static CardManager_old instance;
	/// <summary>
	/// Indexed by card value.
	/// </summary>
	public GameObject[] cardPrefabs;
	public GameObject passPrefab;

	public const float CardWidth = 380f;
	
	// Use this for initialization
	void Start () {
		// Instance() returns null until this Start has run.
		instance = this;
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public static CardManager_old Instance()
	{
		return instance;
	}

}
