/*
 * Shows the end-of-hand overlay: a title naming the winner, or the user, and the hand's score,
 * after bringing up the score card.
 */
using UnityEngine;
using SmartLocalization;

/// <summary>
/// The win and loss overlay at the end of a hand, shown over the score card.
/// </summary>
public class TheyWinAnimationEvent : MonoBehaviour
{
	public TextMesh _title;
	public TextMesh _score;
	public ScoreCardScript _scoreCard;

	/// <summary>
	/// Kept from ShowIWin for PointMultiplierCallback; ShowTheyWin leaves it as it was.
	/// </summary>
	int _pointMultiplier = 1;

	public void ShowIWin(GamePlayer gamePlayer, int[] cards, int score, int points, int[] achievementIds, float scoreMultiplier, int pointMultiplier)
	{
		_pointMultiplier = pointMultiplier;
		Show(LanguageManager.Instance.GetTextValue("GamePlay.YouWin"), score);
	}

	public void ShowTheyWin(GamePlayer gamePlayer, int[] cards, int score, int pointLoss, float scoreMultiplier, float scoreInsurance, bool didNotDingDai, GamePlayer didNotDingDaiPlayer)
	{
		string title = gamePlayer.alias + " " + LanguageManager.Instance.GetTextValue("GamePlay.Wins");
		// When didNotDingDai is set, the other player's alias is appended with its own text.
		if (didNotDingDai)
			title += ", " + didNotDingDaiPlayer.alias + " " + LanguageManager.Instance.GetTextValue("GamePlay.DidNotPlayHighestSingle");
		Show(title, score);
	}

	public void SetAddedScore(int score)
	{
		_score.text = score.ToString();
	}

	public void PointMultiplierCallback()
	{
		// Appends, so a score of 15 with multiplier 2 reads "15 x2"; a second call appends again.
		_score.text += " x" + _pointMultiplier;
	}

	void Show(string title, int score)
	{
		_title.text = title;
		SetAddedScore(score);
		_scoreCard.ShowScoreCard();
		gameObject.SetActive(true);
	}
}
