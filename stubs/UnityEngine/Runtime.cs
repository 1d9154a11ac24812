// Stand-in for the Unity engine: the game clock (Time), Application, Debug, Input and KeyCode, PlayerPrefs
// (kept in a text file), the ExecuteInEditMode attribute and the coroutine yield instructions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	/// <summary>The stand-in's game clock, advanced by Engine.Frame.</summary>
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale = 1f;
	}

	/// <summary>Scene switching, frame rate and quitting.</summary>
	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		/// <summary>-1 until the game sets it; Engine.Frame uses 1/targetFrameRate seconds.</summary>
		public static int targetFrameRate = -1;

		/// <summary>Switches to that scene at the end of the frame.</summary>
		public static void LoadLevel(int index) => Engine.RequestLoad(index);
		public static AsyncOperation LoadLevelAsync(int index) => Engine.RequestLoad(index);

		/// <summary>Runs OnApplicationQuit on every live component, then sets Engine.quit.</summary>
		public static void Quit()
		{
			foreach (GameObject g in Engine.objs.ToArray())
				if (g.activeInHierarchy)
					foreach (Component c in g.comps.ToArray())
						if (c.awoken && !c.destroyed)
							Engine.Call(c, "OnApplicationQuit");
			Engine.quit = true;
		}
	}

	/// <summary>Log lines go to stderr, only while verbose.</summary>
	public static class Debug
	{
		public static bool verbose;

		public static void Log(object message)
		{
			if (verbose)
				Console.Error.WriteLine(message);
		}

		public static void LogWarning(object message) => Log("warning: " + message);
	}

	/// <summary>Keys: Engine.KeyUp releases one key during the next frame.</summary>
	public static class Input
	{
		internal static KeyCode key;

		public static bool GetKeyUp(KeyCode k) => k != KeyCode.None && k == key;
	}

	/// <summary>Key codes (Unity's numbers).</summary>
	public enum KeyCode
	{
		None = 0, Backspace = 8, Escape = 27
	}

	/// <summary>Saved settings, kept in a text file of `key TAB type TAB value` lines, written on every change.</summary>
	public static class PlayerPrefs
	{
		static string file;
		static Dictionary<string, string[]> store;

		/// <summary>Default: env PLAYERPREFS_FILE, else "playerprefs.txt" in the working directory; setting it reloads.</summary>
		public static string path
		{
			get
			{
				if (file == null)
					file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
				if (string.IsNullOrEmpty(file))
					file = "playerprefs.txt";
				return file;
			}
			set
			{
				file = value;
				store = null;
			}
		}

		static Dictionary<string, string[]> Store
		{
			get
			{
				if (store == null)
				{
					store = new Dictionary<string, string[]>();
					if (File.Exists(path))
						foreach (string line in File.ReadAllLines(path))
						{
							string[] p = line.Split('\t');
							if (p.Length == 3)
								store[Unescape(p[0])] = new[] { p[1], Unescape(p[2]) };
						}
				}
				return store;
			}
		}

		static string Get(string key, string type) => Store.TryGetValue(key, out string[] v) && v[0] == type ? v[1] : null;

		static void Set(string key, string type, string value)
		{
			Store[key] = new[] { type, value };
			Save();
		}

		public static int GetInt(string key, int defaultValue = 0) => Get(key, "int") is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		public static void SetInt(string key, int value) => Set(key, "int", value.ToString(CultureInfo.InvariantCulture));
		public static string GetString(string key, string defaultValue = "") => Get(key, "string") ?? defaultValue;
		public static void SetString(string key, string value) => Set(key, "string", value ?? "");
		public static bool HasKey(string key) => Store.ContainsKey(key);

		public static void DeleteAll()
		{
			Store.Clear();
			Save();
		}

		public static void Save() => File.WriteAllLines(path, Store.Select(kv => Escape(kv.Key) + "\t" + kv.Value[0] + "\t" + Escape(kv.Value[1])));

		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				b.Append(c);
			}
			return b.ToString();
		}
	}

	/// <summary>Marks a script that also runs in the editor (no effect here).</summary>
	public class ExecuteInEditMode : Attribute
	{
	}

	/// <summary>Base of what a coroutine can yield.</summary>
	public class YieldInstruction
	{
	}

	/// <summary>Resumes the coroutine at the end of the frame.</summary>
	public class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>Resumes the coroutine after that much game time.</summary>
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>A running coroutine; yielding it waits until it ends.</summary>
	public class Coroutine : YieldInstruction
	{
		internal Engine.Routine r;
	}

	/// <summary>A scene load or unload in progress.</summary>
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}
}
