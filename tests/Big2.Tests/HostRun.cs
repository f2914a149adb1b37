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

		/// Runs the host on commands (strings) with checks (Actions) run between them and waits (Func&lt;bool&gt;: frames
		/// run until it is true, at most 10 s); returns what it printed.
		public static string Run(params object[] steps)
		{
			return Capture(new Steps(steps));
		}

		static string Capture(TextReader input)
		{
			TextWriter old = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try { Program.Run(input); }
			finally { Console.SetOut(old); }
			return output.ToString();
		}

		class Steps : TextReader
		{
			readonly Queue<object> steps;
			public Steps(object[] s) { steps = new Queue<object>(s); }

			DateTime until = DateTime.MaxValue;

			public override string ReadLine()
			{
				while (steps.Count > 0 && !(steps.Peek() is string))
				{
					Func<bool> wait = steps.Peek() as Func<bool>;
					if (wait == null) ((Action)steps.Dequeue())();
					else if (wait() || DateTime.Now > until) { steps.Dequeue(); until = DateTime.MaxValue; }
					else { if (until == DateTime.MaxValue) until = DateTime.Now.AddSeconds(10); return "wait 0.05"; }
				}
				return steps.Count > 0 ? (string)steps.Dequeue() : null;
			}
		}

		/// <summary>Runs the host on commands produced one at a time, so that steps can look at the game between them.</summary>
		public static string RunSteps(IEnumerable<string> steps)
		{
			return Capture(new StepReader(steps.GetEnumerator()));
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
