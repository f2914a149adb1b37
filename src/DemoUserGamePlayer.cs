using UnityEngine;

/// <summary>
/// The tutorial's user seat; the two flags switch the move countdown on or off per lesson.
/// </summary>
public class DemoUserGamePlayer : UserGamePlayer
{
	public bool _shouldCountDown;
	public bool _ignoreCountDown;
}
