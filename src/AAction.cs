/*
 * Base class for timed steps that are driven once per frame. Update runs HandleStart once, then
 * HandleUpdate each frame with m_Ratio rising from 0 toward 1, then HandleFinished, and returns
 * true at that point.
 */
using UnityEngine;

public abstract class AAction
{
	protected bool m_Started;

	protected float m_Timer;

	protected float m_Ratio;

	protected virtual float m_Duration => 0f;

	public bool Update()
	{
		if (!m_Started)
		{
			HandleStart();
			m_Started = true;
		}
		// With a zero duration this divides 0 by 0, but m_Ratio is then set to 1 and the action
		// finishes on its first Update, without ever calling HandleUpdate.
		m_Ratio = m_Timer / m_Duration;
		if (m_Timer < m_Duration)
		{
			HandleUpdate();
			m_Timer += Time.deltaTime;
			m_Timer = Mathf.Clamp(m_Timer, 0f, m_Duration);
			return false;
		}
		m_Ratio = 1f;
		HandleFinished();
		return true;
	}

	public virtual void HandleStart()
	{
	}

	public virtual void HandleUpdate()
	{
	}

	public virtual void HandleFinished()
	{
	}
}
