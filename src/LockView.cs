using UnityEngine;

/// <summary>
/// Holds a view still in the world while locked, instead of turning with the head it hangs from.
/// </summary>
public class LockView : MonoBehaviour
{
	private bool       m_IsLocked;
	private Quaternion m_LockedRotation;

	public void LockNow()
	{
		m_LockedRotation = transform.rotation;
		m_IsLocked = true;
	}

	public void UnLockNow()
	{
		m_IsLocked = false;
	}

	/// <summary>
	/// Runs after the head has turned this frame, putting the held rotation back.
	/// </summary>
	private void LateUpdate()
	{
		if (m_IsLocked)
			transform.rotation = m_LockedRotation;
	}
}
