/*
 * Runs a scripted tutorial in place of a real server connector. Start schedules the first
 * scenario, and MoveToNextScenario waits one second, sets the scenario and calls nextGame, which
 * shows a prompt and deals a fixed hand to the demo player. The player's move comes back through
 * sendMove. It is checked against the current scenario's rule, then either accepted, which
 * schedules the next scenario, or rejected with a hint. The table-related overrides return fixed
 * answers: the table is always full, invites are refused, and nothing is waited for.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Timers;

public class DemoServerConnector : ServerConnector
{
	public enum DemoScenario : byte
	{
		PlayAStraight,
			PlayAFlush,
			PlayBiggerFlush,
			PlayFourOfAKind,
			PlayHigherStraightFlush,
			ShowInterface,
			ShowShortcuts,
			NullScenario,
	}
	
	
	public DemoUserGamePlayer _userPlayer;
	
	public TextMesh 	_messageTextL1;
	public TextMesh 	_messageTextL2;
	public GameObject	_messagePlate1;
	public GameObject	_messagePlate2;
	
	
	private DemoScenario _scenario;
	/// <summary>
	/// Setting the property also toggles the score menu button: only ShowInterface shows it, and
	/// every other scenario hides it. Assigning _scenario directly, as ResetDemo does, leaves the
	/// button untouched.
	/// </summary>
	public DemoScenario scenario {
		get {
			return _scenario;
		}
		set {
			_scenario = value;
			switch( _scenario )
			{
			case DemoScenario.ShowInterface:
				_scoreMenuButton.SetActive( true );
				break;
			case DemoScenario.ShowShortcuts:
				_scoreMenuButton.SetActive( false );
				break;
			default:
				_scoreMenuButton.SetActive( false );
				break;
			}
		}
	}
	public GameObject _scoreMenuButton;
	
	// Use this for initialization
	void Start ()
	{
		// Even the first scenario goes through the one-second delay, so the first hand is dealt a
		// second after the scene starts.
		StartCoroutine(MoveToNextScenario( DemoScenario.PlayAStraight ));
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	public override bool isTableFull ()
	{
		return true;
	}

	public override bool canInvitePeople ()
	{
		return false;
	}

	public override void invitePeople ()
	{
	}

	public override void clearTable ()
	{
	}
	/// <summary>
	/// Sizes each backing plate from the measured width of its text. The title plate's x scale is
	/// the raw width, and the message plate's is the width divided by 3.25, so a message 13 units
	/// wide gives a scale of 4.
	/// </summary>
	public void SetTitleAndMessage( string title, string message)
	{
		_messageTextL1.text = title;
		_messageTextL2.text = message;
		TextSize titleSize = new TextSize( _messageTextL1 );
		float titleWidth = titleSize.GetTextWidth( title );
		TextSize messageSize = new TextSize( _messageTextL2 );
		float messageWidth = messageSize.GetTextWidth( message );



		_messagePlate1.transform.localScale = new Vector3( titleWidth, 1.2f, 1f);
		_messagePlate2.transform.localScale = new Vector3( messageWidth/ 3.25f, 1f, 1f);
	}
	
	
	/// <summary>
	/// pregameItems is ignored; the dealt hand depends only on the current scenario. Each tutorial
	/// case sets the two message lines, makes them visible, resizes the plates, then deals its
	/// hand.
	/// </summary>
	public override void nextGame (int[] pregameItems)
	{
		Debug.Log("NEXT GAME " + _scenario );
		switch( _scenario )
		{
		case DemoScenario.PlayAStraight:
			_messageTextL1.text = "Try";
			_messageTextL1.gameObject.SetActive(true);
			_messageTextL2.text = "Playing a Straight";
			_messageTextL2.gameObject.SetActive(true);
			SetTitleAndMessage( _messageTextL1.text, _messageTextL2.text );
			int[] straight = { 0, 2, 4, 6, 8, 33, 37, 42, 45, 51 };
			_userPlayer.DealtHand( straight );
			break;
		case DemoScenario.PlayAFlush:
			_messageTextL1.text = "Now,";
			_messageTextL1.gameObject.SetActive(true);
			_messageTextL2.text = "How about a Flush";
			_messageTextL2.gameObject.SetActive(true);
			SetTitleAndMessage( _messageTextL1.text, _messageTextL2.text );
			int[] flush = { 0, 2, 5, 6, 8, 9, 33, 37, 42, 45, 51 };
			_userPlayer.DealtHand( flush );
			break;
		case DemoScenario.PlayBiggerFlush:
			_messageTextL1.text = "Ok,";
			_messageTextL1.gameObject.SetActive(true);
			_messageTextL2.text = "now play the higher Flush";
			_messageTextL2.gameObject.SetActive(true);
			SetTitleAndMessage( _messageTextL1.text, _messageTextL2.text );
			int[] biggerFlush = { 2, 3, 15, 18, 34, 35, 46, 47, 50, 51 };
			_userPlayer.DealtHand( biggerFlush );
			break;
		case DemoScenario.PlayFourOfAKind:
			_messageTextL1.text = "What about";
			_messageTextL1.gameObject.SetActive(true);
			_messageTextL2.text = "playing a Four of a Kind";
			_messageTextL2.gameObject.SetActive(true);
			SetTitleAndMessage( _messageTextL1.text, _messageTextL2.text );
			int[] fourOfAKind = { 2, 3, 15, 18, 34, 35, 44, 45, 46, 47 };
			_userPlayer.DealtHand( fourOfAKind );
			break;
		case DemoScenario.PlayHigherStraightFlush:
			_messageTextL1.text = "Lastly,";
			_messageTextL1.gameObject.SetActive(true);
			_messageTextL2.text = "Play the higher straight flush";
			_messageTextL2.gameObject.SetActive(true);
			SetTitleAndMessage( _messageTextL1.text, _messageTextL2.text );
			int[] higherStraightFlush = { 2, 6, 10, 31, 35, 39, 43, 46, 47, 50 };
			_userPlayer.DealtHand( higherStraightFlush );
			break;
		// ShowInterface and ShowShortcuts deal the same nine cards and both set the
		// ignore-countdown flag; they differ only in whether the countdown is turned on.
		case DemoScenario.ShowInterface:
			_messageTextL1.text = string.Empty;
			_messageTextL2.text = string.Empty;
			_userPlayer._shouldCountDown = true;
			_userPlayer._ignoreCountDown = true;
			int[] cards = { 0, 2, 4, 6, 8, 10, 12, 14, 16 };		
			_userPlayer.DealtHand( cards );
			break;
		case DemoScenario.ShowShortcuts:
			_messageTextL1.text = string.Empty;
			_messageTextL2.text = string.Empty;
			_userPlayer._shouldCountDown = false;
			_userPlayer._ignoreCountDown = true;
			int[] movecards = { 0, 2, 4, 6, 8, 10, 12, 14, 16 };		
			_userPlayer.DealtHand( movecards );
			break;
		// NullScenario, the value ResetDemo sets, clears the text but deals nothing.
		default:
			_messageTextL1.text = string.Empty;
			_messageTextL2.text = string.Empty;
			_userPlayer._shouldCountDown = false;
			_userPlayer._ignoreCountDown = true;
			break;
		}
	}

	/// <summary>
	/// Each Big2Rules check is treated as a match when it returns a value above zero. On success
	/// the title line is hidden, a praise message is shown, the move is handed to the player with
	/// GotMove, and the next scenario is queued. On failure RejectedMove shows a hint and nothing
	/// advances.
	/// </summary>
	public override void sendMove (int position, int[] cards)
	{
		switch( _scenario )
		{
		case DemoScenario.PlayAStraight:
			if( Big2Rules.isStraight(cards)> 0 )
			{
				_messageTextL1.gameObject.SetActive(false);
				_messageTextL1.text = string.Empty;
				_messageTextL2.text = "Good Job!";
				SetTitleAndMessage( _messageTextL1.text, _messageTextL2.text );
				_userPlayer.GotMove(position,1,cards,null,1);
				StartCoroutine(MoveToNextScenario( DemoScenario.PlayAFlush ));
			}
			else
			{
				_userPlayer.RejectedMove(true, "Not a straight");
			}
			break;
		case DemoScenario.PlayAFlush:
			if( Big2Rules.isFlush(cards)> 0 )
			{
				_messageTextL1.gameObject.SetActive(false);
				_messageTextL1.text = string.Empty;
				_messageTextL2.text = "Nice Work!";
				SetTitleAndMessage( _messageTextL1.text, _messageTextL2.text );
				_userPlayer.GotMove(position,1,cards,null,1);
				StartCoroutine(MoveToNextScenario( DemoScenario.PlayBiggerFlush ));
			}
			else
			{
				_userPlayer.RejectedMove(true, "A flush is 5 cards of the same suit");
			}
			break;
		case DemoScenario.PlayBiggerFlush:
			if( Big2Rules.isFlush(cards)> 0 )
			{
				// A flush alone is not enough here. The move is accepted only when its second card
				// is 18, a value present in the dealt biggerFlush hand.
				int secondCard = cards[1];
				if( secondCard == 18 )
				{
					_messageTextL1.gameObject.SetActive(false);
					_messageTextL1.text = string.Empty;
					_messageTextL2.text = "You're doing great!";
					SetTitleAndMessage( _messageTextL1.text, _messageTextL2.text );
					_userPlayer.GotMove(position,1,cards,null,1);
					StartCoroutine(MoveToNextScenario( DemoScenario.PlayFourOfAKind ));
				}
				else
				{
					_userPlayer.RejectedMove(true, "Flush are ranked by card ranks before suit, try again");
				}
			}
			else
			{
				_userPlayer.RejectedMove(true, "A flush is 5 cards of the same suit");
			}
			break;
		case DemoScenario.PlayFourOfAKind:
			if( Big2Rules.isFourOfAKind(cards)> 0 )
			{
				_messageTextL1.gameObject.SetActive(false);
				_messageTextL1.text = string.Empty;
				_messageTextL2.text = "Good Job!";
				SetTitleAndMessage( _messageTextL1.text, _messageTextL2.text );
				_userPlayer.GotMove(position,1,cards,null,1);
				StartCoroutine(MoveToNextScenario( DemoScenario.PlayHigherStraightFlush ));
			}
			else
			{
				_userPlayer.RejectedMove(true, "Not four of a kind");
			}
			break;
		case DemoScenario.PlayHigherStraightFlush:
			// Here the first card must also be 2. Success queues no further scenario, so the
			// scripted sequence stops at this step.
			if( Big2Rules.isStraightFlush(cards)> 0 && cards[0]==2)
			{
				_messageTextL1.text = string.Empty;
				_messageTextL2.text = "Nice! You are ready to move on!";
				SetTitleAndMessage( _messageTextL1.text, _messageTextL2.text );
				_userPlayer.GotMove(position,1,cards,null,1);
			}
			else
			{
				_userPlayer.RejectedMove(true, "Straights are ranked by card ranks before suit, try again");
			}
			break;
		// The interface and shortcut scenarios accept any move and re-enable play, letting the
		// player keep making moves.
		case DemoScenario.ShowInterface:
			_userPlayer.GotMove(position,1,cards,null,1);
			_userPlayer.EnablePlay();
			break;
		case DemoScenario.ShowShortcuts:
			_userPlayer.GotMove(position,1,cards,null,1);
			_userPlayer.EnablePlay();
			break;
		default:
			break;
		}
	}

	public override void leaveTable ()
	{
	}

	public override ServerType getServerType ()
	{
		return ServerType.Demo;
	}

	/// <summary>
	/// Hides both message lines, stops the move countdown, and clears the played cards and the
	/// hand. The scenario field is set directly, so the score menu button keeps its current state.
	/// </summary>
	public void ResetDemo()
	{
		_messageTextL1.gameObject.SetActive( false );
		_messageTextL2.gameObject.SetActive( false );
		_userPlayer.StopMoveCountDown();
		_userPlayer.SetPlayedCards(null);
		_userPlayer.ClearHand();
		_scenario = DemoScenario.NullScenario;
	}
	
	/// <summary>
	/// Sets the property rather than the field so the button toggle runs before nextGame deals the
	/// new hand.
	/// </summary>
	IEnumerator MoveToNextScenario( DemoScenario scenario )
	{
		yield return new WaitForSeconds( 1 );
		this.scenario = scenario;
		nextGame( null );
	}
	
	public override bool ReadyWaitingForOthers ()
	{
		return false;
	}
}
