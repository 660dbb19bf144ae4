using UnityEngine;

/// <summary>
/// Runs the LaunchStep components on its object and its children one after another, in the order
/// they were added. When the last step finishes the finish callback runs; a broken step stops the
/// run and the broken callback gets it, and Resume starts again from that step.
/// </summary>
public class BaseProcess : MonoBehaviour
{
	public delegate void ProcessFinished();
	public delegate void ProcessBroken(LaunchStep step);

	private LaunchStep[] m_Steps;
	private int m_Current = -1;
	private ProcessFinished m_OnFinished;
	private ProcessBroken m_OnBroken;

	public bool IsRunning
	{
		get { return m_Steps != null && m_Current >= 0 && m_Current < m_Steps.Length; }
	}

	public void StartProcess(ProcessFinished onFinished, ProcessBroken onBroken)
	{
		m_OnFinished = onFinished;
		m_OnBroken = onBroken;
		m_Steps = gameObject.GetComponentsInChildren<LaunchStep>();
		m_Current = 0;
		RunCurrent();
	}

	/// <summary>
	/// Begins the step that broke once more.
	/// </summary>
	public void Resume()
	{
		if (IsRunning)
			RunCurrent();
	}

	private void RunCurrent()
	{
		if (m_Current >= m_Steps.Length)
		{
			Util.CustomLog(name + ": all steps finished");
			if (m_OnFinished != null)
				m_OnFinished();
			return;
		}
		Util.CustomLog(name + ": begin step " + m_Steps[m_Current].GetType().Name);
		m_Steps[m_Current].Begin(this);
	}

	public void OnStepFinished(LaunchStep step)
	{
		if (!IsRunning || m_Steps[m_Current] != step)
			return;
		m_Current++;
		RunCurrent();
	}

	public void OnStepBroken(LaunchStep step)
	{
		if (!IsRunning || m_Steps[m_Current] != step)
			return;
		Util.CustomLogError(name + ": step broken " + step.GetType().Name);
		if (m_OnBroken != null)
			m_OnBroken(step);
	}
}
