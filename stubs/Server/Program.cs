// Stand-in for the game's server: the console program. Ports from the command line ("TCP_PORT [WEB_PORT]"),
// else from BIG2_PORT / BIG2_WEB_PORT, else 5055 / 8080; it listens on 127.0.0.1 only.
using System;
using System.Threading;

public static class ServerMain
{
	public static int Main(string[] args)
	{
		int port = Setting(args, 0, "BIG2_PORT", 5055), webPort = Setting(args, 1, "BIG2_WEB_PORT", 8080);
		Server.Start(port, webPort);
		Console.WriteLine("Big2 server stand-in: operations on 127.0.0.1:" + Server.Port + ", web pages on http://127.0.0.1:" + webPort + "/");
		Thread.Sleep(Timeout.Infinite);
		return 0;
	}

	static int Setting(string[] args, int index, string variable, int fallback)
	{
		string s = args.Length > index ? args[index] : Environment.GetEnvironmentVariable(variable);
		return string.IsNullOrEmpty(s) ? fallback : int.Parse(s);
	}
}
