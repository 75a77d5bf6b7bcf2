// Stands in for the Unity engine: UnityEngine.Object (identity, destroy, find, Instantiate with hierarchy cloning).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextID;
		internal int m_InstanceID = ++s_NextID;
		internal bool m_Destroyed;
		internal string m_Name = "";

		public virtual string name { get { return m_Name; } set { m_Name = value ?? ""; } }
		public int GetInstanceID() { return m_InstanceID; }
		internal static bool Alive(Object o) { return (object)o != null && !o.m_Destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = !Alive(a), bn = !Alive(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && m_Destroyed); }
		public override int GetHashCode() { return m_InstanceID; }
		public override string ToString() { return m_Destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, false, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, null, false, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, false, null, null); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (Alive(obj)) Engine.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (Alive(obj)) Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Marks the root of whatever hierarchy the target sits in, even when the target is a
			// child, while Unity only logs a warning for a non-root GameObject or a component on
			// one and does not keep it.
			if (Alive(go)) go.transform.root.gameObject.m_DontDestroy = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Engine.FindAll(type)) return o;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> l = new List<T>();
			foreach (Object o in Engine.FindAll(typeof(T))) l.Add((T)o);
			return l.ToArray();
		}
	}

	// Deep copy of a GameObject hierarchy and its serialized fields, remapping inner references.
	internal static class Cloner
	{
		internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
		{
			if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				// Copies each field that Fields selects by reference, so a list, array or nested
				// serializable object in the copy is the same instance as in the original, while
				// Unity's Instantiate of a non-GameObject object serializes it and gives the copy
				// its own containers.
				CopyFields(original, copy, null, true);
				copy.m_Name = original.m_Name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> created = new List<GameObject>();
			GameObject root;
			Engine.s_CloneDepth++;
			try
			{
				root = CloneGo(srcGo, map, created);
				root.m_Name = srcGo.m_Name + "(Clone)";
				if (parent != null) root.transform.SetParent(parent, worldStays);
				if (pos.HasValue) { root.transform.position = pos.Value; root.transform.rotation = rot.Value; }
				foreach (KeyValuePair<Object, Object> kv in map)
					if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map, false);
			}
			finally { Engine.s_CloneDepth--; }
			Engine.Activate(created);
			return map[original];
		}

		static GameObject CloneGo(GameObject src, Dictionary<Object, Object> map, List<GameObject> created)
		{
			GameObject go = new GameObject(src.m_Name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
			created.Add(go);
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.m_Tag = src.m_Tag;
			go.layer = src.layer;
			map[src] = go;
			map[src.transform] = go.transform;
			src.transform.CopyLocalTo(go.transform);
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour b) ((Behaviour)n).m_Enabled = b.m_Enabled;
				go.Attach(n);
				map[c] = n;
			}
			foreach (Transform ch in src.transform.m_Children)
				CloneGo(ch.gameObject, map, created).transform.SetParentRaw(go.transform);
			return go;
		}

		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
		static readonly Assembly s_Engine = typeof(Object).Assembly;

		static FieldInfo[] Fields(Type t)
		{
			lock (s_Fields)
			{
				if (s_Fields.TryGetValue(t, out FieldInfo[] r)) return r;
				List<FieldInfo> l = new List<FieldInfo>();
				for (Type b = t; b != null && b != typeof(Object) && b != typeof(Component) && b != typeof(Behaviour) && b != typeof(MonoBehaviour) && b != typeof(object); b = b.BaseType)
					foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsInitOnly || f.IsNotSerialized || f.FieldType.IsPointer) continue;
						if (b.Assembly == s_Engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) l.Add(f);
					}
				return s_Fields[t] = l.ToArray();
			}
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, bool shallow, int depth = 0)
		{
			bool engine = src.GetType().Assembly == s_Engine;
			foreach (FieldInfo f in Fields(src.GetType()))
			{
				object v = f.GetValue(src);
				if (shallow) { f.SetValue(dst, v); continue; }
				if (Convert(v, map, engine || f.DeclaringType.Assembly == s_Engine, depth, out object nv)) f.SetValue(dst, nv);
			}
		}

		static bool Serializable(Type t)
		{
			return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
		}

		// Returns false when the field is not serialized (the clone keeps its own initial value).
		static bool Convert(object v, Dictionary<Object, Object> map, bool engine, int depth, out object result)
		{
			result = v;
			if (v == null) return true;
			Type t = v.GetType();
			if (v is Object o) { if (map != null && map.TryGetValue(o, out Object m)) result = m; return true; }
			if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return true;
			if (depth > 8) return false;
			if (v is Array a)
			{
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				if (a.Rank == 1)
				{
					for (int i = 0; i < a.Length; i++) if (Convert(a.GetValue(i), map, engine, depth + 1, out object e)) na.SetValue(e, i);
				}
				else Array.Copy(a, na, a.Length);
				result = na;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) nl.Add(Convert(e, map, engine, depth + 1, out object ne) ? ne : null);
				result = nl;
				return true;
			}
			if (v is Events.UnityEventBase ev) { result = ev.CloneFor(map); return true; }
			if (v is Delegate) return engine;
			if (t.IsValueType)
			{
				if (t.Assembly == s_Engine || t.IsPrimitive) return true;
				object copy = Activator.CreateInstance(t);
				CopyFields(v, copy, map, false, depth + 1);
				result = copy;
				return true;
			}
			if (Serializable(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				object copy = Activator.CreateInstance(t, true);
				CopyFields(v, copy, map, false, depth + 1);
				result = copy;
				return true;
			}
			return engine;
		}
	}
}
