using UnityEngine;

/// <summary>
/// A vertical drag-scroll of its content between 0 and topLimit. The rows forward their mouse down
/// and drag; the content follows the mouse and the listener hears each move.
/// </summary>
public class AlrilioScrollView : MonoBehaviour
{
	public AlrilioScrollViewListener _listener;
	public Transform _content;
	public float topLimit;

	private float _lastY;

	public void RowMouseDown() {
		_lastY = Input.mousePosition.y;
	}

	public void RowMouseDrag() {
		// Screen pixels to world units for the orthographic camera.
		float y = Input.mousePosition.y;
		float dy = (y - _lastY) * 2 * Camera.main.orthographicSize / Camera.main.pixelHeight;
		_lastY = y;
		Vector3 p = _content.localPosition;
		_content.localPosition = new Vector3(p.x, System.Math.Min(System.Math.Max(p.y + dy, 0), topLimit), p.z);
		if (_listener) _listener.ScrollViewMoved(_content);
	}
}
