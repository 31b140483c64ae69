// Stand-in for the Unity engine's AudioSource, AudioClip and AudioListener (not the engine's code): no sound is
// made; a source plays its clip for the clip's length in real time (times pitch), and remembers its one-shots
// in OneShots (host side) so they can be seen.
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
		double m_Start;
		bool m_Playing;

		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public List<AudioClip> OneShots = new List<AudioClip>();

		public float time
		{
			get { return m_Playing ? (float)((Time.s_RealTime - m_Start) * pitch) : 0f; }
		}

		public bool isPlaying
		{
			get { return m_Playing && clip != null && (loop || time < clip.length); }
		}

		public void Play()
		{
			m_Playing = true;
			m_Start = Time.s_RealTime;
		}

		public void Stop()
		{
			m_Playing = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			OneShots.Add(clip);
		}

		void OnEnable()
		{
			if (playOnAwake && clip != null)
				Play();
		}

		internal override void OnCloned()
		{
			m_Playing = false;
			OneShots = new List<AudioClip>();
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}
}
