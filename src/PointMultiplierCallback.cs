using UnityEngine;

/// <summary>
/// Relays animation events by method name. The event names in the clips must match
/// AchievementCallback and WinAnimationCallback.
/// </summary>
public class PointMultiplierCallback : MonoBehaviour {
	public AchievementItemScript _achievementItem;
	public TheyWinAnimationEvent _winAnimation;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//AnimationEvent
	private void AchievementCallback()
	{
		_achievementItem.CreateMultiplierCoins();
	}

	//AnimationEvent
	private void WinAnimationCallback()
	{
		_winAnimation.PointMultiplierCallback();
	}
}
