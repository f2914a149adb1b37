/// <summary>
/// A callback receiving one Photon operation response from the client library.
/// </summary>
public delegate void OperationHandler(ExitGames.Client.Photon.OperationResponse response);
