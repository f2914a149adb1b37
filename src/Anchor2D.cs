/*
 * Places this object's x at the left or right edge of the main orthographic camera's view, shifted
 * by xoffset, and keeps its y and z. With no delay it is placed once in Start. With a positive
 * delayBy it is placed by a coroutine after a zero wait and again by a second coroutine after
 * delayBy seconds.
 */
using UnityEngine;
using System.Collections;

public class Anchor2D : MonoBehaviour {
	
	public enum AnchorTo{
			Left,
			Right
	}
	public AnchorTo achor;
	public float xoffset = 0;
	public float delayBy = 0;

	
	void Start()
	{
        
        if (delayBy > 0)
        {
            // Two placements run: one after a zero-second wait and one after delayBy seconds. Each
            // reads the camera and screen size at the moment it runs.
            StartCoroutine( delayAnchor(0) );
			StartCoroutine( delayAnchor(delayBy) );
		}
        else 
        {
			// Half the visible width is orthographicSize times the aspect ratio; size 5 on a
			// 1920x1080 screen gives 5*1920/1080 ≈ 8.89. The edge is measured from world x 0, not
			// from the camera's position.
			float horzExtent = Camera.main.orthographicSize * Screen.width / Screen.height;
			Vector3 pos = transform.position;
			switch (achor)
                {
				case AnchorTo.Left:  transform.position = new Vector3( -horzExtent+xoffset, pos.y, pos.z );break;
				case AnchorTo.Right: transform.position = new Vector3(  horzExtent+xoffset, pos.y, pos.z );break;
			}
		}
        
    }

    public IEnumerator delayAnchor(float delay)
    {
        
        yield return new WaitForSeconds(delay);
        float horzExtent = Camera.main.orthographicSize * Screen.width / Screen.height;
        Vector3 pos = transform.position;
        switch (achor) {
            case AnchorTo.Left:  transform.position = new Vector3( -horzExtent+xoffset, pos.y, pos.z ); break;
			case AnchorTo.Right: transform.position = new Vector3(  horzExtent+xoffset, pos.y, pos.z ); break;
		}
    }
}
