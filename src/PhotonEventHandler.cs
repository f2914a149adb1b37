/// <summary>
/// A callback receiving one Photon event as its EventData object.
/// </summary>
public delegate void PhotonEventHandler(ExitGames.Client.Photon.EventData photonEvent);
