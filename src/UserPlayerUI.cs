/*
 * Shows the local player's hand, played cards, countdown, buttons and alerts. SetCards builds one
 * CardObjectUI per CardObject. HideAttemptedMove moves the cards of a pending move from
 * _cardObjects to _hiddenCards and deactivates them. UnhideAttemptedMove, or SetCards with the
 * same hand, brings them back. SortCards orders and lays out only the visible cards, and it runs
 * after each of these list changes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UserPlayerUI : PlayerUIInterface
{
	public SpriteRenderer[] playedCards;
	public BubbleScript _messageBubble;
	public PassButton _passButton;
	public PlayButton _playButton;
	private TopBarScript _topBarScript;
	private AlertPanel _alertPanel;
	public SpriteRenderer _progBar;
	public InGameAlert _inGameAlert;

	public TheyWinAnimationEvent _TheyWin;
	public PregameItemsUI _pregameItems;

	//Object to hand cards
	public CardObject[] _cards = new CardObject[1];
	public List<CardObjectUI> _cardObjects = new List<CardObjectUI> ();
	/// <summary>
	/// Views of cards in an attempted move; they are kept inactive so they can be restored without
	/// rebuilding.
	/// </summary>
	public List<CardObjectUI> _hiddenCards = new List<CardObjectUI> ();
	/// <summary>
	/// false sorts by rank, true by suit.
	/// </summary>
	private bool sortBySuit;


	/// <summary>
	/// Finds the top bar and alert panel by object name. If either is missing, its field stays null
	/// and the guarded calls below skip it.
	/// </summary>
	void Start ()
	{
		GameObject topBar = GameObject.Find ("1TopBar");
		if (topBar)
			_topBarScript = topBar.GetComponent<TopBarScript> ();

		GameObject alertPanel = GameObject.Find ("0Alert");
		if (alertPanel)
		{
			_alertPanel = alertPanel.GetComponent<AlertPanel> ();
		} else
			Debug.Log ("NO ALERT PANEL");
	}
	
	// Update is called once per frame
	void Update ()
	{
	}




	public override void SetMessage (string message)
	{
		
		if (message == null || message.Length == 0) {
			_messageBubble.Hide ();		
		} else {
			_messageBubble.Show (message);
		}
	}
	
	public override void SetScoreAndRounds (int score, int rounds, int streak)
	{
		if (_topBarScript)
			_topBarScript.UpdateScoreAndRounds (score, rounds, streak);
	}

	public void SetPoints (int points)
	{
		if (_topBarScript)
			_topBarScript.UpdatePoints (points);
	}
	
	public override void SetPlayerInfo (GamePlayer gamePlayer)
	{
	}

	/// <summary>
	/// Clears every selection, then selects the first visible card that matches each value. Values
	/// not in the visible hand are skipped.
	/// </summary>
	public void SelectMove (int[] icards)
	{
		DeselectAll ();
		foreach (int icardvalue in icards) {
			foreach (CardObjectUI cardui in _cardObjects) {
				if (cardui.getCardValue () == icardvalue) {
					cardui.Select ();
					break;
				}
			}

		}
	}

	/// <summary>
	/// The break after Remove is required, because enumerating a List after changing it throws
	/// InvalidOperationException. It also means each value hides at most one card.
	/// </summary>
	public override void HideAttemptedMove (int[] icards)
	{
		foreach (int icardvalue in icards) {
			foreach (CardObjectUI cardui in _cardObjects) {
				if (cardui.getCardValue () == icardvalue) {
					_cardObjects.Remove (cardui);
					_hiddenCards.Add (cardui);
					cardui.deselect ();
					cardui.gameObject.SetActive (false);
					break;
				}
			}

		}
		SortCards ();
	}

	/// <summary>
	/// Restored cards return deselected, and the hand is laid out again.
	/// </summary>
	public override void UnhideAttemptedMove ()
	{
		foreach (CardObjectUI cardui in _hiddenCards) {
			_cardObjects.Add (cardui);
			cardui.gameObject.SetActive (true);
			cardui.deselect ();
		}
		_hiddenCards.Clear ();
		SortCards ();
	}

	
	public override void EnablePlay ()
	{
		_passButton.ActivateButton ();
		_playButton.ActivateButton ();
	}
	
	public override void DisablePlay ()
	{
		if (_inGameAlert)
			_inGameAlert.HideInGameAlert ();
		_passButton.DeActivateButton ();
		_playButton.DeActivateButton ();
	}
	
	public override void ShowCountDown ()
	{
		_progBar.gameObject.SetActive (true);
	}
	
	public override void SetCountDownPercentage (float percentage)
	{
		_progBar.material.SetFloat ("_Fraction", percentage);
	}
	
	public override void HideCountDown ()
	{
		_progBar.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Hides every slot first. A null play shows nothing; an empty play shows the localised pass
	/// message. Otherwise cards go into fixed slots by count: 1 card in slot 2, 2 cards in slots
	/// 5–6, 3 cards in slots 1–3, 5 cards in slots 0–4. Any other count shows no cards. playedCards
	/// needs at least seven entries.
	/// </summary>
	public override void SetPlayedCards (int[] icards)
	{
		foreach (SpriteRenderer child in playedCards) 
		{
			child.gameObject.SetActive (false);
		}
		if (icards == null) 
		{
			_messageBubble.Hide ();
		} 
		else if (icards.Length == 0) 
		{
			this.SetMessage (SmartLocalization.LanguageManager.Instance.GetTextValue ("GamePlay.Pass"));
		} 
		else 
		{
			_messageBubble.Hide ();
			switch (icards.Length) 
			{
				case 1:
					playedCards [2].gameObject.SetActive (true);
					playedCards [2].sprite = CardsFactory.Instance ().getSpriteForCard (icards [0]);
					break;
				case 2:
					playedCards [5].gameObject.SetActive (true);
					playedCards [5].sprite = CardsFactory.Instance ().getSpriteForCard (icards [0]);
					playedCards [6].gameObject.SetActive (true);
					playedCards [6].sprite = CardsFactory.Instance ().getSpriteForCard (icards [1]);
					break;
				case 3:
					playedCards [1].gameObject.SetActive (true);
					playedCards [1].sprite = CardsFactory.Instance ().getSpriteForCard (icards [0]);
					playedCards [2].gameObject.SetActive (true);
					playedCards [2].sprite = CardsFactory.Instance ().getSpriteForCard (icards [1]);
					playedCards [3].gameObject.SetActive (true);
					playedCards [3].sprite = CardsFactory.Instance ().getSpriteForCard (icards [2]);
					break;
				case 5:
					playedCards [0].gameObject.SetActive (true);
					playedCards [0].sprite = CardsFactory.Instance ().getSpriteForCard (icards [0]);
					playedCards [1].gameObject.SetActive (true);
					playedCards [1].sprite = CardsFactory.Instance ().getSpriteForCard (icards [1]);
					playedCards [2].gameObject.SetActive (true);
					playedCards [2].sprite = CardsFactory.Instance ().getSpriteForCard (icards [2]);
					playedCards [3].gameObject.SetActive (true);
					playedCards [3].sprite = CardsFactory.Instance ().getSpriteForCard (icards [3]);
					playedCards [4].gameObject.SetActive (true);
					playedCards [4].sprite = CardsFactory.Instance ().getSpriteForCard (icards [4]);
					break;
			}
		}
		
		
	}

	/// <summary>
	/// A hand equal to the current one, card by card in order by value, only restores the hidden
	/// cards and keeps the existing views and their selection. Otherwise every view, hidden or
	/// visible, is destroyed and rebuilt from icards.
	/// </summary>
	public override void SetCards(CardObject[] icards)
	{
		if (_cards.SequenceEqual(icards)) 
		{
			UnhideAttemptedMove ();
			return;
		}

		foreach (CardObjectUI cardui in _hiddenCards)
			Destroy (cardui.gameObject);
		_hiddenCards.Clear ();

		foreach (CardObjectUI cardui in _cardObjects)
			Destroy (cardui.gameObject);
		_cardObjects.Clear ();


		// Later views wrap these same CardObject instances, so their selection flags are shared.
		_cards = icards;
		for (int i = 0; i < icards.Length; i++) {
			CardObjectUI cardui = CardsFactory.Instance ().createCard (icards [i]);
			cardui.transform.localScale = Vector3.one;
			_cardObjects.Add (cardui);
		}
		SortCards ();
	}
	
	/// <summary>
	/// Only visible cards are touched; hidden cards were already deselected when they were hidden.
	/// </summary>
	public override void DeselectAll ()
	{
		foreach (CardObjectUI cardui in _cardObjects)
			cardui.deselect();
	}

	
	public override void ShowAlert (string titleKey, string messageKey, AlertItemCallback callback, params string[] args)
	{
		if (_alertPanel) {
			Debug.Log ("Alert panel setting title!! " + titleKey);
			_alertPanel.addAlert (titleKey,messageKey, callback, args);
			_alertPanel.Show ();
		} else
			Debug.Log ("Alert panel is null1!!");

	}

	public void ShowToast (string title, string message)
	{
		_inGameAlert.ShowInGameAlert ();
		_inGameAlert.SetTitleAndMessage (title, message);
	}

	public override void ShowAchievement (Achievement achievement, int icontype, int pointMultiplier)
	{
		_alertPanel.addAchievement (achievement, icontype, pointMultiplier);
	}
	//Other PLayerWin
	public override void ShowOtherPlayerWin (GamePlayer gamePlayer, int[] cards, int score, int pointLoss, int[] achievementIds, float scoreMultiplier, float scoreInsurance, bool didNotDingDai, GamePlayer didNotDingDaiPlayer)
	{
		_pregameItems.ResetItems ();
		_TheyWin.ShowTheyWin (gamePlayer, cards, score, pointLoss, scoreMultiplier, scoreInsurance, didNotDingDai, didNotDingDaiPlayer);
	}
	//Player Win
	public override void ShowPlayerWin (GamePlayer gamePlayer, int[] cards, int score, int points, int[] achievementIds, float scoreMultiplier, int pointMultiplier)
	{
		_pregameItems.ResetItems ();
		_TheyWin.ShowIWin (gamePlayer, cards, score, points, achievementIds, scoreMultiplier, pointMultiplier);
	}


	public override void TheyWinAddedScore (int score)
	{
		_TheyWin.SetAddedScore (score);
	}

	public override void UsingPregameItems (int[] itemIDs)
	{
		_pregameItems.SetUsingItems (itemIDs);
	}

	/// <summary>
	/// Switches between rank order and suit order and lays the hand out again at once.
	/// </summary>
	public void ToggleSort ()
	{
		sortBySuit = !sortBySuit;
		SortCards ();
	}

	public void SortCards ()
	{
		AlrilioLog.LogDebug ("Sort cards");
		if (sortBySuit)
			_cardObjects.Sort (CompareBySuit);
		else
			_cardObjects.Sort (CompareByRank);

		// orthographicSize is half the view height, so w is half the view width, and w * 1.8
		// spreads the cards over 90% of the full width. At size 5 on a 16:9 screen, w is about
		// 8.89, so 13 cards sit about 1.23 apart.
		float w = Camera.main.orthographicSize * Screen.width / Screen.height;
		float ex_width = w * 1.8f / _cardObjects.Count;
		// 5 cards would be 3.2 apart, so they are capped to 1.6 and start at -3.2. With no cards,
		// the float division gives infinity, the cap turns it into 1.6, and the loop places
		// nothing.
		if (ex_width > 1.6f)
			ex_width = 1.6f;
		float startposition = -ex_width * (_cardObjects.Count - 1) / 2f;

		for (int i = 0; i < _cardObjects.Count; i++) {
			CardObjectUI cardui = _cardObjects [i];
			cardui.transform.localPosition = new Vector3 (startposition + i * ex_width, 0f, -0.1f * i);
		}
	}


	/// <summary>
	/// Locked cards come before unlocked ones; within each group, cards go by suit and then by
	/// rank.
	/// </summary>
	static int CompareBySuit (CardObjectUI cardui1, CardObjectUI cardui2)
	{
		int int1_rank = Big2Rules.getRank (cardui1.getCardValue ());
		int int1_suit = Big2Rules.getSuit (cardui1.getCardValue ());
		int int2_rank = Big2Rules.getRank (cardui2.getCardValue ());
		int int2_suit = Big2Rules.getSuit (cardui2.getCardValue ());


		if (cardui1.isLocked () && !cardui2.isLocked ())
			return -1;
		else if (!cardui1.isLocked () && cardui2.isLocked ())
			return 1;

		if (int1_suit > int2_suit)
			return 1;
		else if (int1_suit < int2_suit)
			return -1;
		else if (int1_rank > int2_rank)
			return 1;
		else if (int1_rank < int2_rank)
			return -1;

		return 0;
	}

	/// <summary>
	/// Locked cards come first, then cards go by rank and then by suit. Because a value is rank * 4
	/// + suit, this matches ascending card value within each lock group.
	/// </summary>
	static int CompareByRank (CardObjectUI cardui1, CardObjectUI cardui2)
	{
		int int1_rank = Big2Rules.getRank (cardui1.getCardValue ());
		int int1_suit = Big2Rules.getSuit (cardui1.getCardValue ());
		int int2_rank = Big2Rules.getRank (cardui2.getCardValue ());
		int int2_suit = Big2Rules.getSuit (cardui2.getCardValue ());


		if (cardui1.isLocked () && !cardui2.isLocked ())
			return -1;
		else if (!cardui1.isLocked () && cardui2.isLocked ())
			return 1;

		if (int1_rank > int2_rank)
			return 1;
		else if (int1_rank < int2_rank)
			return -1;
		else if (int1_suit > int2_suit)
			return 1;
		else if (int1_suit < int2_suit)
			return -1;

		return 0;
	}


}
