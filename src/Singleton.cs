using UnityEngine;

/// <summary>
/// Base of the managers: Instance is the live object of T, found in the scene when not yet
/// known or when the one known has been destroyed.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T m_Instance;

	public static T Instance
	{
		get
		{
			if (m_Instance == null)
				m_Instance = (T)FindObjectOfType(typeof(T));
			return m_Instance;
		}
	}
}
