// Stands in for the Unity engine: MonoBehaviour, coroutines, yield instructions and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Started;

		internal override void EngineAwake() { Engine.Message(this, "Awake"); }
		internal override void EngineEnable() { Engine.Message(this, "OnEnable"); }
		internal override void EngineDisable()
		{
			Engine.Message(this, "OnDisable");
			if (!m_GameObject.activeInHierarchy) StopAllCoroutines();
		}
		internal override void EngineDestroy() { StopAllCoroutines(); CancelInvoke(); }

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
		Coroutine StartCoroutine(IEnumerator routine, string name)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + m_GameObject.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine, name);
			c.Step();
			if (!c.m_Done) Engine.s_Coroutines.Add(c);
			return c;
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, value != null ? 1 : 0) ?? Engine.FindMethod(GetType(), methodName, -1);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
			return StartCoroutine((IEnumerator)m.Invoke(this, args), methodName);
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null && routine.m_Owner == this) routine.m_Done = true; }
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Engine.s_Coroutines) if (c.m_Owner == this && c.m_MethodName == methodName) c.m_Done = true;
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Engine.s_Coroutines) if (c.m_Owner == this) c.m_Done = true;
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.s_Invokes.Add(new Engine.Invocation { m_Owner = this, m_Method = methodName, m_Time = Time.time + time, m_Repeat = repeatRate });
		}
		public void CancelInvoke() { foreach (Engine.Invocation i in Engine.s_Invokes) if (i.m_Owner == this) i.m_Done = true; }
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly string m_MethodName;
		readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done, m_EndOfFrame;
		int m_Frame;
		float m_Until = float.NegativeInfinity;
		Coroutine m_WaitFor;
		AsyncOperation m_WaitOp;

		internal Coroutine(MonoBehaviour owner, IEnumerator root, string name) { m_Owner = owner; m_MethodName = name; m_Stack.Push(root); }

		internal bool Ready()
		{
			if (m_Done) return false;
			if (!Object.Alive(m_Owner) || !m_Owner.gameObject.activeInHierarchy) { m_Done = true; return false; }
			if (m_EndOfFrame || Time.frameCount <= m_Frame || Time.time < m_Until) return false;
			if (m_WaitFor != null && !m_WaitFor.m_Done) return false;
			if (m_WaitOp != null && !m_WaitOp.isDone) return false;
			return true;
		}

		internal void Step()
		{
			m_EndOfFrame = false; m_WaitFor = null; m_WaitOp = null; m_Until = float.NegativeInfinity;
			while (!m_Done)
			{
				if (m_Stack.Count == 0) { m_Done = true; return; }
				IEnumerator e = m_Stack.Peek();
				bool moved;
				try { moved = e.MoveNext(); }
				catch (Exception ex) { m_Done = true; Debug.LogException(ex, m_Owner); return; }
				if (!moved) { m_Stack.Pop(); continue; }
				object y = e.Current;
				m_Frame = Time.frameCount;
				if (y is IEnumerator ie) { m_Stack.Push(ie); continue; }
				if (y is WaitForSeconds ws) m_Until = Time.time + ws.m_Seconds;
				else if (y is WaitForEndOfFrame) m_EndOfFrame = true;
				else if (y is Coroutine c) { if (c.m_Done) continue; m_WaitFor = c; }
				else if (y is AsyncOperation op) m_WaitOp = op;
				return;
			}
		}
	}
}
