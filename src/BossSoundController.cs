using UnityEngine;

/// <summary>
/// On the boss: one volume for all of its sounds.
/// </summary>
public class BossSoundController : MonoBehaviour
{
	private float m_Volume = 1;

	/// <summary>
	/// Setting it applies the volume to every AudioSource on the boss and its children.
	/// </summary>
	public float Volume
	{
		get { return m_Volume; }
		set
		{
			m_Volume = value;
			foreach (AudioSource source in GetComponentsInChildren<AudioSource>())
				source.volume = value;
		}
	}
}
