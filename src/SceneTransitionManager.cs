using UnityEngine;

/// <summary>
/// Kept across scenes: loads a level after a delay, with the curtain shown from the request until
/// the new level has loaded.
/// </summary>
public class SceneTransitionManager : Singleton<SceneTransitionManager>
{
	[SerializeField] private UIWidget m_Curtain;

	private int m_level;

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
		m_Curtain.gameObject.SetActive(false);
	}

	/// <summary>
	/// Loads the level after the delay; a later request replaces a pending one. The three flags
	/// are taken as the callers pass them and change nothing here.
	/// </summary>
	public void LoadScene(int level, bool option1 = false, bool option2 = false, bool option3 = true, float delay = 0f)
	{
		m_level = level;
		m_Curtain.gameObject.SetActive(true);

		CancelInvoke("LoadPendingLevel");
		Invoke("LoadPendingLevel", delay);
	}

	private void LoadPendingLevel()
	{
		Application.LoadLevel(m_level);
	}

	private void OnLevelWasLoaded(int level)
	{
		m_Curtain.gameObject.SetActive(false);
	}

	public void SetCurtainColour(Color colour)
	{
		m_Curtain.color = colour;
	}
}
