using UnityEngine;

/// <summary>
/// The settings panel on the top bar; a change of bot level is saved and announced.
/// </summary>
public class AllSettingsScript : MonoBehaviour
{
	public event BotLevelHandler BotLevelChanged;

	public void SetBotLevel(int level)
	{
		PreferenceHelper.SaveBotLevel(level);
		if (BotLevelChanged != null)
			BotLevelChanged(level);
	}
}
