using UnityEngine;

public class CatchDisable : MonoBehaviour 
{
	/// <summary>
	/// Runs on every disable, including just before the object is destroyed.
	/// </summary>
	void OnDisable()
	{
		Debug.LogError ("Who disabled me???? " + gameObject.name);
	}
}
