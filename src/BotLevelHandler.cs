/// <summary>
/// Carries the new bot level; AllSettingsScript.SetBotLevel raises it after saving the level.
/// </summary>
public delegate void BotLevelHandler(int level);
