/// <summary>
/// A queued achievement popup.
/// </summary>
public class AchievementWithMultiplier
{
	public Achievement _achievement;
	public int _multiplier;

	public AchievementWithMultiplier(Achievement achievement, int multiplier)
	{
		_achievement = achievement;
		_multiplier = multiplier;
	}
}
