using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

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

		/// <summary>Runs the host on commands produced one at a time, so that steps can look at the game between them.</summary>
		public static string RunSteps(IEnumerable<string> steps)
		{
			TextWriter old = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				Program.Run(new StepReader(steps.GetEnumerator()));
			}
			finally
			{
				Console.SetOut(old);
			}
			return output.ToString();
		}

		class StepReader : TextReader
		{
			readonly IEnumerator<string> _steps;
			public StepReader(IEnumerator<string> steps) { _steps = steps; }
			public override string ReadLine() { return _steps.MoveNext() ? _steps.Current : null; }
		}

		public static T Find<T>(string name) where T : Component
		{
			return EngineHost.Find(name, true).GetComponent<T>();
		}

		/// <summary>A saved single-player hand, which entering the table resumes: the user (seat 0) leads.</summary>
		public static void SaveGame(List<object> hands, List<object> tableCards)
		{
			Hashtable state = new Hashtable();
			state.Add("scores", new int[4]);
			state.Add("round", 0);
			state.Add("inGame", true);
			state.Add("lastWinner", -1);
			state.Add("turn", 0);
			state.Add("hands", hands);
			state.Add("tableCards", tableCards);
			PlayerPrefs.SetString("LocalSavedGame", MiniJSON.Json.Serialize(state));
		}
	}
}
