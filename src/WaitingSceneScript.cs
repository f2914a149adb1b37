/*
 * Shows the four seats of the waiting scene from Big2PhotonClient.userinfos. Start subscribes to
 * the client's events and draws each seat once. OnDestroy removes the same handlers, so the
 * long-lived client stops calling into a destroyed scene. Join and leave events redraw only the
 * seat they name, because the client has already stored that seat before raising the event. A
 * finished seat picture redraws its seat the same way. State changes are only logged. playerInfos
 * must hold at least four entries, one per seat index.
 */
using UnityEngine;
using System.Collections.Generic;


public class WaitingSceneScript : MonoBehaviour
{

    public PlayerInfoScript[] playerInfos;

	// Use this for initialization
	void Start () {
        // Subscribing before the first draw means a seat picture finishing right after is not
        // missed.
        Big2PhotonClient.Instance()._stateChangeHandler += ClientStateChange;
        Big2PhotonClient.Instance()._userInfoImageHandler += UserInfoImageUpdated;
        Big2PhotonClient.Instance()._eventHandler += UpdateEventHandler;
        for (int i = 0; i < 4; i++)
        {
            playerInfos[i].SetUserInfo(Big2PhotonClient.Instance().userinfos[i]);
        }
	}

    void OnDestroy()
    {
        // The same handler objects are removed; without this the client would keep calling into
        // this destroyed object.
        Big2PhotonClient.Instance()._stateChangeHandler -= ClientStateChange;
        Big2PhotonClient.Instance()._userInfoImageHandler -= UserInfoImageUpdated;
        Big2PhotonClient.Instance()._eventHandler -= UpdateEventHandler;
    }
    //When Big2PhotonClient Changes state. this is called. 
    public void ClientStateChange(Big2PhotonClient.ClientState state)
    {
        Debug.Log("Waiting Room client state chagned " + state);

        switch (state)
        {
            case Big2PhotonClient.ClientState.Disconnected:
                break;
            case Big2PhotonClient.ClientState.Connecting:
                break;
            case Big2PhotonClient.ClientState.Connected:
                break;
            case Big2PhotonClient.ClientState.Disconnecting:
                break;
            case Big2PhotonClient.ClientState.LoggingIn:
                break;
            case Big2PhotonClient.ClientState.LoggedInAnonymously:
                break;
            case Big2PhotonClient.ClientState.LoggedInWithAccount:
                break;
            case Big2PhotonClient.ClientState.EnteringRoom:
                break;
            case Big2PhotonClient.ClientState.InRoom:
                break;
            case Big2PhotonClient.ClientState.LookingAtTable:
                break;
            case Big2PhotonClient.ClientState.EnteringTable:
                break;
            case Big2PhotonClient.ClientState.InTable:
                break;
            case Big2PhotonClient.ClientState.LeavingTable:
                break;
            case Big2PhotonClient.ClientState.LoggingOut:
                break;
            default:
                break;
        }
    }

    public void UpdateEventHandler(ExitGames.Client.Photon.EventData photonEvent) {
        Debug.Log("Event data in Waiting Scene");
        switch (photonEvent.Code)
        {
            case (byte)Big2Enum.Big2ServerEventCodes.JoinEvent:
                Debug.Log("Join Event");
                // ActorNr is the seat index into both playerInfos and userinfos; OnEvent has
                // already written that seat.
                int actorNr = (int)((Dictionary<byte, object>)photonEvent.Parameters)[(byte)Big2Enum.Big2EventParameterCodes.ActorNr];
                playerInfos[actorNr].SetUserInfo(Big2PhotonClient.Instance().userinfos[actorNr]);
                break;
            case (byte)Big2Enum.Big2ServerEventCodes.LeaveEvent:
                actorNr = (int)((Dictionary<byte, object>)photonEvent.Parameters)[(byte)Big2Enum.Big2EventParameterCodes.ActorNr];
                playerInfos[actorNr].SetUserInfo(Big2PhotonClient.Instance().userinfos[actorNr]);                    
                break;
            case (byte)Big2Enum.Big2ServerEventCodes.NextGameEvent:

                break;
            case (byte)Big2Enum.Big2ServerEventCodes.MoveEvent:

                break;
            case (byte)Big2Enum.Big2ServerEventCodes.ScoreEvent:
                break;            
            case (byte)Big2Enum.Big2ServerEventCodes.TableListEvent:
                break;
            case (byte)Big2Enum.Big2ServerEventCodes.TableListUpdateEvent:
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// actorNr here is the seat number raised by LoadSeatImage once that seat's picture is set.
    /// </summary>
    public void UserInfoImageUpdated(int actorNr) {
        playerInfos[actorNr].SetUserInfo(Big2PhotonClient.Instance().userinfos[actorNr]);
    }


}
