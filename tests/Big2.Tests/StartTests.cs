/*
 * Loads the start scene for half a second on new preferences. It checks that the top bar shows
 * zero score and rounds, the active build index is 1 and the client is not logged in.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Big2.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartSceneLoadsTheMenuWithZeroScores()
		{
			HostRun.NewPrefs();
			string output = HostRun.Run("wait 0.5", "show 1TopBar");
			Assert.Contains("ScoreText \"0\"", output);
			Assert.Contains("RoundsText \"0\"", output);
			Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
			Assert.False(Big2PhotonClient.Instance().IsLoggedIn());
		}
	}
}
