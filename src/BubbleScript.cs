using UnityEngine;

public class BubbleScript : MonoBehaviour {
	
	public TextMesh _textMesh;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetText( string message )
	{
		_textMesh.text = message;
	}
	
	/// <summary>
	/// Deactivating the object also stops its scripts.
	/// </summary>
	public void Hide()
	{
		gameObject.SetActive(false);
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
	}
	
	/// <summary>
	/// The text is set before activation, so the bubble never appears with the old message.
	/// </summary>
	public void Show( string message )
	{
		SetText( message );
		Show();
	}
}
