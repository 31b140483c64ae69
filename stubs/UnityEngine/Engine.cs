// Stand-in for the Unity engine's player loop (not the engine's code, and not Unity API): the host side that the
// example and the tests call to reset the world and step it frame by frame, plus the bookkeeping behind
// Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy, coroutines, Invoke, Destroy, Instantiate,
// SendMessage and level loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<string> Levels = new List<string>();
		public static Action<string> LevelLoaded;
		public static bool QuitRequested;
		public static List<string> Log = new List<string>();

		internal static List<GameObject> s_Objects = new List<GameObject>();
		static List<Coroutine> s_Coroutines = new List<Coroutine>();
		static List<InvokeCall> s_Invokes = new List<InvokeCall>();
		static List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();
		static Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		static int s_PendingLevel = -1;
		/// <summary>
		/// Every frame advances time by this fixed step. In Unity, deltaTime follows the real time
		/// each frame took, so frame counts and timings here do not vary between runs.
		/// </summary>
		const float kFrameTime = 1f / 30f;
		const double kTimeEps = 1e-5;

		class InvokeCall
		{
			public MonoBehaviour Owner;
			public string Method;
			public double Due;
			public float Rate;
		}

		// fresh world: every object destroyed (DontDestroyOnLoad ones too), time, input, levels and log cleared,
		// PlayerPrefs reloaded from persistentDataPath (the argument, else the setting)
		public static void Reset(string persistentDataPath = null)
		{
			while (s_Objects.Count > 0)
			{
				GameObject go = s_Objects[0];
				DestroyNow(go.transform.root.gameObject);
				s_Objects.Remove(go);
			}
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_Destroys.Clear();
			s_PendingLevel = -1;
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			AudioListener.volume = 1f;
			AudioListener.pause = false;
			// Seeding with zero on every reset makes random sequences repeat across runs. Unity
			// picks a different seed each time the player starts.
			Random.seed = 0;
			Levels = new List<string>();
			LevelLoaded = null;
			QuitRequested = false;
			Application.s_LoadedLevelName = "";
			Application.s_PersistentDataPath = persistentDataPath;
			PlayerPrefs.Load();
			Log.Clear();
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++)
				Frame();
		}

		// frames until that much unscaled time passed
		public static void RunFor(float seconds)
		{
			double end = Time.s_RealTime + seconds - kTimeEps;
			while (Time.s_RealTime < end)
				Frame();
		}

		public static void Frame()
		{
			// a load asked for between frames belongs to the end of the last one
			LoadPendingLevel();
			int fixedSteps = Time.Advance(kFrameTime);
			List<Behaviour> live = new List<Behaviour>();
			foreach (GameObject go in s_Objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_Components.ToArray())
						if (c is Behaviour)
							live.Add((Behaviour)c);
			// Only behaviours collected before Start runs take part in this frame. A component
			// added during Start, Update or a coroutine gets its Start on the next frame.
			foreach (Behaviour b in live)
				if (!b.m_Started && b.enabled && b.gameObject.activeInHierarchy && !b.m_Destroyed)
				{
					b.m_Started = true;
					IEnumerator routine = CallMethod(b, "Start") as IEnumerator;
					if (routine != null && b is MonoBehaviour)
						StartCoroutine((MonoBehaviour)b, routine);
				}
			for (int i = 0; i < fixedSteps; i++)
				Send(live, "FixedUpdate");
			Send(live, "Update");
			RunInvokes();
			RunCoroutines(false);
			Send(live, "LateUpdate");
			RunCoroutines(true);
			RunDestroys();
			LoadPendingLevel();
			Input.EndFrame();
		}

		static void Send(List<Behaviour> live, string message)
		{
			foreach (Behaviour b in live)
				if (b.m_Started && b.enabled && b.gameObject.activeInHierarchy && !b.m_Destroyed)
					CallMethod(b, message);
		}

		#region messages

		static MethodInfo FindMethod(Type type, string name, int args)
		{
			string key = type.FullName + ":" + name + ":" + args;
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(Object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == args)
					{
						found = m;
						break;
					}
			s_Methods[key] = found;
			return found;
		}

		static object Call(MethodInfo m, object target, object[] args)
		{
			try
			{
				return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return null;
			}
		}

		// calls a parameterless method by name if the component has one; exceptions are logged, as the engine does
		internal static object CallMethod(Component c, string name)
		{
			MethodInfo m = FindMethod(c.GetType(), name, 0);
			return m != null ? Call(m, c, null) : null;
		}

		// SendMessage to one component: the one-argument method (given the value) or the parameterless one
		internal static bool SendTo(Component c, string name, object value)
		{
			MethodInfo m = FindMethod(c.GetType(), name, 1);
			if (m != null)
			{
				Call(m, c, new object[] { value });
				return true;
			}
			m = FindMethod(c.GetType(), name, 0);
			if (m == null)
				return false;
			Call(m, c, null);
			return true;
		}

		#endregion

		#region activation and destruction

		// the component is on an active object: Awake once, then OnEnable if enabled
		internal static void Activate(Component c)
		{
			if (!c.m_Awoken)
			{
				c.m_Awoken = true;
				CallMethod(c, "Awake");
			}
			if (c is Behaviour && ((Behaviour)c).enabled && !c.m_OnEnableCalled && !c.m_Destroyed && c.gameObject.activeInHierarchy)
			{
				c.m_OnEnableCalled = true;
				CallMethod(c, "OnEnable");
			}
		}

		// disabled or its object deactivated: OnDisable; a deactivated object's coroutines stop
		internal static void Deactivate(Component c, bool objectDeactivated)
		{
			if (objectDeactivated && c is MonoBehaviour)
				StopCoroutines((MonoBehaviour)c);
			if (c.m_OnEnableCalled)
			{
				c.m_OnEnableCalled = false;
				CallMethod(c, "OnDisable");
			}
		}

		// go's activeInHierarchy changed; children whose own activeSelf is false are untouched
		internal static void ActiveChanged(GameObject go, bool active)
		{
			foreach (Component c in go.m_Components.ToArray())
				if (active)
					Activate(c);
				else
					Deactivate(c, true);
			foreach (Transform child in go.transform.m_Children.ToArray())
				if (child.gameObject.m_ActiveSelf)
					ActiveChanged(child.gameObject, active);
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			s_Destroys.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + t));
		}

		static void RunDestroys()
		{
			foreach (KeyValuePair<Object, double> d in s_Destroys.ToArray())
				if (d.Value <= Time.s_Time + kTimeEps)
				{
					s_Destroys.Remove(d);
					DestroyNow(d.Key);
				}
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj)
				return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null)
			{
				Transform parent = go.transform.m_Parent;
				DestroyTree(go);
				if (parent != null)
					parent.m_Children.Remove(go.transform);
			}
			else if (c is Transform)
				Debug.LogError("Destroying the transform component is not allowed.");
			else if (c != null)
			{
				DestroyComponent(c);
				c.gameObject.m_Components.Remove(c);
			}
			else
				obj.m_Destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
				DestroyComponent(c);
			foreach (Transform child in go.transform.m_Children.ToArray())
				DestroyTree(child.gameObject);
			go.m_Destroyed = true;
			s_Objects.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			Deactivate(c, false);
			if (c.m_Awoken && !(c is Transform))
				CallMethod(c, "OnDestroy");
			if (c is MonoBehaviour)
			{
				StopCoroutines((MonoBehaviour)c);
				CancelInvokes((MonoBehaviour)c, null);
			}
			c.m_Destroyed = true;
		}

		#endregion

		#region levels

		internal static void LoadLevel(int index)
		{
			if (index < 0 || index >= Levels.Count)
			{
				Debug.LogError("Level '" + index + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			// the load happens at the end of the frame, as in the engine
			s_PendingLevel = index;
		}

		static void LoadPendingLevel()
		{
			int index = s_PendingLevel;
			if (index < 0)
				return;
			s_PendingLevel = -1;
			foreach (GameObject go in s_Objects.ToArray())
				if (go.transform.m_Parent == null && !go.m_DontDestroyOnLoad)
					DestroyNow(go);
			Application.s_LoadedLevelName = Levels[index];
			Time.s_LevelStart = Time.s_Time;
			if (LevelLoaded != null)
				LevelLoaded(Levels[index]);
		}

		#endregion

		#region coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_Owner = owner;
			co.m_Routine = routine;
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			co.m_StepFrame = Time.s_FrameCount;
			bool more;
			try
			{
				more = co.m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (co.m_Done)
				return;
			if (!more)
			{
				// a coroutine waiting for this one goes on at once
				co.m_Done = true;
				s_Coroutines.Remove(co);
				foreach (Coroutine waiter in s_Coroutines.ToArray())
					if (waiter.m_Wait == co && !waiter.m_Done)
						Step(waiter);
				return;
			}
			// Any yielded value other than WaitForSeconds, WaitForEndOfFrame or a Coroutine is
			// treated like null and resumes after Update on the next frame. In Unity,
			// WaitForFixedUpdate resumes after FixedUpdate, and asynchronous operations resume
			// only once they finish.
			co.m_Wait = co.m_Routine.Current;
			if (co.m_Wait is WaitForSeconds)
				co.m_WaitUntil = Time.s_Time + ((WaitForSeconds)co.m_Wait).m_Seconds;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done || (co.m_Wait is WaitForEndOfFrame) != endOfFrame)
					continue;
				if (!endOfFrame)
				{
					if (co.m_StepFrame == Time.s_FrameCount)
						continue;
					if (co.m_Wait is WaitForSeconds && Time.s_Time + kTimeEps < co.m_WaitUntil)
						continue;
					if (co.m_Wait is Coroutine && !((Coroutine)co.m_Wait).m_Done)
						continue;
				}
				Step(co);
			}
		}

		// stops all the owner's coroutines
		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
				if (co.m_Owner == (object)owner)
				{
					co.m_Done = true;
					s_Coroutines.Remove(co);
				}
		}

		#endregion

		#region invoke

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeatRate)
		{
			InvokeCall call = new InvokeCall();
			call.Owner = owner;
			call.Method = method;
			call.Due = Time.s_Time + time;
			call.Rate = repeatRate;
			s_Invokes.Add(call);
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			s_Invokes.RemoveAll(c => c.Owner == (object)owner && (method == null || c.Method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return s_Invokes.Exists(c => c.Owner == (object)owner && c.Method == method);
		}

		// due calls run once a frame at most; they go on while the object is inactive, as in the engine
		static void RunInvokes()
		{
			foreach (InvokeCall call in s_Invokes.ToArray())
			{
				if (!s_Invokes.Contains(call) || call.Due > Time.s_Time + kTimeEps)
					continue;
				if (call.Rate >= 0f)
					call.Due += call.Rate;
				else
					s_Invokes.Remove(call);
				MethodInfo m = FindMethod(call.Owner.GetType(), call.Method, 0);
				if (m == null)
					Debug.LogError("Trying to Invoke method: " + call.Owner.GetType().Name + "." + call.Method + " couldn't be called.");
				else
					Call(m, call.Owner, null);
			}
		}

		#endregion

		#region instantiate

		internal static Object Clone(Object original)
		{
			if (!original)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (srcGo == null)
			{
				Object asset = original.CloneAsset();
				asset.name = original.name + "(Clone)";
				return asset;
			}
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<KeyValuePair<GameObject, bool>> made = new List<KeyValuePair<GameObject, bool>>();
			GameObject root = CloneTree(srcGo, map, made);
			root.name = srcGo.name + "(Clone)";
			root.transform.localPosition = srcGo.transform.position;
			root.transform.localRotation = srcGo.transform.rotation;
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
					((Component)pair.Value).OnCloned();
				}
			// awake once all fields are in place
			foreach (KeyValuePair<GameObject, bool> go in made)
				go.Key.m_ActiveSelf = go.Value;
			if (root.activeInHierarchy)
				ActiveChanged(root, true);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<GameObject, bool>> made)
		{
			GameObject dst = new GameObject(src.name);
			dst.m_ActiveSelf = false;
			dst.layer = src.layer;
			map[src] = dst;
			map[src.transform] = dst.transform;
			made.Add(new KeyValuePair<GameObject, bool>(dst, src.m_ActiveSelf));
			foreach (Component c in src.m_Components)
				if (!(c is Transform))
				{
					Component n = (Component)Activator.CreateInstance(c.GetType(), true);
					n.m_GameObject = dst;
					dst.m_Components.Add(n);
					map[c] = n;
				}
			foreach (Transform child in src.transform.m_Children)
			{
				Transform t = CloneTree(child.gameObject, map, made).transform;
				t.m_Parent = dst.transform;
				dst.transform.m_Children.Add(t);
				t.localPosition = child.localPosition;
				t.localRotation = child.localRotation;
				t.localScale = child.localScale;
			}
			dst.transform.localScale = src.transform.localScale;
			return dst;
		}

		// the engine's serialized fields: public, not [NonSerialized], no delegates; the
		// stand-in's own component fields (enabled, clip, volume...) all but its bookkeeping
		static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool engineField = t.Assembly == typeof(Object).Assembly;
					if (!engineField && (!f.IsPublic || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly))
						continue;
					if (typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					f.SetValue(dst, engineField ? f.GetValue(src) : CopyValue(f.GetValue(src), map, 0));
				}
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsValueType)
				return v;
			if (v is Object)
				return map.ContainsKey(v) ? map[v] : v;
			if (depth > 7)
				return null;
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++)
					a.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object o in (IList)v)
					l.Add(CopyValue(o, map, depth + 1));
				return l;
			}
			if (v.GetType().IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate))
			{
				object n = Activator.CreateInstance(v.GetType(), true);
				CopyFields(v, n, v.GetType(), map);
				return n;
			}
			return v;
		}

		#endregion
	}
}
