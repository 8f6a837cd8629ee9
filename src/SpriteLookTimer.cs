using UnityEngine;

/// <summary>
/// A VR menu item's look timer: the gaze fills its sprite as the time runs, and it fires only
/// while enabled.
/// </summary>
public class SpriteLookTimer : LookTimerCollisionItem
{
	[SerializeField] private UISprite m_FillSprite;

	private bool m_IsEnabled = true;

	public void SetEnabled(bool isEnabled)
	{
		m_IsEnabled = isEnabled;
	}

	/// <summary>
	/// Clears the look and the fill and enables the timer again.
	/// </summary>
	public void Reset()
	{
		IsOver(false);
		m_IsEnabled = true;
	}

	protected override bool CanFire()
	{
		return m_IsEnabled;
	}

	protected override void SetTimer(float value)
	{
		base.SetTimer(value);
		m_FillSprite.fillAmount = Mathf.Clamp01(value / m_Time);
	}
}
