// Stand-in for the Unity engine: Animation and AudioSource, which only keep track of what is playing.
namespace UnityEngine
{
	/// <summary>Plays named clips; there is no clip data, each clip lasts clipLength seconds of game time.</summary>
	public class Animation : Behaviour
	{
		public float clipLength = 1f;
		string clip;
		float end;
		bool loop;

		/// <summary>Plays the clip once.</summary>
		public void Play(string animation)
		{
			clip = animation;
			loop = false;
			end = Time.time + clipLength;
		}

		/// <summary>Plays the clip looping.</summary>
		public void CrossFade(string animation)
		{
			clip = animation;
			loop = true;
		}

		public string playingClip => clip != null && (loop || Time.time < end) ? clip : null;
		public bool isPlaying => playingClip != null;
		public bool IsPlaying(string name) => name != null && name == playingClip;
	}

	/// <summary>Plays its clip (a flag only: there is no sound).</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		bool playing;

		public bool isPlaying => playing;

		/// <summary>Plays when there is a clip.</summary>
		public void Play() => playing = clip != null;
		public void Pause() => playing = false;
		public void Stop() => playing = false;
	}
}
