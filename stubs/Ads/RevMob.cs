// Stand-in for the RevMob SDK: the types the ad script names; they show nothing.

public interface IRevMobListener
{
	void SessionIsStarted();
	void SessionNotStarted(string revMobAdType);
	void AdDidReceive(string revMobAdType);
	void AdDidFail(string revMobAdType);
	void AdDisplayed(string revMobAdType);
	void UserClickedInTheAd(string revMobAdType);
	void UserClosedTheAd(string revMobAdType);
	void InstallDidReceive(string message);
	void InstallDidFail(string message);
	void EulaIsShown();
	void EulaAccepted();
	void EulaRejected();
	void VideoLoaded();
	void VideoNotCompletelyLoaded();
	void VideoStarted();
	void VideoFinished();
	void RewardedVideoLoaded();
	void RewardedVideoNotCompletelyLoaded();
	void RewardedVideoStarted();
	void RewardedVideoFinished();
	void RewardedVideoCompleted();
	void RewardedPreRollDisplayed();
}

public class RevMob
{
	/// <summary>
	/// Returns a new object at once, showing no ad and notifying no IRevMobListener.
	/// </summary>
	public RevMobFullscreen ShowFullscreen() { return new RevMobFullscreen(); }
	public RevMobLink CreateLink() { return new RevMobLink(); }
	public void ShowPopup() { }
	public void PrintEnvironmentInformation() { }
}

public class RevMobFullscreen
{
	public void Hide() { }
	public void Release() { }
}

public class RevMobBanner
{
	public void Hide() { }
}

public class RevMobLink
{
	public void Open() { }
}
