/*
 * Replays this object's alpha and position tweens from the start 0.2 seconds after OnFinish, so
 * the effect loops.
 */
using UnityEngine;

public class LightTweenManager : MonoBehaviour
{
	private TweenAlpha alphaTweener;
	private TweenPosition positionTweener;
	
	private void Awake() 
	{
		alphaTweener = GetComponent<TweenAlpha>();
		positionTweener = GetComponent<TweenPosition>();	
	}
	
	public void OnFinish()
	{
		// Invoke finds the method by its name string.
		Invoke("RestartTweens", 0.2f);
	}

	private void RestartTweens()
	{
		alphaTweener.ResetToBeginning();
		alphaTweener.PlayForward();
		positionTweener.ResetToBeginning();
		positionTweener.PlayForward();
	}	
}
