using UnityEngine;

/// <summary>
/// A gaze target: StareManager reports when the gaze is on it; once the gaze has stayed m_Time
/// seconds, m_Method is sent to m_Target as a wired button would call it. It fires once per look.
/// The timer runs on real time, so menu items work while the game is paused.
/// </summary>
public class LookTimerCollisionItem : MonoBehaviour
{
	[SerializeField] protected float     m_Time = 2;
	[SerializeField] private GameObject  m_Target;
	[SerializeField] private string      m_Method;
	[SerializeField] private Highlighter m_Highlighter;

	protected float m_Timer;
	private bool    m_IsOver;
	private bool    m_HasFired;

	/// <summary>
	/// The gaze arrived (true) or left (false); either way the timer starts again from zero, and
	/// the optional highlighter follows the gaze.
	/// </summary>
	public void IsOver(bool isOver)
	{
		if (isOver == m_IsOver)
			return;

		m_IsOver = isOver;
		m_HasFired = false;
		SetTimer(0);
		if (m_Highlighter)
			m_Highlighter.Highlight(isOver);
	}

	protected void Update()
	{
		if (!m_IsOver || m_HasFired || !CanFire())
			return;

		SetTimer(m_Timer + Time.unscaledDeltaTime);
		if (m_Timer >= m_Time)
		{
			m_HasFired = true;
			m_Target.SendMessage(m_Method);
		}
	}

	protected virtual bool CanFire()
	{
		return true;
	}

	protected virtual void SetTimer(float value)
	{
		m_Timer = value;
	}
}
