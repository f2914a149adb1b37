/*
 * Keeps this object's x on the left edge of a localized text mesh's rendered bounds. It moves
 * again on each text change and stops listening when destroyed.
 */
using UnityEngine;

public class TextAlignLeft : MonoBehaviour {
	public SmartLocalization.AlrilioLocalizeTextMesh leftAlignTo;
	
	// Use this for initialization
	void Start () {
		leftAlignTo.textChangeHandler += this.Reposition;
		Reposition(leftAlignTo.GetComponent<TextMesh>());
	}

    void OnDestroy()
    {
        leftAlignTo.textChangeHandler -= this.Reposition;
    }
	
	// Update is called once per frame
	void Update () {
	}

	public void Reposition(TextMesh textMesh){
		Vector3 pos = transform.position;
        // Only x moves; y and z stay as they are.
        pos.x = textMesh.GetComponent<Renderer>().bounds.min.x;
		transform.position = pos;
	}
}
