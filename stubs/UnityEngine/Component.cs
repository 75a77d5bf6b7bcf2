// Stands in for the Unity engine: Component and Behaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken, m_Live, m_Deferred;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject?.m_Transform; } }
		public override string name { get { return m_GameObject != null ? m_GameObject.name : m_Name; } set { if (m_GameObject != null) m_GameObject.name = value; } }
		public bool CompareTag(string t) { return m_GameObject.CompareTag(t); }

		internal virtual bool EnabledFlag { get { return true; } }
		internal virtual void EngineAwake() { }
		internal virtual void EngineEnable() { }
		internal virtual void EngineDisable() { }
		internal virtual void EngineDestroy() { }
		internal virtual void EngineUpdate() { }

		public Component GetComponent(Type t) { return m_GameObject.GetComponent(t); }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }

		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set { if (m_Enabled == value) return; m_Enabled = value; if (m_GameObject != null) Engine.Refresh(this); }
		}
		internal override bool EnabledFlag { get { return m_Enabled; } }
		public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
	}
}
