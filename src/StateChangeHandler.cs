/// <summary>
/// A callback receiving the client's new ClientState value after a change.
/// </summary>
public delegate void StateChangeHandler(Big2PhotonClient.ClientState state);
