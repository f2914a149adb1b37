/*
 * Keeps this object's x on the right edge of a localized text mesh's rendered bounds, and moves it
 * again whenever that text changes. If the target itself has a FollowText2D, this object also
 * follows the target's moves. After each move it raises its own textChangeHandler, so a chain of
 * followers moves together.
 */
using UnityEngine;

public class FollowText2D : MonoBehaviour {
	public SmartLocalization.AlrilioLocalizeTextMesh toRightOf;
    FollowText2D parent = null;

    public SmartLocalization.AlrilioLocalizeTextMesh.TextMeshChanged textChangeHandler = null;

	// Use this for initialization
	void Start () {
        toRightOf.textChangeHandler += this.Reposition;
        parent = toRightOf.GetComponent<FollowText2D>();
        if (parent != null)
        {
            // Subscribing to the target's follower event lets moves made further up the chain
            // reach this object.
            parent.textChangeHandler += this.Reposition;
        }
        Reposition(toRightOf.GetComponent<TextMesh>());
    }

    void OnDestroy()
    {
        // Removing the handlers stops the target from calling back into a destroyed object.
        toRightOf.textChangeHandler -= this.Reposition;
        if (parent != null)
        {
            parent.textChangeHandler -= this.Reposition;
        }
    }

    public void Reposition(TextMesh textMesh){
        Vector3 pos = transform.position;
        pos.x = textMesh.GetComponent<Renderer>().bounds.max.x;
        transform.position = pos;

        if (this.textChangeHandler != null)
        {
            // Passing its own TextMesh lets the next follower measure this object's bounds.
            this.textChangeHandler(this.GetComponent<TextMesh>());
        }
    }
}
