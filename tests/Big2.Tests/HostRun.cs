using System;
using System.IO;

namespace Big2.Tests
{
	/// <summary>Runs the host in this process on piped commands and returns what it printed.</summary>
	public static class HostRun
	{
		public static string NewPrefs()
		{
			string prefs = Path.Combine(Path.GetTempPath(), "big2-" + Guid.NewGuid().ToString("N") + ".prefs");
			Environment.SetEnvironmentVariable("BIG2_PREFS", prefs);
			return prefs;
		}

		public static string Run(params string[] commands)
		{
			TextWriter old = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				Program.Run(new StringReader(string.Join("\n", commands) + "\n"));
			}
			finally
			{
				Console.SetOut(old);
			}
			return output.ToString();
		}
	}
}
