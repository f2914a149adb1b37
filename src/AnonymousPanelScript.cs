using UnityEngine;

public class AnonymousPanelScript : MonoBehaviour {

	public TextMesh usernameMesh;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// The alias is reread each time the panel is enabled.
	/// </summary>
	void OnEnable(){
		usernameMesh.text = Big2PhotonClient.Instance()._alias;
	}
}
