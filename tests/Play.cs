using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Test helper: a fresh run of the game in this process, started by the example as a player starts it, on
/// a saved game the test makes. Every static field of the game's classes and of the NGUI and service
/// stand-ins goes back to its value at the start of the test run, as in a new process.
/// </summary>
static class Play
{
	static readonly Dictionary<FieldInfo, object> start = Snapshot();

	static Dictionary<FieldInfo, object> Snapshot()
	{
		Dictionary<FieldInfo, object> values = new Dictionary<FieldInfo, object>();
		foreach (Type t in Types())
		{
			RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly)
					values[f] = f.GetValue(null);
		}
		return values;
	}

	static IEnumerable<Type> Types()
	{
		foreach (Type t in typeof(GameVar).Assembly.GetTypes())
			if (!t.ContainsGenericParameters)
				yield return t;
		foreach (Type t in typeof(UIWidget).Assembly.GetTypes())
			if (t.Namespace == null && !t.ContainsGenericParameters)
				yield return t;
	}

	/// <summary>Starts the game on a saved game holding these keys and values (int or string); returns what it printed.</summary>
	public static string Start(params object[] keysAndValues)
	{
		foreach (KeyValuePair<FieldInfo, object> v in start)
			v.Key.SetValue(null, v.Value);
		PlayerPrefs.path = Path.GetTempFileName();
		PlayerPrefs.DeleteAll();
		for (int i = 0; i < keysAndValues.Length; i += 2)
		{
			string key = (string)keysAndValues[i];
			object value = keysAndValues[i + 1];
			if (value is int)
				PlayerPrefs.SetInt(key, (int)value);
			else
				PlayerPrefs.SetString(key, (string)value);
		}
		return Game.Boot();
	}

	/// <summary>Runs the example's typed commands; returns what they printed.</summary>
	public static string Do(params string[] lines)
	{
		string output = "";
		foreach (string line in lines)
			output += Game.Command(line);
		return output;
	}

	public static T Get<T>(string path) where T : Component
	{
		GameObject go = Find(path);
		return go == null ? null : go.GetComponent<T>();
	}

	/// <summary>The object at that path, active or not.</summary>
	public static GameObject Find(string path)
	{
		int slash = path.IndexOf('/');
		string rootName = slash < 0 ? path : path.Substring(0, slash);
		foreach (GameObject root in Engine.Roots())
			if (root.name == rootName)
			{
				Transform t = slash < 0 ? root.transform : root.transform.Find(path.Substring(slash + 1));
				return t == null ? null : t.gameObject;
			}
		return null;
	}

	public static string Text(string path)
	{
		return Get<UILabel>(path).text;
	}

	public static bool Active(string path)
	{
		GameObject go = Find(path);
		return go != null && go.activeInHierarchy;
	}
}
