/*
 * Base for a seat's display where every method is a virtual no-op, so a subclass overrides only
 * what it shows and any other call does nothing.
 */
using UnityEngine;

/// <summary>
/// A seat's view: hand, played cards, bubble, move countdown, play controls and win or loss.
/// </summary>
public abstract class PlayerUIInterface : MonoBehaviour
{
	public virtual void SetMessage(string message) { }
	public virtual void SetScoreAndRounds(int score, int rounds, int streak) { }
	public virtual void SetPlayerInfo(GamePlayer gamePlayer) { }
	/// <summary>
	/// UserGamePlayer hides the sent cards here and calls UnhideAttemptedMove if the server rejects
	/// them.
	/// </summary>
	public virtual void HideAttemptedMove(int[] icards) { }
	public virtual void UnhideAttemptedMove() { }
	public virtual void EnablePlay() { }
	public virtual void DisablePlay() { }
	public virtual void ShowCountDown() { }
	/// <summary>
	/// UserGamePlayer passes time left over move time, falling from 1 to 0 or a little below.
	/// </summary>
	public virtual void SetCountDownPercentage(float percentage) { }
	public virtual void HideCountDown() { }
	/// <summary>
	/// UserGamePlayer passes null to clear the shown play.
	/// </summary>
	public virtual void SetPlayedCards(int[] icards) { }
	public virtual void SetCards(CardObject[] icards) { }
	public virtual void DeselectAll() { }
	public virtual void ShowAlert(string titleKey, string messageKey, AlertItemCallback callback, params string[] args) { }
	public virtual void ShowAchievement(Achievement achievement, int icontype, int pointMultiplier) { }
	public virtual void ShowOtherPlayerWin(GamePlayer gamePlayer, int[] cards, int score, int pointLoss, int[] achievementIds, float scoreMultiplier, float scoreInsurance, bool didNotDingDai, GamePlayer didNotDingDaiPlayer) { }
	public virtual void ShowPlayerWin(GamePlayer gamePlayer, int[] cards, int score, int points, int[] achievementIds, float scoreMultiplier, int pointMultiplier) { }
	public virtual void TheyWinAddedScore(int score) { }
	public virtual void UsingPregameItems(int[] itemIDs) { }
}
