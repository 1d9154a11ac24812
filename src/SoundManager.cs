using UnityEngine;

/// <summary>
/// Plays the sound effects on its object's AudioSource while sound is on.
/// </summary>
public class SoundManager : MonoBehaviour
{
	private AudioClip[] clips;

	void Awake()
	{
		clips = new AudioClip[SoundIds.PATHS.Length];
		for (int i = 0; i < clips.Length; i++)
		{
			clips[i] = Resources.Load(SoundIds.PATHS[i]) as AudioClip;
		}
	}

	public void PlaySound(int id)
	{
		if (GameVar.GetSoundOn())
		{
			audio.clip = clips[id];
			audio.Play();
		}
	}
}
