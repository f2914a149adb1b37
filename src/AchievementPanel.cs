using UnityEngine;

/// <summary>
/// Lights the earned achievements.
/// </summary>
public class AchievementPanel : MonoBehaviour
{
	public void TurnOnAchievement(int index, bool on) { }
}
