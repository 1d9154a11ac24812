using UnityEngine;

public class LoopAnimation : MonoBehaviour
{
	/// <summary>
	/// Each LoopAnimation keeps the pair last set on it.
	/// </summary>
	string animationStart = null;
	string animationLoop = null;
	
	public void SetAnimationNames(string animationStart, string animationLoop)
	{
		this.animationStart = animationStart;
		this.animationLoop = animationLoop;
		animation.Play(animationStart);
	}
	
	// Update is called once per frame
	void Update () {
		// Until a start clip is set this does nothing; afterwards it crossfades to the loop clip
		// each frame the start clip is not playing.
		if(animationStart != null && !animation.IsPlaying(animationStart))
		{
			animation.CrossFade(animationLoop);
		}
	}

}
