/*
 * Shows the logged-in player's picture, alias and score figures, read from Big2PhotonClient.
 * OnEnable copies the current values and subscribes to image and alias changes, and OnDisable
 * unsubscribes, so updates arrive only while the panel is enabled. The activate button shows only
 * for unactivated accounts.
 */
using UnityEngine;

public class LogoutPanelScript : MonoBehaviour {
	
	public AlertPanel _alertPanel;
	public Big2PhotonClient _big2Client;
	
	public SpriteRenderer imageRenderer;
	
	public ActivateBtnScript _activateBtn;
	
	public TextMesh usernameTextMesh;
	
	public TextMesh scoreTextMesh;
	public TextMesh playedTextMesh;
	public TextMesh averageTextMesh;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnDisable() {
		_big2Client._imageHandler -= ImageDownloaded;
		_big2Client._aliasHandler -= AliasChanged;
	}
	
	void OnEnable() {
		_big2Client._imageHandler += ImageDownloaded;
		_big2Client._aliasHandler += AliasChanged;
		imageRenderer.sprite = _big2Client._imageSprite;
		usernameTextMesh.text = _big2Client._alias;
		RefreshScore();
		
		_activateBtn.gameObject.SetActive(!_big2Client._activated);
	}
	
	public void AliasChanged() {
		usernameTextMesh.text = _big2Client._alias;
	}
	
	public void ImageDownloaded() {
		imageRenderer.sprite = _big2Client._imageSprite;
	}
	
	/// <summary>
	/// Public so the displayed figures can be refreshed; the average is score divided by games
	/// played.
	/// </summary>
	public void RefreshScore() {
		scoreTextMesh.text = _big2Client._score.ToString();
		playedTextMesh.text = _big2Client._played.ToString();
		// Zero games shows "0" instead of dividing by zero. A score of 30 over 12 games shows 2.5.
		if (_big2Client._played == 0) averageTextMesh.text = "0";
		else averageTextMesh.text = (_big2Client._score/(float)_big2Client._played).ToString();
	}
}
