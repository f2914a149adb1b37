using UnityEngine;

/// <summary>
/// Hears every move of an AlrilioScrollView's content.
/// </summary>
public abstract class AlrilioScrollViewListener : MonoBehaviour
{
	public abstract void ScrollViewMoved(Transform t);
}
