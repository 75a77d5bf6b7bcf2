// Stands in for the Unity engine: UnityEngine.Events (UnityEvent and UnityAction).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		internal List<Delegate> m_Calls = new List<Delegate>();
		internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
		{
			UnityEventBase n = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			// Run-time listeners are copied into the clone and retargeted, whereas Unity's
			// Instantiate does not copy listeners added with AddListener.
			foreach (Delegate d in m_Calls)
				n.m_Calls.Add(d.Target is Object o && map != null && map.TryGetValue(o, out Object c) ? Delegate.CreateDelegate(d.GetType(), c, d.Method) : d);
			return n;
		}
		protected void Add(Delegate d) { if (d != null) m_Calls.Add(d); }
		protected Delegate[] Calls { get { return m_Calls.ToArray(); } }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void Invoke() { foreach (Delegate d in Calls) ((UnityAction)d)(); }
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void Invoke(T0 arg0) { foreach (Delegate d in Calls) ((UnityAction<T0>)d)(arg0); }
	}
}
