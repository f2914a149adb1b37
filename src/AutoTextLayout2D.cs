using UnityEngine;

/// <summary>
/// Placeholder component: Start and Update both have empty bodies.
/// </summary>
public class AutoTextLayout2D : MonoBehaviour
{
	void Start()
	{

	}
	
	void Update()
	{
	}
}
