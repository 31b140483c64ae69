// Stand-in for the Unity engine's Animation, AnimationClip and AnimationState (not the engine's code): clips carry
// a name and a length but no curves; a state plays its clip for length / speed seconds of scaled time.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2
	}

	public class AnimationClip : Object
	{
		public float length;

		public AnimationClip()
		{
		}

		public AnimationClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AnimationState
	{
		internal double m_Start;
		float m_Time;
		bool m_Enabled;

		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public int layer;

		public float length { get { return clip.length; } }

		// scaled seconds since it started, times its speed (negative while queued)
		public float time
		{
			get { return m_Enabled ? (float)((Time.s_Time - m_Start) * speed) : m_Time; }
			set
			{
				m_Time = value;
				m_Start = Time.s_Time - (speed != 0f ? value / speed : 0f);
			}
		}

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled && !value)
					m_Time = time;
				else if (!m_Enabled && value)
					time = m_Time;
				m_Enabled = value;
			}
		}

		internal bool Playing
		{
			get { return m_Enabled && time < length; }
		}

		// seconds of scaled time at which it ends
		internal double End { get { return m_Start + (speed > 0f ? length / speed : 0f); } }

		// the clips carry no curves, so a mask changes nothing
		public void AddMixingTransform(Transform mix, bool recursive = true)
		{
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_States = new List<AnimationState>();
		AnimationClip m_Clip;

		public bool playAutomatically = true;

		// the default clip; it is one of the states too
		public AnimationClip clip
		{
			get { return m_Clip; }
			set
			{
				m_Clip = value;
				if (value != null && this[value.name] == null)
					AddClip(value, value.name);
			}
		}

		public AnimationState this[string name]
		{
			get { return m_States.Find(s => s.name == name); }
		}

		public bool isPlaying
		{
			get { return m_States.Exists(s => s.Playing); }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = this[newName];
			if (s == null)
			{
				s = new AnimationState();
				s.name = newName;
				m_States.Add(s);
			}
			s.clip = clip;
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = this[name];
			return s != null ? s.clip : null;
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.Playing;
		}

		public bool Play()
		{
			return m_Clip != null && Play(m_Clip.name);
		}

		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null)
				return false;
			foreach (AnimationState o in m_States)
				if (o != s && o.layer == s.layer)
					o.enabled = false;
			s.enabled = true;
			s.time = 0f;
			return true;
		}

		public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers)
		{
			return PlayQueued(animation, queue);
		}

		// CompleteOthers starts it when the playing states of its layer end
		public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers)
		{
			AnimationState s = this[animation];
			if (s == null)
				return null;
			double start = Time.s_Time;
			if (queue == QueueMode.CompleteOthers)
				foreach (AnimationState o in m_States)
					if (o != s && o.layer == s.layer && o.Playing && o.End > start)
						start = o.End;
			Play(animation);
			s.m_Start = start;
			return s;
		}

		public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f)
		{
			AnimationState s = this[animation];
			if (s == null)
				return;
			if (!s.Playing)
			{
				s.enabled = true;
				s.time = 0f;
			}
		}

		public void Stop()
		{
			foreach (AnimationState s in m_States)
				Stop(s);
		}

		static void Stop(AnimationState s)
		{
			s.enabled = false;
			s.time = 0f;
		}

		public IEnumerator GetEnumerator()
		{
			return new List<AnimationState>(m_States).GetEnumerator();
		}

		void Start()
		{
			if (playAutomatically)
				Play();
		}

		internal override void OnCloned()
		{
			List<AnimationState> states = m_States;
			m_States = new List<AnimationState>();
			foreach (AnimationState s in states)
			{
				AddClip(s.clip, s.name);
				this[s.name].layer = s.layer;
			}
		}
	}
}
