using UnityEngine;

/// <summary>
/// Lights the earned achievements: one light per achievement index, shown while it is earned.
/// </summary>
public class AchievementPanel : MonoBehaviour
{
	public GameObject[] _lights;

	public void TurnOnAchievement(int index, bool on)
	{
		_lights[index].SetActive(on);
	}
}
