// Host: the console program that plays Unity's part: it registers the scene table, loads build index 0,
// runs frames and takes typed commands from standard input, one per line.
//
// Settings (environment variables):
//   BIG2_PREFS      file that keeps PlayerPrefs (default big2.prefs in the current directory)
//   BIG2_DEVICE_ID  SystemInfo.deviceUniqueIdentifier (default device-1)
//   BIG2_SERVER     the server stand-in's address (read by the parts that connect to it)
//   BIG2_WEB        the server stand-in's web address (read by the parts that call its pages)
//   BIG2_FB_TOKEN   the sign-in stand-in's token
//
// Commands ("#" starts a comment line; a NAME with spaces may be written in double quotes):
//   click NAME            mouse down, up and up-as-button on the active object NAME
//   drag NAME DX DY       mouse down on NAME, drag by DX,DY screen pixels, mouse up
//   type CONTROL TEXT     the GUI text field named CONTROL gets TEXT
//   press LABEL           the GUI button LABEL is pressed
//   key KEY               a key press (KeyCode name)
//   call NAME METHOD [ARG] call METHOD on every script of NAME (active or not), ARG converted to its parameter
//   wait SECONDS          run frames for that much real time
//   scene NAME            load a scene by name or build index
//   show [NAME]           the active objects (under NAME) with their texts
//   quit                  stop
//
// Scenes: every static method Register() of a class whose name starts with "Scenes" (files Scenes*.cs) is
// called in class-name order and calls EngineHost.RegisterScene(index, name, builder).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static int Main()
	{
		return Run(Console.In);
	}

	public static int Run(TextReader input)
	{
		EngineHost.Reset();
		List<Type> tables = new List<Type>();
		foreach (Type t in typeof(Program).Assembly.GetTypes())
			if (t.Name.StartsWith("Scenes") && t.GetMethod("Register", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null) tables.Add(t);
		tables.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
		foreach (Type t in tables) t.GetMethod("Register", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(null, null);
		if (!EngineHost.HasScene(0)) EngineHost.RegisterScene(0, "Start", () => { });
		EngineHost.LoadScene(0);
		EngineHost.RunFrames(5);
		string line;
		while ((line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line == "" || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			if (!Execute(line)) break;
			EngineHost.RunFrames(5);
		}
		EngineHost.Quit();
		return 0;
	}

	static bool Execute(string line)
	{
		List<string> w = Split(line, 2);
		string command = w[0], rest = w.Count > 1 ? w[1] : null;
		try
		{
			switch (command)
			{
			case "quit":
				return false;
			case "click":
				GameObject clicked = Active(Unquote(rest));
				if (clicked != null) EngineHost.Click(clicked);
				break;
			case "drag":
				List<string> d = Split(rest, 3);
				GameObject dragged = Active(Unquote(d[0]));
				if (dragged != null) EngineHost.Drag(dragged, Number(d[1]), Number(d[2]));
				break;
			case "type":
				List<string> t = Split(rest, 2);
				EngineHost.Type(Unquote(t[0]), t.Count > 1 ? t[1] : "");
				break;
			case "press":
				EngineHost.Press(Unquote(rest));
				break;
			case "key":
				EngineHost.Key((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
				break;
			case "call":
				List<string> c = Split(rest, 3);
				GameObject target = EngineHost.Find(Unquote(c[0]), true);
				if (target == null) Console.WriteLine("error: no object " + c[0]);
				else if (EngineHost.Call(target, c[1], c.Count > 2 ? c[2] : null) == 0) Console.WriteLine("error: no method " + c[1] + " on " + c[0]);
				break;
			case "wait":
				EngineHost.RunFor(Number(rest));
				break;
			case "scene":
				int index;
				if (int.TryParse(rest, out index)) EngineHost.LoadScene(index);
				else EngineHost.LoadScene(Unquote(rest));
				break;
			case "show":
				string name = rest == null ? null : Unquote(rest);
				if (name != null && EngineHost.Find(name, false) == null) Console.WriteLine("error: no active object " + name);
				foreach (string s in EngineHost.Show(name)) Console.WriteLine(s);
				break;
			default:
				Console.WriteLine("error: unknown command " + command);
				break;
			}
		}
		catch (Exception e) when (e is ArgumentException || e is FormatException || e is ArgumentOutOfRangeException || e is NullReferenceException || e is InvalidCastException || e is OverflowException)
		{
			Console.WriteLine("error: bad command: " + line);
		}
		return true;
	}

	static GameObject Active(string name)
	{
		GameObject go = EngineHost.Find(name, false);
		if (go == null) Console.WriteLine("error: no active object " + name);
		return go;
	}

	static float Number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static string Unquote(string s)
	{
		return s.Length > 1 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;
	}

	// At most max words; the last one is the rest of the line. A word in double quotes may hold spaces.
	static List<string> Split(string s, int max)
	{
		List<string> words = new List<string>();
		int i = 0;
		while (i < s.Length)
		{
			while (i < s.Length && s[i] == ' ') i++;
			if (i == s.Length) break;
			if (words.Count == max - 1) { words.Add(s.Substring(i).TrimEnd()); break; }
			int end = s[i] == '"' ? s.IndexOf('"', i + 1) + 1 : s.IndexOf(' ', i);
			if (end <= 0) end = s.Length;
			words.Add(s.Substring(i, end - i));
			i = end;
		}
		return words;
	}
}
