using UnityEngine;

/// <summary>
/// The win and loss overlay at the end of a hand.
/// </summary>
public class TheyWinAnimationEvent : MonoBehaviour
{
	public void ShowIWin(GamePlayer gamePlayer, int[] cards, int score, int points, int[] achievementIds, float scoreMultiplier, int pointMultiplier) { }
	public void ShowTheyWin(GamePlayer gamePlayer, int[] cards, int score, int pointLoss, float scoreMultiplier, float scoreInsurance, bool didNotDingDai, GamePlayer didNotDingDaiPlayer) { }
	public void SetAddedScore(int score) { }
	public void PointMultiplierCallback() { }
}
