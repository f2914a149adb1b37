// Stand-in for the game's server: accounts in memory, the login operations (account, anonymous by device id,
// Facebook by token), logout, the announcement and shutdown broadcasts, and the registration page Upload.php.
// Passwords are kept as the MD5 hex the client sends (Upload.php's form and Big2PhotonClient.Login both hash).
using System;
using System.Collections.Generic;

public class Account
{
	public string Uid, Email, Password, Alias, DeviceId, FBToken, ActivationCode, Table;
	public bool Anonymous, Facebook, Activated;
	public int Score, Played, GamesWon, PlayedSince30, LongestStreak, CurrentStreak, Points, Achievements;
	public int[] Inventory = new int[12];
	public byte[] Image;
}

public static partial class Server
{
	public static readonly List<Account> Accounts = new List<Account>();
	public static string Announcement = "";
	public static long ShutDownTicks;
	static readonly Random random = new Random();

	static void RegisterAccounts()
	{
		Ops[102] = Login;               // LoginOp
		Ops[121] = AnonymousLogin;      // AnonymousLoginOp
		Ops[110] = FBLogin;             // FBLoginOp
		Ops[108] = Logout;              // LogoutOp
		Ops[132] = Announce;            // AnnouncementOperation
		Ops[134] = ShutDown;            // ServerShutdownCountdownOperation
		Pages["Upload.php"] = Upload;
		Pages["Image.php"] = f => { Account a = Accounts.Find(x => x.Uid == f["uid"]); return a == null ? null : a.Image; };
	}

	public static Account NewAccount(string alias)
	{
		Account a = new Account { Uid = (1001 + Accounts.Count).ToString(), Alias = alias };
		Accounts.Add(a);
		return a;
	}

	static void Login(Session s, Dictionary<byte, object> p)
	{
		string email = ((string)p[102]).ToLower(), password = (string)p[103];
		Account a = Accounts.Find(x => x.Email == email && x.Password == password);
		if (a == null) s.Respond(102, new Dictionary<byte, object> { { 100, false }, { 101, "Wrong e-mail or password" } });
		else LoggedIn(s, 102, a, p);
	}

	static void AnonymousLogin(Session s, Dictionary<byte, object> p)
	{
		string device = (string)p[119];
		Account a = Accounts.Find(x => x.Anonymous && x.DeviceId == device);
		if (a == null) { a = NewAccount("Guest" + (1001 + Accounts.Count)); a.Anonymous = true; a.DeviceId = device; }
		LoggedIn(s, 121, a, p);
	}

	static void FBLogin(Session s, Dictionary<byte, object> p)
	{
		string token = (string)p[110];
		Account a = Accounts.Find(x => x.Facebook && x.FBToken == token);
		if (a == null) { a = NewAccount("Facebook" + (1001 + Accounts.Count)); a.Facebook = true; a.Activated = true; a.FBToken = token; }
		LoggedIn(s, 110, a, p);
	}

	/// The answer carries the account (Big2ResponseParams' Login* keys); the device's achievements are merged in.
	static void LoggedIn(Session s, byte op, Account a, Dictionary<byte, object> p)
	{
		object local;
		if (p.TryGetValue(113, out local)) a.Achievements |= (int)local;
		s.Account = a;
		s.Respond(op, new Dictionary<byte, object> {
			{ 100, true }, { 102, a.Table }, { 103, a.Uid }, { 104, a.Alias }, { 105, a.Score }, { 106, a.Played },
			{ 107, a.Activated }, { 108, a.Facebook }, { 112, a.Image == null ? "" : "Image.php?uid=" + a.Uid },
			{ 113, a.GamesWon }, { 114, a.PlayedSince30 }, { 115, a.LongestStreak }, { 116, a.Points },
			{ 117, a.Achievements }, { 118, a.Inventory }, { 119, Announcement }, { 135, ShutDownTicks },
			{ 136, a.Anonymous }, { 137, a.CurrentStreak } });
	}

	static void Logout(Session s, Dictionary<byte, object> p)
	{
		s.Account = null;
		s.Respond(108, new Dictionary<byte, object> { { 100, true } });
	}

	/// Event 132 with the text under Data (111); it is also given at each login.
	static void Announce(Session s, Dictionary<byte, object> p)
	{
		Announcement = (string)p[117];
		s.Respond(132, new Dictionary<byte, object> { { 100, true } });
		Broadcast(132, new Dictionary<byte, object> { { 111, Announcement } });
	}

	/// Event 134 with the UTC ticks of the shutdown under Data (111); 0 cancels.
	static void ShutDown(Session s, Dictionary<byte, object> p)
	{
		ShutDownTicks = (long)p[118];
		s.Respond(134, new Dictionary<byte, object> { { 100, true } });
		Broadcast(134, new Dictionary<byte, object> { { 111, ShutDownTicks } });
	}

	/// Registration: username (e-mail), password (MD5), alias, file (the photo). The activation code is "e-mailed" to stdout.
	static object Upload(Form f)
	{
		string email = f["username"].ToLower(), alias = f["alias"];
		if (Accounts.Exists(x => x.Email == email))
			return Json("result", 0, "errorcode", 5, "sqlcode", "23000", "errormessage", "Duplicate entry '" + email + "' for key 'email'");
		if (Accounts.Exists(x => x.Alias == alias))
			return Json("result", 0, "errorcode", 5, "sqlcode", "23000", "errormessage", "Duplicate entry '" + alias + "' for key 'username'");
		Account a = NewAccount(alias);
		a.Email = email;
		a.Password = f["password"];
		a.Image = f.File("file");
		a.ActivationCode = random.Next(100000, 1000000).ToString();
		Console.WriteLine("E-mail to " + email + ": your activation code is " + a.ActivationCode);
		return Json("result", 1, "userid", a.Uid);
	}
}
