// Stands in for the Unity engine: GameObject (activity, tags, components, messages by name).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset, m_DontDestroy;
		internal string m_Tag = "Untagged";
		/// <summary>
		/// Any int is accepted here, whereas Unity rejects a layer outside 0 to 31.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, Type.EmptyTypes) { }
		public GameObject(string name, params Type[] components)
		{
			m_Name = name ?? "";
			m_IsAsset = Engine.s_AssetDepth > 0;
			m_Transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			Attach(m_Transform);
			Engine.Register(this);
			foreach (Type t in components) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_Transform; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy { get { return m_ActiveSelf && !m_Destroyed && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value || m_Destroyed) return;
			m_ActiveSelf = value;
			Engine.RefreshTree(this);
		}
		/// <summary>
		/// Any string is stored as the tag, and CompareTag just compares strings, whereas Unity
		/// throws on setting a tag that is not defined and logs an error when comparing with one.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		public bool CompareTag(string t) { return m_Tag == t; }

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			c.m_Name = m_Name;
			m_Components.Add(c);
			Engine.OnAdd(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t)
		{
			if (t == typeof(Transform)) return m_Transform;
			if (t == typeof(RectTransform))
			{
				if (!(m_Transform is RectTransform)) m_Transform.SwapFor(new RectTransform());
				return m_Transform;
			}
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type rt in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (rt != null && GetComponent(rt) == null) AddComponent(rt);
			Component c = (Component)Activator.CreateInstance(t, true);
			Attach(c);
			Engine.Refresh(c);
			return c;
		}

		public Component GetComponent(Type t)
		{
			foreach (Component c in m_Components) if (!c.m_Destroyed && t.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		internal void Collect(Type t, List<Component> l, bool children, bool includeInactive, bool first)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && t.IsInstanceOfType(c)) { l.Add(c); if (first) return; }
			if (!children) return;
			foreach (Transform ch in m_Transform.m_Children.ToArray())
			{
				ch.gameObject.Collect(t, l, true, includeInactive, first);
				if (first && l.Count > 0) return;
			}
		}
		static T[] Cast<T>(List<Component> l) { T[] r = new T[l.Count]; for (int i = 0; i < r.Length; i++) r[i] = (T)(object)l[i]; return r; }

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { List<Component> l = new List<Component>(); Collect(typeof(T), l, true, includeInactive, false); return Cast<T>(l); }
		public Component GetComponentInChildren(Type t, bool includeInactive = false) { List<Component> l = new List<Component>(); Collect(t, l, true, includeInactive, true); return l.Count > 0 ? l[0] : null; }
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInParent(Type t, bool includeInactive = false)
		{
			for (Transform p = m_Transform; p != null; p = p.m_Parent)
			{
				if (!includeInactive && !p.gameObject.activeInHierarchy) continue;
				Component c = p.gameObject.GetComponent(t);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T), false); }
		public T GetComponentInParent<T>(bool includeInactive) { return (T)(object)GetComponentInParent(typeof(T), includeInactive); }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool got = false;
			foreach (Component c in m_Components.ToArray())
				if (c is MonoBehaviour mb && !c.m_Destroyed) got |= Engine.Call(mb, methodName, value, true);
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined gives null in this stub, whereas Unity throws.
			foreach (GameObject g in Engine.LiveObjects()) if (g.m_Tag == tag && g.activeInHierarchy) return g;
			return null;
		}
	}
}
