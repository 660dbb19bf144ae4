// Stand-in for the Unity engine: MonoBehaviour (Invoke*, coroutines) and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_EnableCalled;   // OnEnable called and OnDisable not yet
		internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

		internal override void OnAttached() { EngineLoop.RegisterBehaviour(this); }

		public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { EngineLoop.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { EngineLoop.CancelInvoke(this, methodName); }
		public bool IsInvoking(string methodName) { return EngineLoop.IsInvoking(this, methodName); }
		public bool IsInvoking() { return EngineLoop.IsInvoking(this, null); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: routine is null");
				return null;
			}
			return Coroutine.Start(this, routine, null);
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null, false); }
		public Coroutine StartCoroutine(string methodName, object value) { return StartCoroutine(methodName, value, true); }
		Coroutine StartCoroutine(string methodName, object value, bool hasValue)
		{
			MethodInfo mi = EngineLoop.PickMessageMethod(GetType(), methodName, value, hasValue);
			if (mi == null || !typeof(IEnumerator).IsAssignableFrom(mi.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name);
				return null;
			}
			object r = EngineLoop.Call(this, mi, mi.GetParameters().Length == 1 ? new object[] { value } : null);
			IEnumerator routine = r as IEnumerator;
			return routine != null ? Coroutine.Start(this, routine, methodName) : null;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in m_Coroutines.ToArray())
				if (c.m_MethodName == methodName)
					c.Stop();
		}
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in m_Coroutines.ToArray())
				if (c.m_Routine == routine)
					c.Stop();
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in m_Coroutines.ToArray())
				c.Stop();
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	// One running coroutine. A nested IEnumerator runs as a child coroutine the parent waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal bool m_Done;
		internal bool m_Begun;
		internal object m_Wait;
		internal double m_WaitUntil;
		internal int m_StepFrame;
		internal Coroutine m_Child;

		Coroutine() { }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine();
			c.m_Owner = owner;
			c.m_Routine = routine;
			c.m_MethodName = methodName;
			owner.m_Coroutines.Add(c);
			// The coroutine is registered and kept even when the object is inactive, and only its
			// first step is skipped; Unity instead logs an error and starts no coroutine on an
			// inactive GameObject.
			EngineLoop.RegisterCoroutine(c);
			// Like Unity, the body runs at once up to its first yield (when the object is active).
			if (owner.m_GameObject != null && owner.m_GameObject.activeInHierarchy)
				c.Step();
			return c;
		}

		internal void Stop()
		{
			m_Done = true;
			m_Owner.m_Coroutines.Remove(this);
			if (m_Child != null)
				m_Child.Stop();
		}

		internal bool OwnerDead { get { return m_Owner.m_Destroyed || m_Owner.m_GameObject == null || m_Owner.m_GameObject.m_Destroyed; } }

		internal bool Ready
		{
			get
			{
				if (!m_Begun)
					return true;
				object w = m_Wait;
				if (w == null)
					return m_StepFrame < Time.frameCount;
				if (w is WaitForSeconds)
					return Time.s_Time + 1e-6 >= m_WaitUntil;
				if (w is Coroutine)
					return ((Coroutine)w).m_Done;
				if (w is WWW)
					return ((WWW)w).isDone;
				if (w is AsyncOperation)
					return ((AsyncOperation)w).isDone;
				if (w is WaitForEndOfFrame)
					return false;
				return m_StepFrame < Time.frameCount;
			}
		}

		internal void Step()
		{
			m_Begun = true;
			m_Child = null;
			m_StepFrame = Time.frameCount;
			bool more;
			try
			{
				more = m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more || m_Done)
			{
				if (!m_Done)
					Stop();
				return;
			}
			object y = m_Routine.Current;
			if (y is WaitForSeconds)
				m_WaitUntil = Time.s_Time + ((WaitForSeconds)y).m_Seconds;
			else if (y is IEnumerator)
			{
				m_Child = Start(m_Owner, (IEnumerator)y, null);
				y = m_Child;
			}
			m_Wait = y;
		}
	}
}
