using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One step of a BaseProcess. The process calls Begin; the step ends with exactly one
/// OnStepFinished or OnStepBroken, at once or when an event it registered comes back. Events
/// registered through RegistEvent are removed when the step ends or is destroyed.
/// </summary>
public class LaunchStep : MonoBehaviour
{
	private BaseProcess m_Process;
	private readonly Dictionary<string, EventHandler> m_Events = new Dictionary<string, EventHandler>();

	public void Begin(BaseProcess process)
	{
		m_Process = process;
		BeginStep();
	}

	/// <summary>
	/// A step that does nothing finishes at once.
	/// </summary>
	protected virtual void BeginStep()
	{
		OnStepFinished();
	}

	protected void OnStepFinished()
	{
		UnRegistAll();
		BaseProcess process = m_Process;
		m_Process = null;
		if (process != null)
			process.OnStepFinished(this);
	}

	protected void OnStepBroken()
	{
		UnRegistAll();
		BaseProcess process = m_Process;
		m_Process = null;
		if (process != null)
			process.OnStepBroken(this);
	}

	/// <summary>
	/// One handler per event name; registering a name again replaces the earlier handler.
	/// </summary>
	protected void RegistEvent(string type, EventHandler handler)
	{
		UnRegistEvent(type);
		m_Events[type] = handler;
		EventDispatcher.SELF.RegistEventHandle(type, handler);
	}

	protected void UnRegistEvent(string type)
	{
		EventHandler handler;
		if (m_Events.TryGetValue(type, out handler))
		{
			EventDispatcher.SELF.RemoveEventHandle(type, handler);
			m_Events.Remove(type);
		}
	}

	private void UnRegistAll()
	{
		foreach (string type in new List<string>(m_Events.Keys))
			UnRegistEvent(type);
	}

	void OnDestroy()
	{
		UnRegistAll();
	}
}
