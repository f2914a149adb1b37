// Stand-in for the game's server: the lobby room and its tables (by name, four seats). Entering the room gives the
// table list (event 118: Data 111 = Hashtable name -> player count as a string); a count change goes to the room as
// 117; a seat taken or freed goes to the table's players and watchers as 103 (ActorNr 107, the user under 249) or
// 104. Private tables are joined by name and not listed. A seat is kept when its player drops, for RejoinTable.
// It deals no games.
using System;
using System.Collections;
using System.Collections.Generic;

public class Table
{
	public string Name;
	public bool Private;
	public Account[] Seats = new Account[4];

	public int Count { get { int n = 0; foreach (Account a in Seats) if (a != null) n++; return n; } }
}

public partial class Session
{
	public bool InRoom;
	/// The table sat at or watched.
	public Table Table;
}

public static partial class Server
{
	public static readonly Dictionary<string, Table> Tables = new Dictionary<string, Table>();
	static int tableNumber;

	static partial void RegisterTables()
	{
		Tables.Clear();
		tableNumber = 0;
		Ops[112] = JoinRoom;            // JoinRoomOperation
		Ops[115] = LeaveRoom;           // LeaveRoomOp
		Ops[113] = JoinTable;           // JoinTableOperation
		Ops[114] = CreateTable;         // CreateTableOperation
		Ops[116] = CreatePrivateTable;  // CreatePrivateTableOperation
		Ops[111] = LookAtTable;         // LookAtTableOp
		Ops[104] = LeaveTable;          // LeaveTableOp
		Ops[109] = RejoinTable;         // RejoinTableOp
	}

	static void JoinRoom(Session s, Dictionary<byte, object> p)
	{
		if (s.Account == null) { Refuse(s, 112, 105, "Not logged in"); return; }
		s.InRoom = true;
		s.Respond(112, new Dictionary<byte, object> { { 100, true } });
		Hashtable list = new Hashtable();
		foreach (Table t in Tables.Values) if (!t.Private) list[t.Name] = t.Count.ToString();
		s.Event(118, new Dictionary<byte, object> { { 111, list } });
	}

	static void LeaveRoom(Session s, Dictionary<byte, object> p)
	{
		s.InRoom = false;
		s.Respond(115, new Dictionary<byte, object> { { 100, true } });
	}

	static void JoinTable(Session s, Dictionary<byte, object> p)
	{
		Table t = Find(s, 113, (string)p[107]);
		if (t == null) return;
		int seat = Array.IndexOf(t.Seats, null);
		if (seat < 0) Refuse(s, 113, 105, "The table " + t.Name + " is full");
		else Sit(s, t, seat, 113);
	}

	static void CreateTable(Session s, Dictionary<byte, object> p)
	{
		string name;
		do name = "table" + ++tableNumber; while (Tables.ContainsKey(name));
		Create(s, 114, name, false);
	}

	static void CreatePrivateTable(Session s, Dictionary<byte, object> p)
	{
		string name = (string)p[107];
		if (Tables.ContainsKey(name)) Refuse(s, 116, 103, "The table name " + name + " is taken");
		else Create(s, 116, name, true);
	}

	static void Create(Session s, byte op, string name, bool isPrivate)
	{
		if (!LoggedIn(s, op)) return;
		Table t = new Table { Name = name, Private = isPrivate };
		Tables[name] = t;
		Sit(s, t, 0, op);
	}

	/// Watching: the answer has the table's name (126) and its seats (127).
	static void LookAtTable(Session s, Dictionary<byte, object> p)
	{
		Table t = Find(s, 111, (string)p[111]);
		if (t == null) return;
		s.InRoom = false;
		s.Table = t;
		s.Respond(111, new Dictionary<byte, object> { { 100, true }, { 126, t.Name }, { 127, SeatsOf(t) } });
	}

