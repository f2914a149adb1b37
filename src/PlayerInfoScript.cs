/*
 * Draws one seat: picture, name, score, games played, score plate and join button. Seats are
 * filled either from Big2PhotonClient.UserInfo or from a GamePlayer. An empty seat shows the empty
 * sprite with the join button on. Pregame item choices are looked up through ItemManager and
 * passed to UserPregameItems.
 */
using UnityEngine;

public class PlayerInfoScript : MonoBehaviour {

    public SpriteRenderer _spriteRenderer;
    public TextMesh _nameMesh;
    public TextMesh _scoreMesh;
    public TextMesh _playedMesh;
    public Sprite _emptySprite;
    public GameObject _joinButton;

	public UserPregameItems _userItems;
    public GameObject _scorePlate;
	// Use this for initialization
	void Start () {
		// The score plate starts hidden; only SetGamePlayer with a seated player shows it.
		_scorePlate.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// A null uid means an empty seat. A seated user whose sprite has not loaded yet also gets the
    /// empty picture and the join button. The call made after the picture loads then swaps them.
    /// </summary>
    public void SetUserInfo(Big2PhotonClient.UserInfo userInfo)
    {
        if (userInfo.uid == null)
        {
            _spriteRenderer.sprite = _emptySprite;
            _nameMesh.text = "EMPTY";
            _scoreMesh.text = string.Empty;
            _scorePlate.SetActive (false);
            _playedMesh.text = "-";
            if (_joinButton)
            {
                _joinButton.SetActive(true);
            }
        }
        else 
        {
			if(userInfo.sprite == null){
				_spriteRenderer.sprite = _emptySprite;
				if (_joinButton) _joinButton.SetActive(true);
			}else{
	            _spriteRenderer.sprite = userInfo.sprite;
	            if (_joinButton) _joinButton.SetActive(false);
			}
            _nameMesh.text = userInfo.alias;
            _scoreMesh.text = userInfo.score.ToString();
            _playedMesh.text = userInfo.played.ToString();
        }
    }

    public void SetScoreAndPlayed(int score, int played)
    {
        _scoreMesh.text = score.ToString();
        _playedMesh.text = played.ToString();
    }

    public void SetGamePlayer(GamePlayer gamePlayer)
    {
        if (gamePlayer == null)
        {
            // A null GamePlayer clears the seat, leaving name and score blank.
            _nameMesh.text = null;
            _scoreMesh.text = null;
            _playedMesh.text = "-";
            _spriteRenderer.sprite = _emptySprite;
            if (_joinButton)
            {
                _joinButton.SetActive(true);
            }
        }
        else {
            _nameMesh.text = gamePlayer.alias;
            _scoreMesh.text = gamePlayer.score.ToString();
            _playedMesh.text = gamePlayer.played.ToString();
			// A position of -1 keeps name and score on screen but draws the seat as open: no score
			// plate, empty picture, join button shown.
			if(gamePlayer.position == -1)
			{
				_scorePlate.SetActive (false);
				_spriteRenderer.sprite = _emptySprite;
				if (_joinButton)
				{
					_joinButton.SetActive(true);
				}
			}else{
				_scorePlate.SetActive (true);
	            _spriteRenderer.sprite = gamePlayer.sprite;
	            if (_joinButton)
	            {
	                _joinButton.SetActive(false);
				}
			}
        }
    }

	public void DeselectAllItems() {
		_userItems.DeselectAllItems ();
	}
	
	public void SelectPregameItem(int itemID) {
		_userItems.SelectPregameObject (ItemManager.Instance ().ItemForID (itemID));
	}

	public void DeselectPregameItem(PregameItemOption option) {
		_userItems.DeselectPregameObject (ItemManager.Instance ().ItemForID (option._itemID));
	}

}
