// Stand-in for the Unity engine's AudioSource, AudioClip and AudioListener (not the engine's code): no sound is
// made; a source remembers its one-shots in OneShots (host side) so they can be seen.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;

		public AudioClip()
		{
		}

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public List<AudioClip> OneShots = new List<AudioClip>();

		public void Play()
		{
		}

		public void Stop()
		{
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			OneShots.Add(clip);
		}

		internal override void OnCloned()
		{
			OneShots = new List<AudioClip>();
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}
}
