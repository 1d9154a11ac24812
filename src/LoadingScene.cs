/*
 * After more than 0.1 seconds of real time it loads the scene whose id is in GameHelper.NEXTSCENE,
 * once, asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingScene : MonoBehaviour 
{
	private float timeStart;
	private bool loaded;

	void OnEnable()
	{
		timeStart = Time.realtimeSinceStartup;
	}	

	void Start()
	{

		loaded = false;
		timeStart = Time.realtimeSinceStartup;
	}
	
	void Update()
	{
		Time.timeScale = 1f;
		float timeDelta = Time.realtimeSinceStartup - timeStart;
		if (timeDelta > 0.1f)
		{
		// loaded ensures only one load starts.
		if (!loaded)
		{
			loaded = true;
			// Scene ids 1 and 2 set the random-scene flag first.
			if( GameHelper.NEXTSCENE == 2 || GameHelper.NEXTSCENE == 1)
			{
				SceneManager.is_random_scene = true;
			}
			StartCoroutine(Loading(GameHelper.NEXTSCENE));
			
		}
		}
	}

	IEnumerator Loading(int sceneId)
	{
		yield return new WaitForEndOfFrame();
		Application.LoadLevelAsync(sceneId);			
		yield return null;
	}
}
