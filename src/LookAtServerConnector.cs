/*
 * Drives a watch-only view of a four-seat card table, fed by events and operation responses from
 * the shared Big2PhotonClient singleton. Start reads the table name and the seat infos, fills the
 * four player views and subscribes four handlers; OnDestroy must remove those same handlers.
 * Incoming events update seat info, the table piles in tableCards, the pass counter and the
 * running totals in scoreList, which the score card redraws on Refresh. Play actions such as
 * sendMove and nextGame do nothing here, while leaveTable, JoinTable and entering a table move the
 * client toward other scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using ExitGames.Client.Photon;
using Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using SmartLocalization;
 

public class LookAtServerConnector : ServerConnector {
    /// <summary>
    /// Redrawn after every change to scoreList and profiles, and used to switch to the lobby scene
    /// once a leave succeeds.
    /// </summary>
    public ScoreCardScript scoreCard;

    /// <summary>
    /// Counts empty moves in a row; it returns to 0 on any move with cards, and on reaching 3 every
    /// table pile is cleared.
    /// </summary>
    public int consecutivePass;



    /// <summary>
    /// Handlers added here are the same four removed in OnDestroy, so any new subscription needs a
    /// matching removal there.
    /// </summary>
    void Start () {
        // Star the game over to allow players to leave
        gameOver = true;

        // This zero row is replaced at once by ResetScoreCard below, which rebuilds the list from
        // the stored seat scores.
        scoreList = new List<int[]>();
        scoreList.Add(new int[]{0,0,0,0});

        Big2PhotonClient c = Big2PhotonClient.Instance();
        tableName = c._table;

        c._stateChangeHandler += ClientStateChange;
        c._eventHandler += GameplayEventHandler;
        c._operationHandler += OnOperationResponse;
        c._userInfoImageHandler += UserInfoImageUpdated;

        // Both branches copy the seat info, but only empty seats (null uid) also have their
        // position set to their own index.
        for (int i = 0; i < 4; i++)
        {
            Big2PhotonClient.UserInfo info = Big2PhotonClient.Instance().userinfos[i];
            if (info.uid != null)
            {
                players[i].SetGamePlayerInfo(info);
            }
            else
            {
                players[i].SetGamePlayerInfo(info);
                players[i].position = i;
            }
        }
        ResetScoreCard();

        // One slot per seat holding the cards that seat last played; null means no pile is shown
        // for it.
        tableCards = new List<int>[4];
        for(int i = 0; i < 4; i++)
          tableCards[i] = null;
    }

    void OnGUI() {

    }


    void OnDestroy()
    {
        // The client is a singleton, so without these removals it would keep calling into this
        // destroyed component.
        Big2PhotonClient c = Big2PhotonClient.Instance();
        c._stateChangeHandler -= ClientStateChange;
        c._eventHandler -= GameplayEventHandler;
        c._operationHandler -= OnOperationResponse;
        c._userInfoImageHandler -= UserInfoImageUpdated;
    }

    /// <summary>
    /// actorNr is used directly as a seat index into both players and userinfos, so it must be 0 to
    /// 3.
    /// </summary>
    public void UserInfoImageUpdated(int actorNr)
    {
        players[actorNr].SetSprite(Big2PhotonClient.Instance().userinfos[actorNr].sprite);
        scoreCard.UpdateProfiles();
    }


    public void ClientStateChange(Big2PhotonClient.ClientState state)
    {
        Debug.Log("Look At client state chagned " + state);
        // Only EnteringTable and InTable take action; every other state is just logged.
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
                AlertPanel.Instance().showSpinner();
                break;
            // Once the client is seated, the spinner shown on EnteringTable is hidden and the
            // gameplay scene replaces this one.
            case Big2PhotonClient.ClientState.InTable:
                AlertPanel.Instance().hideSpinner();
                SceneManager.LoadScene("05OnlineGamePlay3");
                break;
            case Big2PhotonClient.ClientState.LeavingTable:
                break;
            case Big2PhotonClient.ClientState.LoggingOut:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Each case casts its parameters directly. A missing key throws KeyNotFoundException and a
    /// wrong type throws InvalidCastException. ActorNr is used as a seat index, so it must be
    /// 0 to 3.
    /// </summary>
    public void GameplayEventHandler(EventData photonEvent)
    {
        Debug.Log("Event data in RemoteServerConnector");
        switch (photonEvent.Code)
        {
            // A new player changes the seat profiles, so the score card is rebuilt from the stored
            // scores of every seated user.
            case ((byte)Big2Enum.Big2ServerEventCodes.JoinEvent) :
                int joined = (int) photonEvent.Parameters[(byte)Big2Enum.Big2EventParameterCodes.ActorNr];
                Big2PhotonClient.UserInfo newInfo = Big2PhotonClient.Instance().userinfos[joined];
                players[joined].SetGamePlayerInfo(newInfo);
                players[joined].position = joined;
                scoreCard.UpdateProfiles();
                ResetScoreCard();
                break;
            case ((byte)Big2Enum.Big2ServerEventCodes.LeaveEvent) :
                Debug.Log("TODO : Leave Event in remoteserverconnector");
                int left = (int)photonEvent.Parameters[(byte)Big2Enum.Big2EventParameterCodes.ActorNr];

                // Only after a game has ended does a leave refresh that seat, show the score card
                // and clear every seat message; during play it is just logged.
                if (gameOver)
                {
                    Debug.Log("GAME OVER!!!!");
                    Big2PhotonClient.UserInfo leftInfo = Big2PhotonClient.Instance().userinfos[left];
                    players[left].SetGamePlayerInfo(leftInfo);
                    players[left].position = left;
                    scoreCard.UpdateProfiles();
                    ResetScoreCard();

                    scoreCard.ShowScoreCard();

                    for (int i = 0; i < 4; i++)
                    {
                        players[i].SetMessage(string.Empty);
                    }
                }
                else
                {
                    Debug.Log("NOT GAME OVER!!!!");
                }
                break;
            case ((byte)Big2Enum.Big2ServerEventCodes.KickOutEvent) :
                break;
            // Marks the sending seat with the localized "ready" text; the watcher itself never
            // requests a next game.
            case ((byte)Big2Enum.Big2ServerEventCodes.NextGameEvent) :
                int ready = (int) photonEvent.Parameters[(byte)Big2Enum.Big2EventParameterCodes.ActorNr];
                AlrilioLog.LogDebug("Next game BY " + ready);
                players[ready].SetMessage(LanguageManager.Instance.GetTextValue("GamePlay.Ready!"));
                break;
            case ((byte)Big2Enum.Big2ServerEventCodes.HandEvent) :
                Debug.LogError("Got Hand, but i am only looking!!!!");
                break;
            case ((byte)Big2Enum.Big2ServerEventCodes.MoveEvent) :
                Debug.Log("I got a move event");
                // Seat, cards played (empty for a pass), that seat's remaining count and
                // achievement ids are all read before GotMove is called.
                int pos = (int) photonEvent.Parameters[(byte)Big2Enum.Big2EventParameterCodes.ActorNr];
                int[] move = (int[]) photonEvent.Parameters[(byte)Big2Enum.Big2EventParameterCodes.Cards];
                int remaining = (int)photonEvent.Parameters[(byte)Big2Enum.Big2EventParameterCodes.Remaining];
                int[] achievementIds = (int[])photonEvent.Parameters [(byte)Big2Enum.Big2EventParameterCodes.AchievementIds];
                GotMove(pos, move, remaining, achievementIds);
                break;
            case ((byte)Big2Enum.Big2ServerEventCodes.ScoreEvent) :
                Debug.Log("I got a score event");
                // Scores holds this round's change per seat, which GotScore adds to the last
                // running total.
                int[] scores = (int[]) photonEvent.Parameters[(byte)Big2Enum.Big2EventParameterCodes.Scores];
                int[] winningMove = (int[]) photonEvent.Parameters[(byte)Big2Enum.Big2EventParameterCodes.Cards];
                achievementIds = (int[])photonEvent.Parameters[(byte)Big2Enum.Big2EventParameterCodes.AchievementIds];
                GotScore(scores, winningMove, achievementIds);
                break;
            case ((byte)Big2Enum.Big2ServerEventCodes.DisconnectedType) :
                int disconnected = (int)photonEvent.Parameters[(byte)Big2Enum.Big2EventParameterCodes.ActorNr];
                players[disconnected].SetDisconnected();
                break;
            case ((byte)Big2Enum.Big2ServerEventCodes.RejoinEvent) :
                int reconnected = (int)photonEvent.Parameters[(byte)Big2Enum.Big2EventParameterCodes.ActorNr];
                Debug.Log("@@@@@@@Rejoin = " + reconnected);
                players[reconnected].SetReconnected();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only LeaveTableOp and SendMoveOp get handling; the other known codes are ignored and unknown
    /// codes are logged.
    /// </summary>
    public void OnOperationResponse(OperationResponse operationResponse)
    {
        switch (operationResponse.OperationCode)
        {
            case ((byte)Big2Enum.Big2OpCode.JoinTableOperation) :
                break;
            case ((byte)Big2Enum.Big2OpCode.LeaveTableOp) :
                // Hides the spinner shown by leaveTable whether the leave succeeded or not.
                AlertPanel.Instance().hideSpinner();
                AlrilioLog.LogDebug("Leave Table Op, handled by RemoteServerConnector");
                HandleLeaveTableResponse(operationResponse);
                break;
            case ((byte)Big2Enum.Big2OpCode.NextGameOp) :
                break;
            case ((byte)Big2Enum.Big2OpCode.SendMoveOp) :
                AlrilioLog.LogDebug("Sendmove response");
                HandleMoveResponse(operationResponse);
                break;
            default:
                Debug.Log(string.Format("Unhandled Operation Result: {0}", operationResponse.OperationCode));
                break;
        }
        
    }

    private void HandleMoveResponse(OperationResponse operationResponse)
    {
        // A zero ReturnCode means success; only failures are logged.
        if (operationResponse.ReturnCode == 0)
        {
        }
        else
        {
            Debug.Log(operationResponse.DebugMessage);
        }
    }

    private void HandleLeaveTableResponse(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == 0)
        {
            // The scene name is handed to the score card, which takes care of leaving for the
            // lobby.
            scoreCard.TurnScoreCardOff("03OnlineLobby");
        }
        else
        {
            Debug.Log(operationResponse.DebugMessage);
            // On failure the server's debug message is shown in an alert with one OK button.
            AlertPanel.Instance().addAlert(string.Empty, operationResponse.DebugMessage, new string[]{"Alert.OK"});
        }

    }

    public override bool isTableFull()
    {
        return Big2PhotonClient.Instance().IsTableFull();
    }

    public override bool canInvitePeople()
    {
        return false;   
    }

    public override void invitePeople()
    {
        //Nothing
    }

    public override void clearTable()
    {
        // Puts every seat back to a full 13-card hand with no played cards and no table pile.
        for (int i = 0; i < 4; i++)
        {
            players[i].SetCardsLeft(13);
            players[i].SetPlayedCards(null);
            tableCards[i] = null;
        }
    }


    public override void nextGame(int[] pregameItems)
    {
        // Nothing
    }
    
    public void GotHand(int[] hand)
    {
        // Nothing
    }

    public override void sendMove(int position, int[] cards)
    {
    }

    /** For looking, we'll show when people go out, but leave the logic to the gold guy. */
    private void GotMove(int position, int[] cards, int remaining, int[] achievementIds)
    {
        // For example, seat 2 plays a pair with 9 cards left: its count becomes 9, its pile shows
        // the pair and seat 3's old pile is cleared.
        players[position].SetCardsLeft(remaining);

        tableCards[position] = new List<int>(cards);

        int nextPlayerPos = (position + 1) % 4;

        tableCards[nextPlayerPos % 4] = null;

        // If seat 0 plays and seats 1, 2 and 3 then pass, the counter reaches 3 and all piles are
        // cleared, leaving the table empty before the next lead.
        if (cards.Length == 0)
        {
            consecutivePass++;
            if (consecutivePass == 3)
            {
                for (int i = 0; i < 4; i++)
                    tableCards[i] = null;
                consecutivePass = 0;
            }
        }
        else
        {
            consecutivePass = 0;
        }

        for (int i = 0; i < 4; i++)
        {
            // Every seat view is told about the move, not just the seat that made it.
            players[i].GotMove(position, remaining, cards, achievementIds, 1);
        }

        // Once a player has no cards left, the game is over, so a later LeaveEvent updates that
        // seat and shows the score card.
        if (remaining == 0)
            gameOver = true;
    }

    /// <summary>
    /// Needs scoreList to hold at least one row, which Start and ResetScoreCard always leave.
    /// </summary>
    private void GotScore(int[] scores, int[] winningMove, int[] achievementIds)
    {
        int[] last = scoreList[scoreList.Count - 1];
        int[] newScores = new int[4];
        for (int i = 0; i < 4; i++)
        {
            // Running totals: last {10,0,5,0} plus scores {-3,2,1,0} gives the new row {7,2,6,0}.
            newScores[i] = last[i] + scores[i];
        }

        scoreList.Add(newScores);
        scoreCard.Refresh();
    }

    public override void leaveTable()
    {
        // The spinner appears only if the request was sent; the LeaveTableOp response hides it
        // again.
        if (Big2PhotonClient.Instance().LeaveTable())
        {
            AlertPanel.Instance().showSpinner();
        }
    }

    // Methods that are used for things common to both looking and playing
    // Userful in switching i.e.
    public override ServerType getServerType()
    {
        return ServerType.Looking;
    }

    /// <summary>
    /// Drops the whole score history and leaves one row of each seated user's stored score, with 0
    /// for empty seats.
    /// </summary>
    private void ResetScoreCard()
    {
        scoreList.Clear();

        int[] newScores = new int[4];
        for (int i = 0; i < 4; i++)
        {
            Big2PhotonClient.UserInfo info = Big2PhotonClient.Instance().userinfos[i];
            if (info.uid != null)
            {
                newScores[i] = info.score;
            }
            else
            {
                newScores[i] = 0;
            }
        }
        scoreList.Add(newScores);
        scoreCard.Refresh();
    }

    public void JoinTable()
    {
        Debug.Log("Join Table " + tableName);
        // Uses the table name read from the client in Start.
        Big2PhotonClient.Instance().JoinTable(tableName);
    }

    public override bool ReadyWaitingForOthers()
    {
        return false;
    }
}
