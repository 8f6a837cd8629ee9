using UnityEngine;

/// <summary>
/// Holds a view still in the world while locked, instead of turning with the head it hangs from.
/// </summary>
public class LockView : MonoBehaviour
{
	private bool       m_IsLocked;
	private Quaternion m_LockedRotation;
	private Quaternion m_LocalRotation;

	public void LockNow()
	{
		m_LockedRotation = transform.rotation;
		m_LocalRotation = transform.localRotation;
		m_IsLocked = true;
	}

	/// <summary>
	/// Puts back the view's own turn under the head, so it follows the head as before the lock.
	/// </summary>
	public void UnLockNow()
	{
		m_IsLocked = false;
		transform.localRotation = m_LocalRotation;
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
