using UnityEngine;

public class LoopAnimation : MonoBehaviour
{
	/// <summary>
	/// Both names are static, so every LoopAnimation shares the last pair set by any instance.
	/// </summary>
	static string animationStart = null;
	static string animationName = null;
	
	public void SetAnimationNames(string animationStart, string animationLoop)
	{
		LoopAnimation.animationStart = animationStart;
		LoopAnimation.animationName = animationLoop;
		animation.Play(animationStart);
	}
	
	// Update is called once per frame
	void Update () {
		// Until a start clip is set this does nothing; afterwards it crossfades to the loop clip
		// each frame the start clip is not playing.
		if(animationStart != null && !animation.IsPlaying(animationStart))
		{
			animation.CrossFade(animationName);
		}
	}

}
