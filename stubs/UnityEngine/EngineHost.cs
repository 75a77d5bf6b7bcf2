// Stands in for the Unity engine: the player loop, scene loading and the driver that the start program and tests use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static float FrameStep = 1f / 30f;
		public static string DataDir { get; private set; } = Directory.GetCurrentDirectory();

		public static void Reset(string dataDir, int seed)
		{
			Engine.Clear();
			DataDir = dataDir;
			Directory.CreateDirectory(dataDir);
			PlayerPrefs.Load();
			Random.InitState(seed);
		}
		public static void RegisterScene(string name, Action build) { Engine.s_Scenes[name] = build; }
		public static void RegisterPrefab(string path, Func<GameObject> build) { Engine.s_Prefabs[path] = build; }
		public static void LoadScene(string name) { Engine.LoadScene(name); }
		public static void Frame(float dt) { Engine.Frame(dt); }
		public static void RunFor(float seconds)
		{
			float end = Time.realtimeSinceStartup + seconds - 0.0001f;
			while (Time.realtimeSinceStartup < end) Engine.Frame(FrameStep);
		}
		public static void PressKey(KeyCode key) { Input.s_Pending.Add(key); }
		public static void Touch(Vector2 position, TouchPhase phase) { Input.s_PendingTouches.Enqueue(new Touch { position = position, phase = phase }); }
		public static bool Click(GameObject target) { return Engine.Click(target); }
		public static void ApplicationPause(bool paused)
		{
			Engine.Broadcast("OnApplicationPause", paused);
			Engine.Broadcast("OnApplicationFocus", !paused);
		}
		// Another program's full-screen view (an ad) over the app, as on a phone: the app is paused and no frame of the
		// game runs until it closes after that much real time.
		public static void Suspend(float seconds)
		{
			ApplicationPause(true);
			Engine.s_Suspended = seconds;
		}
		public static bool Suspended { get { return Engine.s_Suspended > 0f; } }
		public static void Quit()
		{
			Engine.Broadcast("OnApplicationQuit", null);
			Engine.DestroyAll();
			PlayerPrefs.Save();
		}
		public static IEnumerable<GameObject> SceneObjects() { return Engine.LiveObjects(); }
	}

	internal static class Engine
	{
		internal static int s_AssetDepth, s_DeferDepth, s_CloneDepth;
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<Component> s_All = new List<Component>();
		internal static List<Component> s_Deferred = new List<Component>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> s_Invokes = new List<Invocation>();
		internal static readonly List<AsyncOperation> s_AsyncOps = new List<AsyncOperation>();
		internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Func<GameObject>> s_Prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly List<KeyValuePair<Object, float>> s_Destroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<long, KeyValuePair<Collider, Collider>> s_Overlaps = new Dictionary<long, KeyValuePair<Collider, Collider>>();
		internal static bool s_InFrame;
		internal static float s_Suspended;
		static int s_Loading;
		internal static string s_PendingLevel;

		internal class Invocation
		{
			internal MonoBehaviour m_Owner;
			internal string m_Method;
			internal float m_Time, m_Repeat;
			internal bool m_Done;
		}

		internal static void Clear()
		{
			DestroyAll();
			s_Objects.Clear(); s_All.Clear(); s_Deferred.Clear(); s_Coroutines.Clear(); s_Invokes.Clear(); s_AsyncOps.Clear();
			s_Scenes.Clear(); s_Prefabs.Clear(); s_Destroy.Clear(); s_Overlaps.Clear();
			s_AssetDepth = s_DeferDepth = s_CloneDepth = 0;
			s_InFrame = false; s_PendingLevel = null; s_Loading = 0; s_Suspended = 0f;
			Time.Reset(); Input.Reset(); Resources.Reset(); Application.Reset(); Animator.s_Graphs.Clear();
			AudioListener.pause = false; AudioListener.volume = 1f; EventSystem.current = null;
		}

		internal static void DestroyAll()
		{
			foreach (GameObject g in s_Objects.ToArray())
				if (!g.m_Destroyed && g.m_Transform.m_Parent == null) DestroyNow(g);
			Compact();
		}

		internal static void Register(GameObject go) { if (!go.m_IsAsset) s_Objects.Add(go); }
		internal static void OnAdd(Component c)
		{
			if (c.m_GameObject.m_IsAsset) return;
			s_All.Add(c);
			if (s_CloneDepth > 0 || s_DeferDepth > 0) c.m_Deferred = true;
			if (s_DeferDepth > 0) s_Deferred.Add(c);
		}

		internal static void Refresh(Component c)
		{
			GameObject go = c.m_GameObject;
			if (c.m_Destroyed || c.m_Deferred || go.m_IsAsset) return;
			bool active = go.activeInHierarchy;
			if (active && !c.m_Awoken)
			{
				c.m_Awoken = true;
				c.EngineAwake();
				if (c.m_Destroyed) return;
				active = go.activeInHierarchy;
			}
			bool live = active && c.EnabledFlag;
			if (live && !c.m_Live) { c.m_Live = true; c.EngineEnable(); }
			else if (!live && c.m_Live) { c.m_Live = false; c.EngineDisable(); }
		}

		static void Tree(GameObject go, List<Component> l)
		{
			l.AddRange(go.m_Components);
			foreach (Transform t in go.m_Transform.m_Children) Tree(t.gameObject, l);
		}
		static void TreeObjects(GameObject go, List<GameObject> l)
		{
			l.Add(go);
			foreach (Transform t in go.m_Transform.m_Children) TreeObjects(t.gameObject, l);
		}
		internal static void RefreshTree(GameObject go)
		{
			List<Component> l = new List<Component>();
			Tree(go, l);
			foreach (Component c in l) Refresh(c);
		}

		internal static void Activate(List<GameObject> created)
		{
			if (s_DeferDepth > 0) return;
			List<Component> l = new List<Component>();
			foreach (GameObject g in created) l.AddRange(g.m_Components);
			foreach (Component c in l) c.m_Deferred = false;
			foreach (Component c in l) Refresh(c);
		}

		static void RunDeferred()
		{
			List<Component> l = s_Deferred;
			s_Deferred = new List<Component>();
			foreach (Component c in l) c.m_Deferred = false;
			foreach (Component c in l) Refresh(c);
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject g in s_Objects.ToArray()) if (!g.m_Destroyed) yield return g;
		}
		internal static IEnumerable<Object> FindAll(Type t)
		{
			if (typeof(GameObject).IsAssignableFrom(t))
			{
				foreach (GameObject g in LiveObjects()) if (g.activeInHierarchy) yield return g;
				yield break;
			}
			foreach (Component c in s_All.ToArray())
				if (!c.m_Destroyed && t.IsInstanceOfType(c) && c.m_GameObject.activeInHierarchy) yield return c;
		}

		// Messages by reflection, one dispatcher: an exception is printed and the frame goes on.
		static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static MethodInfo FindMethod(Type t, string name, int args)
		{
			var key = (t, name, args);
			if (s_Methods.TryGetValue(key, out MethodInfo m)) return m;
			for (Type b = t; b != null && m == null && b != typeof(MonoBehaviour); b = b.BaseType)
				foreach (MethodInfo mi in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && !mi.IsGenericMethodDefinition && (args < 0 || mi.GetParameters().Length == args) && mi.GetParameters().Length <= 1) { m = mi; break; }
			return s_Methods[key] = m;
		}
		internal static void Message(MonoBehaviour mb, string name) { Call(mb, name, null, false); }
		internal static bool Call(MonoBehaviour mb, string name, object arg, bool byName)
		{
			MethodInfo m = (arg != null ? FindMethod(mb.GetType(), name, 1) : null) ?? FindMethod(mb.GetType(), name, 0) ?? FindMethod(mb.GetType(), name, 1);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (r is IEnumerator e && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, mb); }
			catch (ArgumentException e) { Debug.LogException(e, mb); }
			return true;
		}
		internal static void Broadcast(string name, object arg)
		{
			foreach (Component c in s_All.ToArray())
				if (c is MonoBehaviour mb && mb.m_Live && !mb.m_Destroyed) Call(mb, name, arg, false);
		}
		static readonly string[] s_Loop = { "Start", "FixedUpdate", "Update", "LateUpdate" };
		static readonly Dictionary<Type, MethodInfo[]> s_LoopMethods = new Dictionary<Type, MethodInfo[]>();
		static void Each(int msg)
		{
			foreach (Component c in s_All.ToArray())
			{
				if (!(c is MonoBehaviour mb) || !mb.m_Live || mb.m_Destroyed || mb.m_Started != (msg > 0)) continue;
				if (!s_LoopMethods.TryGetValue(mb.GetType(), out MethodInfo[] ms))
					s_LoopMethods[mb.GetType()] = ms = Array.ConvertAll(s_Loop, n => FindMethod(mb.GetType(), n, 0));
				if (msg == 0) mb.m_Started = true;
				if (ms[msg] != null) Message(mb, s_Loop[msg]);
			}
		}

		internal static void Frame(float dt)
		{
			if (s_Suspended > 0f)
			{
				Time.s_Real += dt;
				s_Suspended -= dt;
				if (s_Suspended <= 0f) { s_Suspended = 0f; EngineHost.ApplicationPause(false); }
				return;
			}
			s_InFrame = true;
			try
			{
				Time.Advance(dt);
				Input.NextFrame();
				Each(0);
				// FixedUpdate runs exactly once per frame here, on the same step as Update,
				// whereas Unity runs it on its own fixed timestep, zero or several times in a
				// frame.
				Each(1);
				Triggers();
				Each(2);
				RunCoroutines(false);
				RunInvokes();
				foreach (Component c in s_All.ToArray()) if (c.m_Live && !c.m_Destroyed) c.EngineUpdate();
				Each(3);
				// Visibility here means only that the renderer is enabled and its object is
				// active, whereas Unity sends OnBecameVisible and OnBecameInvisible by whether any
				// camera renders it.
				Visibility();
				RunCoroutines(true);
				RunDestroys();
				foreach (AsyncOperation op in s_AsyncOps.ToArray()) op.Tick();
				s_AsyncOps.RemoveAll(o => o.isDone);
				if (s_PendingLevel != null) { string l = s_PendingLevel; s_PendingLevel = null; LoadSceneNow(l); }
			}
			finally { s_InFrame = false; }
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (endOfFrame ? c.m_EndOfFrame && !c.m_Done && Object.Alive(c.m_Owner) && c.m_Owner.gameObject.activeInHierarchy : c.Ready()) c.Step();
				else if (endOfFrame && c.m_EndOfFrame) c.m_Done = true;
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		static void RunInvokes()
		{
			foreach (Invocation i in s_Invokes.ToArray())
			{
				if (i.m_Done || !Object.Alive(i.m_Owner)) { i.m_Done = true; continue; }
				if (Time.time < i.m_Time) continue;
				if (i.m_Repeat > 0f) i.m_Time += i.m_Repeat; else i.m_Done = true;
				if (!Call(i.m_Owner, i.m_Method, null, true)) Debug.LogError("Trying to Invoke method: " + i.m_Owner.GetType().Name + "." + i.m_Method + " couldn't be called.");
			}
			s_Invokes.RemoveAll(i => i.m_Done);
		}

		static void Visibility()
		{
			foreach (Component c in s_All.ToArray())
			{
				if (!(c is Renderer r) || r.m_Destroyed) continue;
				bool v = r.enabled && r.m_GameObject.activeInHierarchy;
				if (v == r.m_Visible) continue;
				r.m_Visible = v;
				foreach (Component m in r.m_GameObject.m_Components.ToArray())
					if (m is MonoBehaviour mb && !mb.m_Destroyed) Call(mb, v ? "OnBecameVisible" : "OnBecameInvisible", null, false);
			}
		}

		static void Triggers()
		{
			List<Collider> cols = new List<Collider>();
			foreach (Component c in s_All)
				if (c is Collider col && !col.m_Destroyed && col.enabled && col.m_GameObject.activeInHierarchy) { col.m_WorldBounds = col.bounds; cols.Add(col); }
			cols.Sort((a, b) => a.m_WorldBounds.min.z.CompareTo(b.m_WorldBounds.min.z));
			Dictionary<long, KeyValuePair<Collider, Collider>> now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < cols.Count; i++)
			{
				Collider a = cols[i];
				float maxZ = a.m_WorldBounds.max.z;
				for (int j = i + 1; j < cols.Count && cols[j].m_WorldBounds.min.z <= maxZ; j++)
				{
					Collider b = cols[j];
					// Triggers fire on overlapping world bounding boxes whenever either collider
					// is a trigger, with no Rigidbody needed, whereas Unity tests the real
					// collider shapes and needs a Rigidbody on at least one side.
					if ((!a.isTrigger && !b.isTrigger) || a.m_GameObject == b.m_GameObject || !a.m_WorldBounds.Intersects(b.m_WorldBounds)) continue;
					Collider lo = a.m_InstanceID < b.m_InstanceID ? a : b, hi = lo == a ? b : a;
					now[((long)lo.m_InstanceID << 32) | (uint)hi.m_InstanceID] = new KeyValuePair<Collider, Collider>(lo, hi);
				}
			}
			List<KeyValuePair<Collider, Collider>> exit = new List<KeyValuePair<Collider, Collider>>();
			foreach (var kv in s_Overlaps)
			{
				Collider a = kv.Value.Key, b = kv.Value.Value;
				if (!now.ContainsKey(kv.Key) && Object.Alive(a) && Object.Alive(b) && a.enabled && b.enabled && a.m_GameObject.activeInHierarchy && b.m_GameObject.activeInHierarchy) exit.Add(kv.Value);
			}
			Dictionary<long, KeyValuePair<Collider, Collider>> before = new Dictionary<long, KeyValuePair<Collider, Collider>>(s_Overlaps);
			s_Overlaps.Clear();
			foreach (var kv in now) s_Overlaps[kv.Key] = kv.Value;
			foreach (var kv in now) { string m = before.ContainsKey(kv.Key) ? "OnTriggerStay" : "OnTriggerEnter"; SendTrigger(kv.Value.Key, kv.Value.Value, m); SendTrigger(kv.Value.Value, kv.Value.Key, m); }
			foreach (var p in exit) { SendTrigger(p.Key, p.Value, "OnTriggerExit"); SendTrigger(p.Value, p.Key, "OnTriggerExit"); }
		}
		static void SendTrigger(Collider self, Collider other, string msg)
		{
			if (!Object.Alive(self) || !Object.Alive(other) || !self.m_GameObject.activeInHierarchy) return;
			SendTo(self.m_GameObject, msg, other);
			Rigidbody rb = self.attachedRigidbody;
			if (rb != null && rb.m_GameObject != self.m_GameObject && rb.m_GameObject.activeInHierarchy) SendTo(rb.m_GameObject, msg, other);
		}
		static void SendTo(GameObject go, string msg, object arg)
		{
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_Destroyed && FindMethod(mb.GetType(), msg, 1) != null) Call(mb, msg, arg, false);
		}

		internal static void ScheduleDestroy(Object obj, float t) { s_Destroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		static void RunDestroys()
		{
			foreach (var p in s_Destroy.ToArray())
				if (p.Value <= Time.time) { s_Destroy.Remove(p); if (Object.Alive(p.Key)) DestroyNow(p.Key); }
			Compact();
		}
		static void Compact()
		{
			s_All.RemoveAll(c => c.m_Destroyed);
			s_Objects.RemoveAll(g => g.m_Destroyed);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				List<Component> comps = new List<Component>();
				List<GameObject> gos = new List<GameObject>();
				Tree(go, comps);
				TreeObjects(go, gos);
				foreach (Component c in comps) if (c.m_Live && !c.m_Destroyed) { c.m_Live = false; c.EngineDisable(); }
				foreach (Component c in comps) Finish(c);
				foreach (GameObject g in gos) g.m_Destroyed = true;
				go.m_Transform.SetParentRaw(null);
			}
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component c)
			{
				if (c.m_Live) { c.m_Live = false; c.EngineDisable(); }
				Finish(c);
				c.m_GameObject.m_Components.Remove(c);
			}
			else obj.m_Destroyed = true;
		}
		static void Finish(Component c)
		{
			if (c.m_Destroyed) return;
			if (c.m_Awoken && c is MonoBehaviour mb) Message(mb, "OnDestroy");
			c.EngineDestroy();
			c.m_Destroyed = true;
		}

		internal static void LoadScene(string name)
		{
			if (s_InFrame || s_Loading > 0) s_PendingLevel = name;
			else LoadSceneNow(name);
		}
		internal static void LoadSceneNow(string name)
		{
			if (!s_Scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject g in s_Objects.ToArray())
				if (!g.m_Destroyed && g.m_Transform.m_Parent == null && !g.m_DontDestroy) DestroyNow(g);
			Compact();
			s_DeferDepth++;
			s_Loading++;
			try
			{
				try { build(); }
				catch (Exception e) { Debug.LogException(e); }
				finally { s_DeferDepth--; }
				if (s_DeferDepth == 0) RunDeferred();
			}
			finally { s_Loading--; }
		}

		internal static GameObject BuildPrefab(string path)
		{
			if (!s_Prefabs.TryGetValue(path, out Func<GameObject> build)) return null;
			s_AssetDepth++;
			try { return build(); }
			finally { s_AssetDepth--; }
		}

		internal static bool Click(GameObject target)
		{
			// A click goes straight to the given object if it is active, not blocked by a
			// CanvasGroup, and under an enabled GraphicRaycaster, whereas Unity raycasts from the
			// pointer, so a graphic drawn on top would take the click instead.
			if (!Object.Alive(target) || !target.activeInHierarchy || !Reachable(target)) return false;
			// The pointer position is always the screen centre, whatever the target's position,
			// whereas in Unity it is where the pointer actually is.
			PointerEventData ev = new PointerEventData(EventSystem.current) { pointerPress = target, pointerEnter = target, position = new Vector2(Screen.width / 2f, Screen.height / 2f) };
			bool took = false;
			took |= Execute<IPointerDownHandler>(target, h => h.OnPointerDown(ev));
			took |= Execute<IPointerUpHandler>(target, h => h.OnPointerUp(ev));
			Selectable b = Handler<IPointerClickHandler>(target)?.GetComponent<Selectable>();
			if (b != null && !(b.IsActive() && b.IsInteractable())) return took;
			took |= Execute<IPointerClickHandler>(target, h => h.OnPointerClick(ev));
			return took;
		}
		static bool Reachable(GameObject go)
		{
			for (Transform t = go.m_Transform; t != null; t = t.m_Parent)
			{
				CanvasGroup g = t.gameObject.GetComponent<CanvasGroup>();
				if (g != null && g.enabled && !g.blocksRaycasts) return false;
				if (g != null && g.enabled && g.ignoreParentGroups) break;
			}
			for (Transform t = go.m_Transform; t != null; t = t.m_Parent)
			{
				GraphicRaycaster r = t.gameObject.GetComponent<GraphicRaycaster>();
				if (r != null) return r.enabled;
			}
			return true;
		}
		static GameObject Handler<T>(GameObject go)
		{
			for (Transform t = go.m_Transform; t != null; t = t.m_Parent)
				foreach (Component c in t.gameObject.m_Components)
					if (c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)) return t.gameObject;
			return null;
		}
		static bool Execute<T>(GameObject go, Action<T> call)
		{
			GameObject h = Handler<T>(go);
			if (h == null) return false;
			foreach (Component c in h.m_Components.ToArray())
				if (c is T handler && (!(c is Behaviour b) || b.isActiveAndEnabled))
				{
					try { call(handler); }
					catch (Exception e) { Debug.LogException(e, c); }
				}
			return true;
		}
	}
}
