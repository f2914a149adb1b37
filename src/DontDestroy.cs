using UnityEngine;

public class DontDestroy : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{

	}

	void Awake()
	{
		// Marks the whole GameObject, so all its components survive scene loads.
		DontDestroyOnLoad(transform.gameObject);
	}

	// Update is called once per frame
	void Update()
	{
	}
}
