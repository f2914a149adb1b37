using UnityEngine;

/// <summary>
/// A vertical drag-scroll of its content between 0 and topLimit.
/// </summary>
public class AlrilioScrollView : MonoBehaviour
{
	public AlrilioScrollViewListener _listener;
	public float topLimit;

	public void RowMouseDown() { }
	public void RowMouseDrag() { }
}
