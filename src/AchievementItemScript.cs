/*
 * Drives one achievement popup. SetAchievement sets the title through a localized key and shows
 * the base score, and later clicks and animation events act on the shared CoinFactory singleton.
 * The first click changes the factory's _CoinGenSpeed from 0.1 to 0.025 and passes the bonus
 * points to CreateCoin. Update then copies the factory's coinToCreate count into the score text
 * until that count drops below 2. The second click calls FinishGeneratingCoin and sets the
 * Animator's LastCoin flag. SetAchievement must run before any click or PowerUpChecker call,
 * because both read _achievement.
 */
using UnityEngine;

public class AchievementItemScript : MonoBehaviour {
	private Achievement _achievement;

	public TextMesh _titleMesh;
	public TextMesh _scoreMesh;

	public AlertPanel _alertPanel;

	private int _pointMultiplier = 1;
	private bool coinsCreated;

	/// <summary>
	/// Counts handled clicks. Values 0 and 1 each run one step of OnMouseDown, and any later click
	/// does nothing.
	/// </summary>
	private int clicked;
	private bool createdMultiplierCoins;

	public GameObject _bypassFlash;

    public PlaySound _SFX;
    public MuteTrigger _Muter;

	//power up
	public GameObject _PowerupAnim;
	public SpriteRenderer _PowerUpType;
	public TextMesh _AddedPoints;
	public Sprite[] multiplierSprites;

	private Animator _Anim;
	private bool _UpdateTextMesh;
	private bool _HasPowerUp;
	// Use this for initialization
	void Start () {
		_Anim = GetComponent<Animator>();
		clicked = 0;
		_Anim.SetBool("LastCoin", false);
		CoinFactory.Instance()._CoinGenSpeed = 0.1f;
		_PowerupAnim.SetActive(false);
	}

	void OnEnable()
	{
		_PowerupAnim.SetActive(false);
	}

	// Update is called once per frame
	void Update () {
		if(_UpdateTextMesh)
		{
			CoinScoreUpdate();
		}
	}

	public void OnMouseDown()
	{
		if(clicked == 0)
		{
			_bypassFlash.gameObject.SetActive(true);
			CoinFactory.Instance()._CoinGenSpeed = 0.025f;
			// Points plus the bonus of points*(multiplier-1). With 50 points and multiplier 4 this
			// is 50 + 150 = 200, the same as points*multiplier.
			_scoreMesh.text = (_achievement.points + (_achievement.points * (_pointMultiplier -1))).ToString();
			CreateMultiplierCoins();

			clicked ++;
		}
		else if(clicked == 1)
		{
			CoinFactory.Instance().FinishGeneratingCoin();
			_Anim.SetBool("LastCoin", true);

			clicked ++;
		}

	}

	public void SetAchievement(Achievement achievement, int pointMultiplier)
	{
		_achievement = achievement;

        _titleMesh.GetComponent<SmartLocalization.AlrilioLocalizeTextMesh>().UpdateLocalizedKey(achievement.nameKey);
		_scoreMesh.text = achievement.points.ToString();

		_pointMultiplier = pointMultiplier;
	}

	public void PowerUpChecker()
	{
		if(_pointMultiplier > 1 )
		{
			if(!createdMultiplierCoins)
			{
				Debug.Log("PowerUPChecker : setting lastcoin to false");
				_Anim.SetBool("LastCoin", false);

				// Only multipliers 2, 4 and 8 pick a sprite, at indices 0, 1 and 2. Any other
				// value leaves the current sprite in place.
				switch (_pointMultiplier)
				{
				case 2:
					_PowerUpType.sprite = multiplierSprites[0];
					break;
				case 4:
					_PowerUpType.sprite = multiplierSprites[1];
					break;
				case 8:
					_PowerUpType.sprite = multiplierSprites[2];
					break;
				}
				_AddedPoints.text = (_achievement.points * (_pointMultiplier-1)).ToString();
				_PowerupAnim.SetActive(true);
			}
		}
		else
			_Anim.SetBool("LastCoin", true);
	}

	private void CreateCoins()
	{
		if(!coinsCreated)
		{
			CoinFactory.Instance().CreateCoin(_achievement.points);
			coinsCreated = true;
		}
	}

	public void CoinScoreUpdate()
	{
		_scoreMesh.text = CoinFactory.Instance().coinToCreate.ToString();
		if(CoinFactory.Instance().coinToCreate < 2)
		{
			_UpdateTextMesh = false;
			if(_HasPowerUp)
			{
				_Anim.SetBool("LastCoin", true);
			}
		}
	}

	public void CreateMultiplierCoins()
	{
		if(!createdMultiplierCoins)
		{
			createdMultiplierCoins = true;
			_HasPowerUp = true;
			_scoreMesh.text = (_achievement.points*_pointMultiplier).ToString();
			// Only the bonus part is passed to CreateCoin. With 50 points at multiplier 4 that is
			// 150, and with multiplier 1 it is 0.
			CoinFactory.Instance().CreateCoin(_achievement.points * (_pointMultiplier-1));
			_UpdateTextMesh = true;

			switch (_pointMultiplier)
			{
			case 2:
				_PowerUpType.sprite = multiplierSprites[0];
				break;
			case 4:
				_PowerUpType.sprite = multiplierSprites[1];
				break;
			case 8:
				_PowerUpType.sprite = multiplierSprites[2];
				break;
			}

		}
	}

	//Called by Animation
	private void DestoryMyself()
	{
		_alertPanel.CloseAchievement();
		Destroy(this.gameObject);
	}

    // called by animation
    private void TriggerSounds()
    {
        _SFX.TriggerSound();
    }

    // called by animation
    private void MuteTrigger()
    {
        _Muter.MuteTrack();
    }
}
