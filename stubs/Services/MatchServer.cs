// Stand-in for the game's match server: not the real service; it makes up a random opponent and answers 1 to 3 s later.
using System.Collections;
using UnityEngine;

/// <summary>The server's answer to a match request: the opponent found.</summary>
public class MatchResponse
{
	public int contestType;
	public string name;
	public int level;
	public int headIcon;
}

/// <summary>Answers each match request on a later frame, 1 to 3 s of game time on, with a random opponent.</summary>
public static class MatchServer
{
	/// <summary>True: never answers (env MATCH_SERVER_SILENT=1).</summary>
	public static bool silent = System.Environment.GetEnvironmentVariable("MATCH_SERVER_SILENT") == "1";

	static readonly string[] names = { "Tom", "Anna", "Jake", "Lucy", "Max", "Nina", "Oscar", "Ruby" };
	static MatchServerHost host;

	public static void RequestMatch(int contestType, System.Action<MatchResponse> onAnswer)
	{
		if (host == null)
		{
			GameObject go = new GameObject("MatchServer");
			Object.DontDestroyOnLoad(go);
			host = go.AddComponent<MatchServerHost>();
		}
		host.StartCoroutine(Answer(contestType, onAnswer));
	}

	static IEnumerator Answer(int contestType, System.Action<MatchResponse> onAnswer)
	{
		yield return new WaitForSeconds(Random.Range(1f, 3f));
		if (silent)
		{
			yield break;
		}
		MatchResponse answer = new MatchResponse();
		answer.contestType = contestType;
		answer.name = names[Random.Range(0, names.Length)];
		answer.level = Random.Range(1, 31);
		answer.headIcon = Random.Range(0, 7);
		onAnswer(answer);
	}
}

/// <summary>The kept object the match server's answers run on.</summary>
public class MatchServerHost : MonoBehaviour
{
}
