/*
 * Connects a four-seat card game to a Photon server and keeps the client's side of the session.
 * Big2Enum holds the byte codes for operations, parameter keys, events and response fields.
 * Big2Peer turns each operation into a fresh key dictionary and sends it reliably.
 * Big2PhotonClient is a singleton MonoBehaviour that calls peer.Service once a frame and moves
 * through ClientState. A public call sets a waiting state and sends an operation. The answer
 * arrives later in OnOperationResponse or OnEvent, which first update the profile, the four seats
 * and the state, and then raise the events the scenes subscribe to.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon.Lite;
using ExitGames.Client.Photon;
using UnityEngine;
/// <summary>
/// The enum values are the codes carried on the wire, so renumbering one changes what is sent or
/// how a received value is read.
/// </summary>
public class Big2Enum
{
    public enum Big2EventCode : byte
    {
        RoomList = 252
    }
    /// <summary>
    /// Passed as the first argument of OpCustom and matched again in OnOperationResponse. OnEvent
    /// also compares event codes against AnnouncementOperation and
    /// ServerShutdownCountdownOperation.
    /// </summary>
    public enum Big2OpCode : byte
    {
        EchoOp = 100,
        RegisterOp = 101,
        LoginOp = 102,
        LeaveTableOp = 104,
        NextGameOp = 106,
        SendMoveOp = 107,
        LogoutOp = 108,
        RejoinTableOp = 109,
        FBLoginOp = 110,
        LookAtTableOp = 111,
        JoinRoomOperation = 112,
        JoinTableOperation = 113,
        CreateTableOperation = 114,
        LeaveRoomOp = 115,
        CreatePrivateTableOperation = 116,
        SendChatMessageOperation = 117,
        BuyItemOperation = 119,
        RefreshPointOperation= 120,
        AnonymousLoginOp = 121,
        AnnouncementOperation = 132,
        ServerShutdownCountdownOperation = 134,
    }

    /// <summary>
    /// Keys of the request dictionaries built in Big2Peer. They are only read inside one operation,
    /// so they may reuse numbers found in the other enums.
    /// </summary>
    public enum Big2OpKey : byte
    {
        UserName = 102,
        Password = 103,
        PhoneType = 104,
        LoginToken = 105,
        LoginVersion = 106,
        LocalAchievementInt = 113,
        LoginDeviceId = 119,
        LastLoginUserId = 120,
        TableName = 107,
        MoveType = 108,
        LookAtType = 109,
        FBAccessToken = 110,
        LookAtTableName = 111,
        ChatMessage = 112,
        PregameItems = 114,
        BuyItemID = 115,
        BuyItemQuantity = 116,
        AnnouncementContent = 117,
        ServerShutDownTime = 118
    }

    /// <summary>
    /// Keys into EventData.Parameters. OnEvent reads Data, ActorNr and ActorProperties from them.
    /// </summary>
    public enum Big2EventParameterCodes : byte
    {
        // common
        ActorNr = 107,
        Code = 108,
        Cache = 109,
        Actors = 110,
        Data = 111,
        Flush = 112,
        GameId = 113,
        Hand = 114,
        Cards = 115,
        Remaining = 116,
        Scores = 117,
        forced = 118,
        AchievementIds = 119,
        ChatMessage = 120,
        PregameItems = 121,
        ScoreMultiplier = 122,
        PointMultiplier = 123,
        ScoreInsurance = 124,
        DidNotDingDaiFlat = 125,
        // commdon lite
        TargetActorNr = 253,
        Properties = 251,
        Broadcast = 250,
        ActorProperties = 249,
        GameProperties = 248,
        ReceiverGroup = 246,
        DeleteCacheOnLeave = 241,
        Group = 240,
        GroupsForRemove = 239,
        GroupsForAdd = 238,
    }

    /// <summary>
    /// Keys into the OperationResponse indexer, read by LoggedIn and OnOperationResponse.
    /// </summary>
    public enum Big2ResponseParams : byte
    {
        // commond
        OpResult = 100,
        OpError = 101,
        // login
        LoginTable = 102,
        LoginClientID = 103,
        LoginAlias = 104,
        LoginScore = 105,
        LoginPlayed = 106,
        LoginActivated = 107,
        LoginFacebook = 108,
        LoginTimeleft = 109,
        LoginLastLogin = 110,
        LoginNews = 111,
        LoginImage = 112,
        LoginGamesWon = 113,
        LoginGamesPlayedSince30 = 114,
        LoginLongestStreak = 115,
        LoginPoints = 116,
        LoginLocalAchievement = 117,
        LoginItemInventory = 118,
        LoginAnnouncement = 119,

        // joined
        JoinTableResult= 120,
        JoinTableError = 121,
        JoinTableName = 122,
        JoinActorNr = 123,
        JoinActorProperties = 124,
        JoinTableErrorCode = 125,
        JoinTableType= 126,
        // lookat
        LookAtTables = 125,
        LookAtTableName = 126,
        LookAtTableActorProperties = 127,
        //rejoin
        RejoinErrorCode = 128,
        RejoinGameState = 129,
		//achievement
		LocalAchievementInt=130,
        CurrentPoints = 131,
        BuyItemID = 132,
        BuyItemQty = 133,
        RoomName = 134,
        //shutdown
        LoginServerShutDown = 135,
        LoginAnonymous = 136,
        LoginCurrentStreak = 137,
    }

    /// <summary>
    /// Compared against EventData.Code. OnEvent applies JoinEvent and LeaveEvent to the seats
    /// before any scene handler runs.
    /// </summary>
    public enum Big2ServerEventCodes : byte
    {
        JoinEvent = 103,
        LeaveEvent = 104,
        TableInfoEvent = 105,
        RejoinEvent = 106,
        NextGameEvent = 107,
        HandEvent = 108,
        MoveEvent = 109,
        ScoreEvent = 110,
        KickOutEvent = 111,
        ForceQuitEvent = 112,
        UnreadyResultEvent = 113,
        InvitationType = 114,
        DisconnectedType = 115,
        ServerChatMessage = 116,
        TableListUpdateEvent=117,
        TableListEvent=118,
        PingEvent = 199
    }

    public enum Big2TableType : byte
    {
        NegativeTable = 100,
        PositiveTable = 101
    }

    public enum Big2ErrorCodes : byte
    {
        AlreadyInTableError = 101,
        TableNoLongerExistsError = 102,
        TableAlreadyExistError = 103,
        TableDisposedError = 104,
        JoinTableFailedError = 105,
    }

}
/// <summary>
/// Each Op method builds a new dictionary and calls OpCustom with sendReliable true. The bool it
/// returns only tells whether OpCustom took the operation for sending. The server's answer comes
/// later through the listener's OnOperationResponse, during peer.Service.
/// </summary>
public class Big2Peer : LitePeer
{
    public Big2Peer(IPhotonPeerListener listener)
        : base(listener)
    {
    }
        
    /// <summary>
    /// The user name is lower-cased before sending, so a null name throws here. The password goes
    /// out exactly as given; Big2PhotonClient.Login passes its MD5. A debug line is written only
    /// when DebugOut is ALL.
    /// </summary>
    public virtual bool OpLogin(string username, string password, int localAchievementInt)
    {
        if (this.DebugOut >= DebugLevel.ALL)
        {
            base.Listener.DebugReturn(DebugLevel.ALL, string.Format("OpLogin({0})", username));
        }
        
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters[(byte)Big2Enum.Big2OpKey.UserName] = username.ToLower();
        parameters[(byte)Big2Enum.Big2OpKey.Password] = password;
        parameters[(byte)Big2Enum.Big2OpKey.PhoneType] = (byte)1;
        parameters[(byte)Big2Enum.Big2OpKey.LoginToken] = string.Empty;
        parameters[(byte)Big2Enum.Big2OpKey.LoginVersion] = 50;
        parameters[(byte)Big2Enum.Big2OpKey.LocalAchievementInt] = localAchievementInt;
        // The device id goes with every kind of login, so each login names this device.
        parameters[(byte)Big2Enum.Big2OpKey.LoginDeviceId] = SystemInfo.deviceUniqueIdentifier;
        return this.OpCustom((byte)Big2Enum.Big2OpCode.LoginOp, parameters, true);
    }

    /// <summary>
    /// Sends the same fields as OpLogin, except that the Facebook access token replaces user name
    /// and password. The token is not lower-cased.
    /// </summary>
    public virtual bool OpFBLogin(string accessToken, int localAchievementInt)
    {
        if (this.DebugOut >= DebugLevel.ALL)
        {
            base.Listener.DebugReturn(DebugLevel.ALL, "OpFBLogin");
        }
        
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters[(byte)Big2Enum.Big2OpKey.FBAccessToken] = accessToken;
        parameters[(byte)Big2Enum.Big2OpKey.PhoneType] = (byte)1;
        parameters[(byte)Big2Enum.Big2OpKey.LoginToken] = string.Empty;
        parameters[(byte)Big2Enum.Big2OpKey.LoginVersion] = 50;        
        parameters[(byte)Big2Enum.Big2OpKey.LocalAchievementInt] = localAchievementInt;
        parameters[(byte)Big2Enum.Big2OpKey.LoginDeviceId] = SystemInfo.deviceUniqueIdentifier;
        return this.OpCustom((byte)Big2Enum.Big2OpCode.FBLoginOp, parameters, true);
    }

    /// <summary>
    /// The device id is the only identity sent; no achievement value goes with it.
    /// </summary>
    public virtual bool OpLoginAnonymous()
    {
        if (this.DebugOut >= DebugLevel.ALL)
        {
            base.Listener.DebugReturn(DebugLevel.ALL, "OpLoginAnonymous");
        }

        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters[(byte)Big2Enum.Big2OpKey.LoginDeviceId] = SystemInfo.deviceUniqueIdentifier;
        parameters[(byte)Big2Enum.Big2OpKey.PhoneType] = (byte)1;
        parameters[(byte)Big2Enum.Big2OpKey.LoginToken] = string.Empty;
        parameters[(byte)Big2Enum.Big2OpKey.LoginVersion] = 50;
        return this.OpCustom((byte)Big2Enum.Big2OpCode.AnonymousLoginOp, parameters, true);
    }
    
    /// <summary>
    /// The operation code alone carries the request, so the dictionary stays empty.
    /// </summary>
    public virtual bool OpLogout()
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();        
        return this.OpCustom((byte)Big2Enum.Big2OpCode.LogoutOp, parameters, true);
    }

    public bool OpLeaveTable()
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();        
        return this.OpCustom((byte)Big2Enum.Big2OpCode.LeaveTableOp, parameters, true);
    }

    public bool OpLeaveRoom()
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        return this.OpCustom((byte)Big2Enum.Big2OpCode.LeaveRoomOp, parameters, true);
    }

    public bool OpJoinRoom()
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();        
        return this.OpCustom((byte)Big2Enum.Big2OpCode.JoinRoomOperation, parameters, true);
    }

    /// <summary>
    /// Every table operation lower-cases the name, so names that differ only in case reach the
    /// server as the same string.
    /// </summary>
    public bool OpLookAtTable(string tablename)
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();        
        parameters[(byte)Big2Enum.Big2OpKey.LookAtTableName] = tablename.ToLower();
        return this.OpCustom((byte)Big2Enum.Big2OpCode.LookAtTableOp, parameters, true);
    }

    public bool OpJoinTable(string tablename)
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();        
        parameters[(byte)Big2Enum.Big2OpKey.TableName] = tablename.ToLower();
        return this.OpCustom((byte)Big2Enum.Big2OpCode.JoinTableOperation, parameters, true);
    }

    public bool OpRejoinTable(string tablename)
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();        
        parameters[(byte)Big2Enum.Big2OpKey.TableName] = tablename.ToLower();
        return this.OpCustom((byte)Big2Enum.Big2OpCode.RejoinTableOp, parameters, true);
    }

    public bool OpCreateRandomTable()
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        return this.OpCustom((byte)Big2Enum.Big2OpCode.CreateTableOperation, parameters, true);
    }

    public bool OpCreatePrivateTable(string tablename)
    {        
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();        
        parameters[(byte)Big2Enum.Big2OpKey.TableName] = tablename.ToLower();
        return this.OpCustom((byte)Big2Enum.Big2OpCode.CreatePrivateTableOperation, parameters, true);
    }

    /// <summary>
    /// The chosen pregame item ids go to the server as the int array given.
    /// </summary>
    public virtual bool OpNextGame(int[] pregameItems)
    {
        if (this.DebugOut >= DebugLevel.ALL)
        {
            base.Listener.DebugReturn(DebugLevel.ALL, "OpNextGame");
        }

        Dictionary<byte, object> parameters = new Dictionary<byte, object>();        
        parameters[(byte)Big2Enum.Big2OpKey.PregameItems] = pregameItems;
        return this.OpCustom((byte)Big2Enum.Big2OpCode.NextGameOp, parameters, true);
    }

    /// <summary>
    /// The played cards travel under the MoveType key.
    /// </summary>
    public virtual bool OpSendMove(int[] cards)
    {
        if (this.DebugOut >= DebugLevel.ALL)
        {
            base.Listener.DebugReturn(DebugLevel.ALL, "OpSendMove");
        }

        Dictionary<byte, object> parameters = new Dictionary<byte, object>();        
        parameters[(byte)Big2Enum.Big2OpKey.MoveType] = cards;
        return this.OpCustom((byte)Big2Enum.Big2OpCode.SendMoveOp, parameters, true);
    }
    public virtual bool OpSendChatMessage(string message)
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters[(byte)Big2Enum.Big2OpKey.ChatMessage] = message;
        return this.OpCustom((byte)Big2Enum.Big2OpCode.SendChatMessageOperation, parameters, true);
    }
    public virtual bool OpSendBuyItem(int itemID, int quantity)
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters[(byte)Big2Enum.Big2OpKey.BuyItemID] = itemID;
        parameters[(byte)Big2Enum.Big2OpKey.BuyItemQuantity] = quantity;
        return this.OpCustom((byte)Big2Enum.Big2OpCode.BuyItemOperation, parameters, true);
    }

    public virtual bool OpSendRefreshPoints()
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        return this.OpCustom((byte)Big2Enum.Big2OpCode.RefreshPointOperation, parameters, true);
    }

    public virtual bool OpAnnouncement(string content)
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters[(byte)Big2Enum.Big2OpKey.AnnouncementContent] = content;
        return this.OpCustom((byte)Big2Enum.Big2OpCode.AnnouncementOperation, parameters, true);
    }

    /// <summary>
    /// StartCountDown reads received shutdown times as UTC DateTime ticks, with 0 meaning no
    /// shutdown.
    /// </summary>
    public virtual bool OpServerShutDown(long shutDownTime)
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters[(byte)Big2Enum.Big2OpKey.ServerShutDownTime] = shutDownTime;
        return this.OpCustom((byte)Big2Enum.Big2OpCode.ServerShutdownCountdownOperation, parameters, true);
    }    

}

/// <summary>
/// Joins the game to its server: connection, login, tables and shop, kept across scenes.
/// </summary>
public class Big2PhotonClient : MonoBehaviour, IPhotonPeerListener
{
    /// <summary>
    /// The order matters: IsLoggedIn tests the range LoggedInAnonymously..LeavingTable, so a value
    /// inserted or moved changes which states count as logged in.
    /// </summary>
    public enum ClientState
    {
        Disconnected, Connecting, Connected, Disconnecting, LoggingIn, LoggedInAnonymously, LoggedInWithAccount,
        EnteringRoom, InRoom, LeavingRoom, LookingAtTable, EnteringTable, InTable, LeavingTable, LoggingOut
    }

    /// <summary>
    /// One seat. A null uid marks the seat as empty for IsTableFull and PlayerInfoScript.
    /// </summary>
    public struct UserInfo
    {
        public string uid;
        public string alias;
        public int score;
        public int played;
        public Sprite sprite;
    }

    /// <summary>
    /// Set in Awake, so Instance() returns null until then, and the most recent Awake wins.
    /// </summary>
    static Big2PhotonClient _instance;

    /// <summary>
    /// Write it through SetState so the handlers hear of the change; OnStatusChanged bypasses this
    /// on purpose.
    /// </summary>
    public ClientState state;
    public string ServerIP;
    /// <summary>The address ("host:port") the operations go to; the host sets it, like ServerIP.</summary>
    public string ServerAddress;
    public string OfflineReason;
    public string debugMessage = "";
    public string _uid;
    public string _alias;
    /// <summary>
    /// Null when no table is known. Login (a table to rejoin), join and watch answers set it;
    /// leaving, logging out and a refused rejoin clear it.
    /// </summary>
    public string _table;
    public bool _anonymous;
    public bool _facebook;
    public bool _activated;
    public int _score;
    public int _played;
    public int _currentStreak;
    public int _gamesWon;
    public int _playedSince30;
    public int _longestStreak;
    /// <summary>
    /// Replaced by the server's figure in the login and buy answers.
    /// </summary>
    public int Points;
    public Sprite _imageSprite;
    /// <summary>
    /// Indexed by seat number 0..3, the same number join and leave events carry as ActorNr.
    /// </summary>
    public UserInfo[] userinfos = new UserInfo[4];

    /// <summary>
    /// Each of these is raised only after the client has updated its own fields, so subscribers
    /// read current data.
    /// </summary>
    public event StateChangeHandler _stateChangeHandler;
    public event OperationHandler _operationHandler;
    public event PhotonEventHandler _eventHandler;
    public event UserInfoImageHandler _userInfoImageHandler;
    public event ImageHandler _imageHandler;
    public event AliasHandler _aliasHandler;

    Big2Peer peer;
    // The login to send once the connection is up (null: none).
    Func<bool> _afterConnect;
    /// <summary>
    /// The state a refused login returns to. It is not overwritten while already LoggingIn, so a
    /// second login sent before the first answer still returns to the original state.
    /// </summary>
    ClientState _stateBeforeLogin;
    /// <summary>
    /// The state a refused table operation or leave returns to.
    /// </summary>
    ClientState _stateBeforeTable;

    public static Big2PhotonClient Instance()
    {
        return _instance;
    }

    /// <summary>
    /// Creates the peer with this object as its listener and starts the service loop. Nothing that
    /// uses peer may run before this.
    /// </summary>
    void Awake()
    {
        _instance = this;
        peer = new Big2Peer(this);
        StartCoroutine(Service());
    }

    // Responses and events are delivered after the frame's Updates, as a coroutine resumes.
    System.Collections.IEnumerator Service()
    {
        while (true)
        {
            // Service sends queued operations and dispatches received ones. The listener callbacks
            // therefore run here, on the main thread, once per frame.
            peer.Service();
            yield return null;
        }
    }

    void OnApplicationQuit()
    {
        peer.Disconnect();
    }

    /// <summary>
    /// Handlers run synchronously inside this call and may call back into the client.
    /// </summary>
    void SetState(ClientState newState)
    {
        state = newState;
        if (_stateChangeHandler != null) _stateChangeHandler(newState);
    }

    /// <summary>
    /// For example, InRoom or EnteringTable count as logged in, while LoggingIn and LoggingOut do
    /// not.
    /// </summary>
    public bool IsLoggedIn() { return state >= ClientState.LoggedInAnonymously && state <= ClientState.LeavingTable; }
    /// <summary>
    /// True only when all four seats hold a uid.
    /// </summary>
    public bool IsTableFull()
    {
        foreach (UserInfo u in userinfos) if (u.uid == null) return false;
        return true;
    }

    /// <summary>Connects; with anonymous, logs in by device id once connected.</summary>
    public void Connect(bool anonymous)
    {
        // The cast gives the conditional a type, since a method group and null have none. With
        // anonymous false and a live connection, SendLogin receives null and does nothing.
        SendLogin(anonymous ? (Func<bool>)peer.OpLoginAnonymous : null);
    }

    /// <summary>The password goes to the server as its MD5, as the web pages send it.</summary>
    public void Login(string user, string password)
    {
        // Inside the lambda the stored achievement value is read when the login is actually sent,
        // which may be after the connection comes up.
        SendLogin(() => peer.OpLogin(user, HelperScript.md5(password), PlayerPrefs.GetInt("Achievement0", 0)));
    }

    public void FBLogin(string accessToken)
    {
        SendLogin(() => peer.OpFBLogin(accessToken, PlayerPrefs.GetInt("Achievement0", 0)));
    }

    // Connects first when disconnected; the login (if any) is sent once connected.
    void SendLogin(Func<bool> login)
    {
        // Disconnected: store the login, enter Connecting and start connecting. If Connect returns
        // false, the ExceptionOnConnect path drops the stored login and returns to Disconnected.
        // Connecting: only replace the stored login, so the last one asked for is sent. Any other
        // state: send the login at once.
        if (state == ClientState.Disconnected || state == ClientState.Connecting)
        {
            _afterConnect = login;
            if (state == ClientState.Connecting) return;
            SetState(ClientState.Connecting);
            if (!peer.Connect(ServerAddress, "Big2")) OnStatusChanged(StatusCode.ExceptionOnConnect);
        }
        else if (login != null)
        {
            // Saving the current state lets a refused login put it back.
            if (state != ClientState.LoggingIn) _stateBeforeLogin = state;
            SetState(ClientState.LoggingIn);
            login();
        }
    }

    /// <summary>
    /// Profile fields are only reset when the LogoutOp answer arrives. Until then IsLoggedIn is
    /// false because LoggingOut lies outside its range.
    /// </summary>
    public void Logout()
    {
        SetState(ClientState.LoggingOut);
        peer.OpLogout();
    }

    /// <summary>When not logged in, logs in anonymously first; the scene then joins on the login.</summary>
    public void JoinRoom()
    {
        // Without a login, only an anonymous login (with a connect first if needed) is sent. The
        // room join itself is not sent.
        if (!IsLoggedIn()) { Connect(true); return; }
        SetState(ClientState.EnteringRoom);
        peer.OpJoinRoom();
    }

    public void LeaveRoom()
    {
        SetState(ClientState.LeavingRoom);
        peer.OpLeaveRoom();
    }

    /// <summary>
    /// These send without a login check; only RejoinTable falls back to an anonymous login.
    /// </summary>
    public void JoinTable(string tableName) { EnterTable(() => peer.OpJoinTable(tableName)); }
    /// <summary>
    /// When not logged in, only the anonymous login goes out, and the rejoin is not sent.
    /// </summary>
    public void RejoinTable(string tableName) { if (!IsLoggedIn()) Connect(true); else EnterTable(() => peer.OpRejoinTable(tableName)); }
    public void CreateRandomTable() { EnterTable(peer.OpCreateRandomTable); }
    public void CreatePrivateTable(string tableName) { EnterTable(() => peer.OpCreatePrivateTable(tableName)); }
    /// <summary>Watches a table (no scene calls it; the host does, as a UI event would).</summary>
    public void LookAtTable(string tableName) { EnterTable(() => peer.OpLookAtTable(tableName)); }

    // EnteringTable; the answer gives InTable (LookingAtTable when watching) or, if refused, the state before.
    void EnterTable(Func<bool> send)
    {
        // The state is saved before it changes, so a refusal can restore it and a watch or join
        // answer can replace it.
        _stateBeforeTable = state;
        SetState(ClientState.EnteringTable);
        send();
    }

    /// <summary>Leaves the table sat at or watched; false when it could not be sent.</summary>
    public bool LeaveTable()
    {
        // The state changes only when the operation was accepted for sending. The saved state
        // (InTable or LookingAtTable) lets a refused leave go back.
        if (!peer.OpLeaveTable()) return false;
        _stateBeforeTable = state;
        SetState(ClientState.LeavingTable);
        return true;
    }

    /// <summary>
    /// Chosen by the _anonymous flag from the last login. Used after leaving a room or a table and
    /// after a refused room join.
    /// </summary>
    ClientState LoggedInState() { return _anonymous ? ClientState.LoggedInAnonymously : ClientState.LoggedInWithAccount; }

    /// <summary>
    /// The state is restored before the alert appears. The server's DebugMessage is shown only when
    /// the scene has an AlertPanel.
    /// </summary>
    void TableRefused(string message)
    {
        SetState(_stateBeforeTable);
        if (AlertPanel.Instance()) AlertPanel.Instance().addAlert(string.Empty, message, new string[] { "Alert.OK" });
    }

    // The seats of a join or watch answer (seat number to user); null empties them all.
    void SetSeats(System.Collections.Hashtable seats)
    {
        // Seat keys are the ints 0..3. A missing key gives null from the Hashtable indexer, which
        // leaves that seat empty.
        for (int i = 0; i < 4; i++) SetSeat(i, seats == null ? null : (System.Collections.Hashtable)seats[i]);
    }

    // A seat's user (uid, alias, score, played, image); null empties it. Its picture follows through _userInfoImageHandler.
    void SetSeat(int seat, System.Collections.Hashtable user)
    {
        // A new struct replaces the seat whole, including the old sprite, which stays null until
        // LoadSeatImage finishes. The casts throw if a field is missing or has another type.
        UserInfo info = new UserInfo();
        if (user != null)
        {
            info.uid = (string)user["uid"];
            info.alias = (string)user["alias"];
            info.score = (int)user["score"];
            info.played = (int)user["played"];
        }
        userinfos[seat] = info;
        if (user != null) StartCoroutine(LoadSeatImage(seat, info.uid, (string)user["image"]));
    }

    // A user without a picture gets a blank one at once.
    System.Collections.IEnumerator LoadSeatImage(int seat, string uid, string image)
    {
        // With no image name, there is no yield, so the blank 128×128 sprite is set and
        // _userInfoImageHandler raised inside SetSeat. That happens before the join answer's own
        // state change.
        Texture2D texture = new Texture2D(128, 128);
        if (!string.IsNullOrEmpty(image))
        {
            WWW w = new WWW("http://" + ServerIP + "/" + image);
            yield return w;
            texture = w.texture;
        }
        // The seat may have changed hands during the download. If A leaves seat 2 and B sits there
        // before A's picture arrives, A's picture is dropped.
        if (userinfos[seat].uid != uid) yield break;
        userinfos[seat].sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        if (_userInfoImageHandler != null) _userInfoImageHandler(seat);
    }
    /// <summary>Buys with points; the answer carries the new points and what was added.</summary>
    public void BuyItem(PregameItemObject item, int quantity)
    {
        // Nothing changes locally here; the BuyItemOperation answer sets Points and adds the
        // items.
        peer.OpSendBuyItem(item.id, quantity);
    }

    public void PublishAnnouncement(string content)
    {
        peer.OpAnnouncement(content);
    }

    public void PublishServerShutDown(long shutDownTime)
    {
        peer.OpServerShutDown(shutDownTime);
    }

    /// <summary>
    /// Only local: the new alias is stored and _aliasHandler raised, with nothing sent to the
    /// server.
    /// </summary>
    public void SetAlias(string alias)
    {
        _alias = alias;
        if (_aliasHandler != null) _aliasHandler();
    }

    /// <summary>
    /// The sprite covers the whole texture with a centred pivot, as the seat sprites do.
    /// </summary>
    public void SetImageSprite(Texture2D texture)
    {
        _imageSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        if (_imageHandler != null) _imageHandler();
    }

    /// <summary>
    /// Photon's listener log; every level goes to the Unity console.
    /// </summary>
    public void DebugReturn(DebugLevel level, string message) { Debug.Log(message); }

    /// <summary>
    /// Connect brings the client online. Every other status code is treated as going offline, and
    /// its enum name is kept as OfflineReason.
    /// </summary>
    public void OnStatusChanged(StatusCode statusCode)
    {
        if (statusCode == StatusCode.Connect)
        {
            OfflineReason = string.Empty;
            Func<bool> login = _afterConnect;
            _afterConnect = null;
            // With a login to send, Connected is only a step on the way: the scenes hear of the login.
            if (login == null) SetState(ClientState.Connected);
            else
            {
                // The state is set without raising handlers. SendLogin then finds Connected, saves
                // it as _stateBeforeLogin and moves to LoggingIn. Handlers first hear LoggingIn,
                // and a refused login ends in Connected.
                state = ClientState.Connected;
                SendLogin(login);
            }
        }
        else
        {
            OfflineReason = statusCode.ToString();
            _afterConnect = null;
            SetState(ClientState.Disconnected);
        }
    }

    /// <summary>
    /// The switch updates the client first. _operationHandler is then raised for every answer,
    /// including failures and codes not listed.
    /// </summary>
    public void OnOperationResponse(OperationResponse operationResponse)
    {
        switch (operationResponse.OperationCode)
        {
            case (byte)Big2Enum.Big2OpCode.LoginOp:
            case (byte)Big2Enum.Big2OpCode.FBLoginOp:
            case (byte)Big2Enum.Big2OpCode.AnonymousLoginOp:
                // Success needs both ReturnCode 0 and OpResult true. Otherwise the state saved
                // before the login returns.
                if (operationResponse.ReturnCode == 0 && (bool)operationResponse[(byte)Big2Enum.Big2ResponseParams.OpResult]) LoggedIn(operationResponse);
                else SetState(_stateBeforeLogin);
                break;
            case (byte)Big2Enum.Big2OpCode.BuyItemOperation:
                if (operationResponse.ReturnCode == 0)
                {
                    // The server's point total replaces the local one, and the bought id and
                    // quantity go to ItemManager. A failed purchase changes nothing.
                    Points = (int)operationResponse[(byte)Big2Enum.Big2ResponseParams.CurrentPoints];
                    ItemManager.Instance().AddItems((int)operationResponse[(byte)Big2Enum.Big2ResponseParams.BuyItemID], (int)operationResponse[(byte)Big2Enum.Big2ResponseParams.BuyItemQty]);
                }
                break;
            case (byte)Big2Enum.Big2OpCode.JoinRoomOperation:
                // A refused room join falls back to the logged-in state of the current login kind.
                SetState(operationResponse.ReturnCode == 0 ? ClientState.InRoom : LoggedInState());
                break;
            case (byte)Big2Enum.Big2OpCode.LeaveRoomOp:
                SetState(LoggedInState());
                break;
            case (byte)Big2Enum.Big2OpCode.RejoinTableOp:
                // A refused rejoin forgets the table, then shares the join handling below, which
                // restores the state and shows the alert.
                if (operationResponse.ReturnCode != 0) _table = null;
                goto case (byte)Big2Enum.Big2OpCode.JoinTableOperation;
            case (byte)Big2Enum.Big2OpCode.JoinTableOperation:
            case (byte)Big2Enum.Big2OpCode.CreateTableOperation:
            case (byte)Big2Enum.Big2OpCode.CreatePrivateTableOperation:
                if (operationResponse.ReturnCode != 0) TableRefused(operationResponse.DebugMessage);
                else
                {
                    // A successful join or create stores the table, fills all four seats and only
                    // then enters InTable.
                    _table = (string)operationResponse[(byte)Big2Enum.Big2ResponseParams.JoinTableName];
                    SetSeats((System.Collections.Hashtable)operationResponse[(byte)Big2Enum.Big2ResponseParams.JoinActorProperties]);
                    SetState(ClientState.InTable);
                }
                break;
            case (byte)Big2Enum.Big2OpCode.LookAtTableOp:
                if (operationResponse.ReturnCode != 0) TableRefused(operationResponse.DebugMessage);
                else
                {
                    _table = (string)operationResponse[(byte)Big2Enum.Big2ResponseParams.LookAtTableName];
                    SetSeats((System.Collections.Hashtable)operationResponse[(byte)Big2Enum.Big2ResponseParams.LookAtTableActorProperties]);
                    SetState(ClientState.LookingAtTable);
                }
                break;
            case (byte)Big2Enum.Big2OpCode.LeaveTableOp:
                // A refused leave returns to the state saved in LeaveTable. A successful one
                // clears the table and seats and returns to the logged-in state.
                if (operationResponse.ReturnCode != 0) SetState(_stateBeforeTable);
                else
                {
                    _table = null;
                    SetSeats(null);
                    SetState(LoggedInState());
                }
                break;
            case (byte)Big2Enum.Big2OpCode.LogoutOp:
                // The profile is reset whatever the ReturnCode. The state goes to Connected
                // because the connection stays open.
                _uid = _alias = _table = null;
                _anonymous = _facebook = _activated = false;
                _score = _played = _currentStreak = _gamesWon = _playedSince30 = _longestStreak = Points = 0;
                _imageSprite = null;
                SetState(ClientState.Connected);
                break;
        }
        if (_operationHandler != null) _operationHandler(operationResponse);
    }

    /// <summary>
    /// Fields are cast straight from the answer, so a missing or wrongly typed one throws before
    /// the state changes. An empty LoginTable is stored as null, so a non-null _table means a table
    /// to rejoin. The state is set last, so handlers see the full profile. The picture still
    /// arrives later through LoadImage.
    /// </summary>
    void LoggedIn(OperationResponse r)
    {
        string table = (string)r[(byte)Big2Enum.Big2ResponseParams.LoginTable];
        _table = string.IsNullOrEmpty(table) ? null : table;
        _uid = (string)r[(byte)Big2Enum.Big2ResponseParams.LoginClientID];
        _alias = (string)r[(byte)Big2Enum.Big2ResponseParams.LoginAlias];
        _score = (int)r[(byte)Big2Enum.Big2ResponseParams.LoginScore];
        _played = (int)r[(byte)Big2Enum.Big2ResponseParams.LoginPlayed];
        _activated = (bool)r[(byte)Big2Enum.Big2ResponseParams.LoginActivated];
        _facebook = (bool)r[(byte)Big2Enum.Big2ResponseParams.LoginFacebook];
        _anonymous = (bool)r[(byte)Big2Enum.Big2ResponseParams.LoginAnonymous];
        _gamesWon = (int)r[(byte)Big2Enum.Big2ResponseParams.LoginGamesWon];
        _playedSince30 = (int)r[(byte)Big2Enum.Big2ResponseParams.LoginGamesPlayedSince30];
        _longestStreak = (int)r[(byte)Big2Enum.Big2ResponseParams.LoginLongestStreak];
        _currentStreak = (int)r[(byte)Big2Enum.Big2ResponseParams.LoginCurrentStreak];
        Points = (int)r[(byte)Big2Enum.Big2ResponseParams.LoginPoints];
        ItemManager.Instance().Initialize((int[])r[(byte)Big2Enum.Big2ResponseParams.LoginItemInventory]);
        AchievementManager.Instance().LoadByAchievementInt((int)r[(byte)Big2Enum.Big2ResponseParams.LoginLocalAchievement]);
        // The achievement marks are pushed only when the current scene has an object named
        // 1TopBar.
        GameObject topBar = GameObject.Find("1TopBar");
        if (topBar) for (int i = 0; i < AchievementManager.Instance().getAchievements().Length; i++) topBar.GetComponent<TopBarScript>().SetAchievementEarned(i, AchievementManager.Instance().hasEarned(i));
        string image = (string)r[(byte)Big2Enum.Big2ResponseParams.LoginImage];
        if (!string.IsNullOrEmpty(image)) StartCoroutine(LoadImage("http://" + ServerIP + "/" + image));
        ShowAnnouncement((string)r[(byte)Big2Enum.Big2ResponseParams.LoginAnnouncement]);
        // The shutdown time is unboxed as a long; see StartCountDown for 0.
        StartCountDown((long)r[(byte)Big2Enum.Big2ResponseParams.LoginServerShutDown]);
        SetState(_anonymous ? ClientState.LoggedInAnonymously : ClientState.LoggedInWithAccount);
    }

    /// <summary>
    /// The sprite and _imageHandler follow only a download with no error.
    /// </summary>
    System.Collections.IEnumerator LoadImage(string url)
    {
        WWW w = new WWW(url);
        yield return w;
        if (string.IsNullOrEmpty(w.error)) SetImageSprite(w.texture);
    }

    /// <summary>
    /// Data is optional: TryGetValue leaves it null when absent, and ShowAnnouncement ignores an
    /// empty announcement. The client acts on announcement, shutdown, join and leave events, and
    /// every event is still passed on to _eventHandler.
    /// </summary>
    public void OnEvent(EventData photonEvent)
    {
        object data;
        photonEvent.Parameters.TryGetValue((byte)Big2Enum.Big2EventParameterCodes.Data, out data);
        // The server sends the announcement and the shutdown time as events under their operation codes.
        if (photonEvent.Code == (byte)Big2Enum.Big2OpCode.AnnouncementOperation) ShowAnnouncement((string)data);
        if (photonEvent.Code == (byte)Big2Enum.Big2OpCode.ServerShutdownCountdownOperation) StartCountDown((long)data);
        // A seat taken or freed is updated before the scenes hear of it.
        if (photonEvent.Code == (byte)Big2Enum.Big2ServerEventCodes.JoinEvent || photonEvent.Code == (byte)Big2Enum.Big2ServerEventCodes.LeaveEvent)
        {
            object user;
            // ActorNr must be present, but the properties may be absent, as on a leave. The seat
            // is then emptied.
            photonEvent.Parameters.TryGetValue((byte)Big2Enum.Big2EventParameterCodes.ActorProperties, out user);
            SetSeat((int)photonEvent.Parameters[(byte)Big2Enum.Big2EventParameterCodes.ActorNr], (System.Collections.Hashtable)user);
        }
        if (_eventHandler != null) _eventHandler(photonEvent);
    }

    void ShowAnnouncement(string content)
    {
        // The title is the localized Alert.Announcement text. Nothing is shown when content is
        // empty or the scene has no AlertPanel.
        if (!string.IsNullOrEmpty(content) && AlertPanel.Instance()) AlertPanel.Instance().addNotification(SmartLocalization.LanguageManager.Instance.GetTextValue("Alert.Announcement"), content);
    }

    // The countdown object of the current scene, if it has one; 0 ticks cancels.
    void StartCountDown(long ticks)
    {
        // For example, ticks ten seconds ahead of now differ by 100,000,000, and dividing by
        // TicksPerSecond (10,000,000) gives 10 seconds. A time already past gives a negative
        // value. 0 sets zero time left and clears the text.
        GameObject countDown = GameObject.Find("ServerCountDown");
        if (!countDown) return;
        countDown.GetComponent<ServerCountDownScript>().SetTimeLeft(ticks == 0 ? 0 : (ticks - DateTime.UtcNow.Ticks) / (float)TimeSpan.TicksPerSecond);
        if (ticks == 0) countDown.GetComponent<TextMesh>().text = string.Empty;
    }
}
