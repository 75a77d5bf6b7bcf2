// Stands in for the Unity engine: Animator with a small registered state graph, and legacy Animation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorUpdateMode { Normal, UnscaledTime }
	public enum WrapMode { Default = 0, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	// One layer's state machine, registered by the start program: states, transitions and events.
	public class AnimatorGraph
	{
		public class State
		{
			public string Name, Tag = "";
			public float Length = 1f, Speed = 1f;
			public bool Loop;
			public readonly List<KeyValuePair<float, string>> Events = new List<KeyValuePair<float, string>>();
		}
		public class Transition
		{
			public string From, To, Trigger, Bool, Int, Float;
			public bool BoolValue = true, FloatGreater = true;
			public int IntValue;
			public float FloatValue, ExitTime = -1f, Duration;
		}
		public string Name = "Base Layer";
		public string DefaultState;
		public readonly List<State> States = new List<State>();
		public readonly List<Transition> Transitions = new List<Transition>();

		public AnimatorGraph AddState(string name, float length = 1f, bool loop = false, string tag = "")
		{
			States.Add(new State { Name = name, Length = length, Loop = loop, Tag = tag });
			if (DefaultState == null) DefaultState = name;
			return this;
		}
		public AnimatorGraph AddEvent(string state, float normalizedTime, string method) { Find(state).Events.Add(new KeyValuePair<float, string>(normalizedTime, method)); return this; }
		public AnimatorGraph AddTransition(Transition t) { Transitions.Add(t); return this; }
		public AnimatorGraph OnTrigger(string from, string to, string trigger, float duration = 0f) { return AddTransition(new Transition { From = from, To = to, Trigger = trigger, Duration = duration }); }
		public AnimatorGraph OnBool(string from, string to, string param, bool value, float duration = 0f) { return AddTransition(new Transition { From = from, To = to, Bool = param, BoolValue = value, Duration = duration }); }
		public AnimatorGraph OnExit(string from, string to, float exitTime = 1f, float duration = 0f) { return AddTransition(new Transition { From = from, To = to, ExitTime = exitTime, Duration = duration }); }
		public State Find(string name) { foreach (State s in States) if (s.Name == name) return s; return null; }
	}

	public struct AnimatorStateInfo
	{
		internal AnimatorGraph.State m_State;
		internal string m_Layer;
		public bool IsName(string name) { return m_State != null && (m_State.Name == name || m_Layer + "." + m_State.Name == name); }
	}

	public class RuntimeAnimatorController : Object { }

	public class Animator : Behaviour
	{
		internal static readonly Dictionary<string, AnimatorGraph[]> s_Graphs = new Dictionary<string, AnimatorGraph[]>();

		class Layer
		{
			internal AnimatorGraph m_Graph;
			internal AnimatorGraph.State m_State, m_Next;
			internal float m_Time, m_NextTime, m_TransTime, m_TransDuration;
		}

		internal RuntimeAnimatorController m_Controller;
		public float speed = 1f;
		public AnimatorUpdateMode updateMode;
		public bool keepAnimatorControllerStateOnDisable;
		AnimatorGraph[] m_Own;
		[NonSerialized] Layer[] m_Layers = new Layer[0];
		[NonSerialized] readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
		[NonSerialized] readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();
		[NonSerialized] readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
		[NonSerialized] readonly HashSet<int> m_Triggers = new HashSet<int>();

		public static void RegisterGraph(string controllerName, params AnimatorGraph[] layers) { s_Graphs[controllerName] = layers; }

		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name) { h ^= c; h *= 16777619; }
			return (int)h;
		}

		public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; Rebind(); } }

		public void Rebind()
		{
			AnimatorGraph[] graphs = m_Own;
			if (graphs == null && m_Controller != null) s_Graphs.TryGetValue(m_Controller.name, out graphs);
			graphs = graphs ?? new AnimatorGraph[0];
			m_Layers = new Layer[graphs.Length];
			for (int i = 0; i < graphs.Length; i++)
				m_Layers[i] = new Layer { m_Graph = graphs[i], m_State = graphs[i].DefaultState != null ? graphs[i].Find(graphs[i].DefaultState) : null };
		}
		internal override void EngineAwake() { Rebind(); }
		internal override void EngineEnable() { if (!keepAnimatorControllerStateOnDisable) Rebind(); }

		public void SetTrigger(int id) { m_Triggers.Add(id); }
		public void ResetTrigger(int id) { m_Triggers.Remove(id); }
		public void SetBool(int id, bool v) { m_Bools[id] = v; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { return m_Bools.TryGetValue(id, out bool v) && v; }
		public void SetFloat(int id, float v) { m_Floats[id] = v; }
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
		public float GetFloat(int id) { return m_Floats.TryGetValue(id, out float v) ? v : 0f; }
		public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
		public int GetInteger(int id) { return m_Ints.TryGetValue(id, out int v) ? v : 0; }

		static AnimatorStateInfo Info(Layer l, AnimatorGraph.State s) { return new AnimatorStateInfo { m_State = s, m_Layer = l.m_Graph.Name }; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return layer < m_Layers.Length ? Info(m_Layers[layer], m_Layers[layer].m_State) : default(AnimatorStateInfo); }
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layer) { return layer < m_Layers.Length && m_Layers[layer].m_Next != null ? Info(m_Layers[layer], m_Layers[layer].m_Next) : default(AnimatorStateInfo); }

		AnimatorGraph.State FindState(Layer l, int hash)
		{
			foreach (AnimatorGraph.State s in l.m_Graph.States)
				if (StringToHash(s.Name) == hash || StringToHash(l.m_Graph.Name + "." + s.Name) == hash) return s;
			return null;
		}
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { Play(StringToHash(stateName), layer, normalizedTime); }
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) { CrossFade(stateNameHash, 0f, layer, normalizedTime); }
		/// <summary>
		/// The duration is counted here in seconds of delta time. Unity's CrossFade takes it as a
		/// fraction of the target state's length, so the same number can fade over a different
		/// time.
		/// </summary>
		public void CrossFade(int stateHash, float duration, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			for (int i = 0; i < m_Layers.Length; i++)
			{
				if (layer >= 0 && i != layer) continue;
				AnimatorGraph.State s = FindState(m_Layers[i], stateHash);
				if (s == null) continue;
				float t = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * s.Length;
				Go(m_Layers[i], s, duration, t);
				return;
			}
			Debug.LogWarning("Animator.GotoState: State could not be found");
		}
		void Go(Layer l, AnimatorGraph.State s, float duration, float time)
		{
			// A zero-length change takes effect at once here, so GetCurrentAnimatorStateInfo
			// reports the new state in the same frame. Unity applies Play at the next animator
			// update.
			if (duration <= 0f) { l.m_State = s; l.m_Time = time; l.m_Next = null; }
			else { l.m_Next = s; l.m_NextTime = time; l.m_TransTime = 0f; l.m_TransDuration = duration; }
		}

		internal override void EngineUpdate() { Advance((updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed); }

		void Advance(float dt)
		{
			foreach (Layer l in m_Layers)
			{
				if (l.m_State == null) continue;
				float before = l.m_Time;
				l.m_Time += dt * l.m_State.Speed;
				Events(l.m_State, before, l.m_Time);
				if (l.m_Next != null)
				{
					float nb = l.m_NextTime;
					l.m_NextTime += dt * l.m_Next.Speed;
					Events(l.m_Next, nb, l.m_NextTime);
					l.m_TransTime += dt;
					if (l.m_TransTime >= l.m_TransDuration) { l.m_State = l.m_Next; l.m_Time = l.m_NextTime; l.m_Next = null; }
					continue;
				}
				foreach (bool any in new[] { true, false })
					foreach (AnimatorGraph.Transition t in l.m_Graph.Transitions)
						if ((t.From == null) == any && (any || t.From == l.m_State.Name) && Ready(t, l))
						{
							if (t.Trigger != null) m_Triggers.Remove(StringToHash(t.Trigger));
							AnimatorGraph.State to = l.m_Graph.Find(t.To);
							if (to != null) Go(l, to, t.Duration, 0f);
							goto next;
						}
				next:;
			}
		}
		bool Ready(AnimatorGraph.Transition t, Layer l)
		{
			if (t.Trigger != null && !m_Triggers.Contains(StringToHash(t.Trigger))) return false;
			if (t.Bool != null && GetBool(t.Bool) != t.BoolValue) return false;
			if (t.Int != null && GetInteger(t.Int) != t.IntValue) return false;
			if (t.Float != null && (t.FloatGreater ? GetFloat(t.Float) <= t.FloatValue : GetFloat(t.Float) >= t.FloatValue)) return false;
			float exit = t.ExitTime >= 0f ? t.ExitTime : (t.Trigger == null && t.Bool == null && t.Int == null && t.Float == null ? 1f : -1f);
			return exit < 0f || (l.m_State.Length <= 0f ? 1f : l.m_Time / l.m_State.Length) >= exit;
		}
		void Events(AnimatorGraph.State s, float before, float after)
		{
			if (s.Events.Count == 0 || s.Length <= 0f) return;
			float a = before / s.Length, b = after / s.Length;
			foreach (KeyValuePair<float, string> e in s.Events)
				for (int k = s.Loop ? (int)Mathf.Floor(a) : 0; k <= (s.Loop ? (int)Mathf.Floor(b) : 0); k++)
				{
					float at = k + e.Key;
					// An event whose method has no receiver is skipped silently here, while Unity
					// logs an error for such an animation event.
					if ((at > a || (at == 0f && a == 0f && before == 0f)) && at <= b) gameObject.SendMessage(e.Value, null, SendMessageOptions.DontRequireReceiver);
				}
		}
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		/// <summary>
		/// Keys are joined by straight lines here. Unity interpolates with each key's tangents, so
		/// values between keys can differ. For keys (0,0) and (1,1), time 0.25 gives 0.25 here.
		/// </summary>
		public float Evaluate(float time)
		{
			for (int i = 1; i < keys.Length; i++)
				if (time < keys[i].time) return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
			return keys.Length > 0 ? keys[keys.Length - 1].value : 0f;
		}
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
		// Curves on a Behaviour's "m_Enabled" under the animated object, sampled as the clip plays.
		internal readonly List<(string path, Type type, AnimationCurve curve)> m_Curves = new List<(string, Type, AnimationCurve)>();
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			// Only curves on m_Enabled are kept; curves on any other property are dropped. Unity's
			// legacy clips animate those properties too.
			if (propertyName == "m_Enabled") m_Curves.Add((relativePath, type, curve));
		}
		internal void Sample(GameObject go, float time)
		{
			foreach (var c in m_Curves)
			{
				Transform t = c.path == "" ? go.transform : go.transform.Find(c.path);
				if (t != null && t.GetComponent(c.type) is Behaviour b) b.enabled = c.curve.Evaluate(time) != 0f;
			}
		}
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f, time;
		public bool enabled;
		public WrapMode wrapMode;
		public float length { get { return clip != null ? clip.length : 0f; } }
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		List<AnimationClip> m_Clips = new List<AnimationClip>();
		[NonSerialized] Dictionary<string, AnimationState> m_States;
		[NonSerialized] readonly Queue<string> m_Queue = new Queue<string>();

		Dictionary<string, AnimationState> States
		{
			get
			{
				if (m_States != null) return m_States;
				m_States = new Dictionary<string, AnimationState>();
				if (clip != null && !m_Clips.Contains(clip)) m_Clips.Insert(0, clip);
				foreach (AnimationClip c in m_Clips) m_States[c.name] = new AnimationState { name = c.name, clip = c, wrapMode = c.wrapMode };
				return m_States;
			}
		}
		public AnimationState this[string name]
		{
			get
			{
				// An unknown name makes a new one-second empty clip and its state here. Unity's
				// indexer gives null for a name it doesn't have, and Unity's Play returns false
				// for it.
				if (!States.ContainsKey(name)) AddClip(new AnimationClip { name = name }, name);
				return m_States[name];
			}
		}
		public void AddClip(AnimationClip c, string newName)
		{
			if (c.name != newName) c = new AnimationClip { name = newName, length = c.length, wrapMode = c.wrapMode };
			m_Clips.RemoveAll(o => o.name == newName);
			m_Clips.Add(c);
			States[newName] = new AnimationState { name = newName, clip = c, wrapMode = c.wrapMode };
		}

		public bool isPlaying { get { foreach (AnimationState s in States.Values) if (s.enabled) return true; return false; } }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation)
		{
			AnimationState st = this[animation];
			foreach (AnimationState s in States.Values) if (s != st) s.enabled = false;
			m_Queue.Clear();
			st.enabled = true; st.time = 0f;
			return true;
		}
		public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers)
		{
			if (queue == QueueMode.PlayNow || !isPlaying) Play(animation); else m_Queue.Enqueue(animation);
			return this[animation];
		}
		internal override void EngineEnable() { if (playAutomatically && clip != null) Play(clip.name); }
		internal override void EngineUpdate()
		{
			foreach (AnimationState s in new List<AnimationState>(States.Values))
			{
				if (!s.enabled) continue;
				s.time += Time.deltaTime * s.speed;
				WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				s.clip.Sample(gameObject, Mathf.Min(s.time, s.length));
				if (s.time < s.length) continue;
				// PingPong wraps like Loop here and plays forward again. Unity plays a PingPong
				// clip back and forth.
				if (w == WrapMode.Loop || w == WrapMode.PingPong) { s.time = s.length > 0f ? s.time % s.length : 0f; continue; }
				if (w == WrapMode.ClampForever) { s.time = s.length; continue; }
				s.enabled = false; s.time = 0f;
				if (m_Queue.Count > 0) Play(m_Queue.Dequeue());
			}
		}
	}
}
