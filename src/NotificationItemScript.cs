/*
 * Shows one notification item. SetTitleMessage activates it and fills both text meshes.
 * SetTransparency gives the sprite and both texts the same white colour with the given alpha,
 * using the renderer that Start caches.
 */
using UnityEngine;

public class NotificationItemScript : MonoBehaviour {


	private SpriteRenderer _renderer;

	public TextMesh _title;
	public TextMesh _message;

	// Use this for initialization
	void Start () {
		_renderer = (SpriteRenderer)gameObject.GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetTitleMessage(string title, string message){
		gameObject.SetActive (true);
		_title.text = title;
		_message.text = message;
	}

	public void SetTransparency(float percentage){
		Color color = new Color(1f, 1f, 1f, percentage);
		_renderer.color = color;
		
		_title.color = color;
		_message.color = color;
	}
}
