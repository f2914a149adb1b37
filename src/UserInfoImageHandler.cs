/// <summary>
/// Delegate type for callbacks that receive one int actor number and return nothing.
/// </summary>
public delegate void UserInfoImageHandler(int actorNr);
