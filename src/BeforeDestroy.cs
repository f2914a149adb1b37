using UnityEngine;

public class BeforeDestroy : MonoBehaviour
{
	void Start()
	{
		Debug.LogError ("WHAT ???");
	}

	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// Logged as an error so it stands out in the console.
	/// </summary>
	void OnDestroy()
	{
		Debug.LogError ("I AM BEING DESTROYED!!!");
	}
}