	static void LeaveTable(Session s, Dictionary<byte, object> p)
	{
		Table t = s.Table;
		if (t == null) { Refuse(s, 104, 102, "Not at a table"); return; }
		s.Table = null;
		s.Respond(104, new Dictionary<byte, object> { { 100, true } });
		int seat = s.Account == null ? -1 : Array.IndexOf(t.Seats, s.Account);
		if (seat < 0) return;
		t.Seats[seat] = null;
		s.Account.Table = null;
		if (t.Count == 0) Tables.Remove(t.Name);
		Tell(t, s, 104, new Dictionary<byte, object> { { 107, seat } });
		Changed(t);
	}

	/// Back to the seat kept for this player; the others hear RejoinEvent 106.
	static void RejoinTable(Session s, Dictionary<byte, object> p)
	{
		string name = (string)p[107];
		Table t;
		int seat = s.Account != null && Tables.TryGetValue(name, out t) ? Array.IndexOf(t.Seats, s.Account) : -1;
		if (seat < 0)
		{
			if (s.Account != null && s.Account.Table == name) s.Account.Table = null;
			Refuse(s, 109, 102, "You are no longer at table " + name);
			return;
		}
		t = Tables[name];
		s.InRoom = false;
		s.Table = t;
		s.Respond(109, Joined(t, seat));
		Tell(t, s, 106, new Dictionary<byte, object> { { 107, seat } });
	}

	/// Logged in and not seated at any table.
	static bool LoggedIn(Session s, byte op)
	{
		if (s.Account == null) { Refuse(s, op, 105, "Not logged in"); return false; }
		foreach (Table t in Tables.Values)
			if (Array.IndexOf(t.Seats, s.Account) >= 0) { Refuse(s, op, 101, "Already at table " + t.Name); return false; }
		return true;
	}

	static Table Find(Session s, byte op, string name)
	{
		Table t;
		if (!Tables.TryGetValue(name, out t)) { Refuse(s, op, 102, "No table " + name); return null; }
		return LoggedIn(s, op) ? t : null;
	}

	static void Sit(Session s, Table t, int seat, byte op)
	{
		t.Seats[seat] = s.Account;
		s.Account.Table = t.Name;
		s.InRoom = false;
		s.Table = t;
		s.Respond(op, Joined(t, seat));
		Tell(t, s, 103, new Dictionary<byte, object> { { 107, seat }, { 249, User(s.Account) } });
		Changed(t);
	}

	/// A seated answer: result, the table's name (122), the seat (123) and all seats (124).
	static Dictionary<byte, object> Joined(Table t, int seat)
	{
		return new Dictionary<byte, object> { { 100, true }, { 122, t.Name }, { 123, seat }, { 124, SeatsOf(t) } };
	}

	/// The return code is the Big2ErrorCodes value; the message also goes as OpError (101).
	static void Refuse(Session s, byte op, byte errorCode, string message)
	{
		s.Respond(op, new Dictionary<byte, object> { { 100, false }, { 101, message } }, errorCode, message);
	}

	/// Seat number -> the user there, for the taken seats.
	static Hashtable SeatsOf(Table t)
	{
		Hashtable seats = new Hashtable();
		for (int i = 0; i < 4; i++) if (t.Seats[i] != null) seats[i] = User(t.Seats[i]);
		return seats;
	}

	static Hashtable User(Account a)
	{
		return new Hashtable { { "uid", a.Uid }, { "alias", a.Alias }, { "score", a.Score }, { "played", a.Played }, { "image", a.Image == null ? "" : "Image.php?uid=" + a.Uid } };
	}

	/// To the others at the table (players and watchers).
	static void Tell(Table t, Session except, byte code, Dictionary<byte, object> parameters)
	{
		foreach (Session x in Sessions.ToArray()) if (x.Table == t && x != except) x.Event(code, parameters);
	}

	/// A listed table's new count to the room.
	static void Changed(Table t)
	{
		if (t.Private) return;
		foreach (Session x in Sessions.ToArray())
			if (x.InRoom) x.Event(117, new Dictionary<byte, object> { { 111, new Hashtable { { t.Name, t.Count.ToString() } } } });
	}
}
