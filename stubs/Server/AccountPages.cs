// Stand-in for the game's server: the account pages (activate, forgot, change password, update account, the three
// score resets) and the leaderboard Leaders.php. Answers are computed from the posted form and the accounts held;
// the temporary password a real server would e-mail is printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

public static partial class Server
{
	static partial void RegisterAccountPages()
	{
		Pages["Activate.php"] = Activate;
		Pages["ForgotPassword.php"] = ForgotPassword;
		Pages["ChangePassword.php"] = ChangePassword;
		Pages["UpdateAccount.php"] = UpdateAccount;
		Pages["ResetScore.php"] = f => ResetScore(ByPassword(f, "password"));
		Pages["AnonymousResetScore.php"] = f => ResetScore(Accounts.Find(x => x.Anonymous && x.DeviceId == f["deviceid"]));
		Pages["FacebookResetScore.php"] = f => ResetScore(Accounts.Find(x => x.Facebook && x.FBToken == f["facebookAccessToken"]));
		Pages["Leaders.php"] = Leaders;
	}

	static string Refused(int code, string message)
	{
		return Json("result", 0, "errorcode", code, "errormessage", message);
	}

	/// The account of the posted userid if the posted MD5 under passwordField matches, else null.
	static Account ByPassword(Form f, string passwordField)
	{
		return Accounts.Find(x => x.Uid == f["userid"] && x.Password != null && x.Password == f[passwordField]);
	}

	static object Activate(Form f)
	{
		Account a = Accounts.Find(x => x.Uid == f["userid"]);
		if (a == null || a.ActivationCode == null || a.ActivationCode != f["activationcode"]) return Refused(1, "Wrong activation code");
		a.Activated = true;
		return Json("result", 1);
	}

	static object ForgotPassword(Form f)
	{
		string email = (f["email"] ?? "").ToLower();
		Account a = Accounts.Find(x => x.Email == email);
		if (a == null) return Refused(2, "This e-mail is not registered");
		string temporary = random.Next(10000000, 100000000).ToString();
		a.Password = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(temporary))).ToLower();
		Console.WriteLine("E-mail to " + email + ": your temporary password is " + temporary);
		return Json("result", 1);
	}

	static object ChangePassword(Form f)
	{
		Account a = ByPassword(f, "oldpassword");
		if (a == null) return Refused(3, "Wrong password");
		a.Password = f["password"];
		return Json("result", 1);
	}

	/// A new alias (not another account's), a new password and a new photo, each if posted.
	static object UpdateAccount(Form f)
	{
		Account a = ByPassword(f, "oldpassword");
		if (a == null) return Refused(3, "Wrong password");
		string alias = f["alias"];
		if (Accounts.Exists(x => x != a && x.Alias == alias))
			return Json("result", 0, "errorcode", 5, "sqlcode", "23000", "errormessage", "Duplicate entry '" + alias + "' for key 'username'");
		if (!string.IsNullOrEmpty(alias)) a.Alias = alias;
		if (f["password"] != null) a.Password = f["password"];
		if (f.File("file") != null) a.Image = f.File("file");
		return Json("result", 1);
	}

	/// Points and inventory are kept.
	static object ResetScore(Account a)
	{
		if (a == null) return Refused(4, "Account not found or wrong password");
		a.Score = a.Played = a.GamesWon = a.PlayedSince30 = a.LongestStreak = a.CurrentStreak = 0;
		return Json("result", 1);
	}

	/// The top ten by total score and by average per game played, as strings; always ten rows each.
	static object Leaders(Form f)
	{
		List<Dictionary<string, string>> total = Accounts.OrderByDescending(x => x.Score).Take(10)
			.Select(x => Row(x.Alias, "score", x.Score.ToString())).ToList();
		List<Dictionary<string, string>> average = Accounts.Where(x => x.Played > 0).OrderByDescending(x => (double)x.Score / x.Played).Take(10)
			.Select(x => Row(x.Alias, "average", ((double)x.Score / x.Played).ToString("0.##", CultureInfo.InvariantCulture))).ToList();
		while (total.Count < 10) total.Add(Row("", "score", ""));
		while (average.Count < 10) average.Add(Row("", "average", ""));
		return Json("total", total, "average", average);
	}

	static Dictionary<string, string> Row(string alias, string valueKey, string value)
	{
		return new Dictionary<string, string> { { "alias", alias }, { valueKey, value } };
	}
}
