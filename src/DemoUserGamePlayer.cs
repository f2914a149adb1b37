using UnityEngine;

/// <summary>
/// The tutorial's user seat; the two flags switch the move countdown on or off per lesson.
/// Every lesson's hand is the user's to lead.
/// </summary>
public class DemoUserGamePlayer : UserGamePlayer
{
	public bool _shouldCountDown;
	public bool _ignoreCountDown;

	public override void DealtHand(int[] cards)
	{
		lastWinner = position;
		base.DealtHand(cards);
	}

	/// <summary>
	/// Without _shouldCountDown no countdown is shown; with _ignoreCountDown it is shown but never runs out.
	/// </summary>
	public override void EnablePlay()
	{
		if (_shouldCountDown && !_ignoreCountDown)
		{
			base.EnablePlay();
			return;
		}
		playerInfoUI.EnablePlay();
		if (_shouldCountDown)
		{
			playerInfoUI.ShowCountDown();
			playerInfoUI.SetCountDownPercentage(1);
		}
	}
}
