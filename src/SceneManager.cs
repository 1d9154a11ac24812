using UnityEngine;

/// <summary>
/// Which of the five scenes the game scene shows.
/// </summary>
public class SceneManager
{
	/// <summary>Set by LoadingScene: the next FirstSceneSet picks a random scene.</summary>
	public static bool is_random_scene;
	private static SceneManager instance;
	public int sceneIndex;

	public static SceneManager Instance()
	{
		if (instance == null)
		{
			instance = new SceneManager();
		}
		return instance;
	}

	public void FirstSceneSet()
	{
		if (is_random_scene)
		{
			sceneIndex = Random.Range(0, 5);
			is_random_scene = false;
		}
	}

	public void SetScene(int index)
	{
		sceneIndex = index;
	}
}
