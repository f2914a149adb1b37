// Stand-in for the game's server: accounts in memory, its operations over TCP and its web pages
// over HTTP, on 127.0.0.1 only.
using System;

public static class ServerMain
{
	public static int Main(string[] args)
	{
		Console.WriteLine("Big2 server stand-in");
		return 0;
	}
}
