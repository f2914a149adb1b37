/*
 * Hub for the top bar, passing score, rounds, streak and points to their child displays. It shows
 * each achievement's earned state on the panel, saves PlayerPrefs on quit, and forwards the
 * menu-showing query and shop opening.
 */
using UnityEngine;

public class TopBarScript : MonoBehaviour {
	public TopBarScoreScript scoreScript;
	public TopBarRoundsScript roundsScript;
	public TopBarPointsScript pointsScript;
	public TopBarStreakScript streakScript;
    public AchievementPanel achievementPanel;
    public SubMenuControl _subMenu;
    public MenuShopButton _menuShopButton;
	/// <summary>
	/// Once HidePoints sets this to false, nothing in this class sets it back to true.
	/// </summary>
	public bool _showPoints = true;

	// Use this for initialization
	void Start () {
		// For each achievement index the earned state is pushed to the panel; the length is read
		// again on every pass.
		for (int i = 0; i < AchievementManager.Instance().getAchievements().Length; i++) SetAchievementEarned(i, AchievementManager.Instance().hasEarned(i));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void UpdateScoreAndRounds(int score, int rounds, int streak)
	{
		scoreScript.SetScore(score);
		roundsScript.SetRounds(rounds);
        streakScript.SetStreak(streak);
	}
	
	public void HidePoints()
	{
		_showPoints = false;
		pointsScript.HidePoint();
	}
	
	public void UpdatePoints(int points)
	{
		if ( _showPoints )
		{
			pointsScript.SetPoints(points);
		} 
		else 
		{
			pointsScript.HidePoint();
		}
	}
	
	public void AddPoints(int points)
	{
		if ( _showPoints )
		{
			pointsScript.AddPoints(points);
		} 
		else 
		{
			// While hidden, added points are not added to the points display's running total.
			pointsScript.HidePoint();
		}
	}

    public void SetAchievementEarned(int index, bool on)
    {
        achievementPanel.TurnOnAchievement(index, on);
    }

    void OnApplicationQuit()
    {
        // Writes pending PlayerPrefs changes to disk before the app exits.
        PlayerPrefs.Save();
    }

    public bool IsMenuShowing()
    {
        return _subMenu.isShowing();
    }
    
    public void showShop() {
		_menuShopButton.ShowShop ();
	}
}
