using UnityEngine;

/// <summary>
/// Kept across scenes: carries the map being played, the play mode and the game's settings from
/// one scene to the next. The win sound is the AudioSource on its object.
/// </summary>
public class GameManager : Singleton<GameManager>
{
	public int MapDataSlotsNumber;
	public int SelectedTheme;
	public MapMaterialsList MapMaterials;
	public string version;

	/// <summary>
	/// The save slot the editor reads and writes; slots count from 1.
	/// </summary>
	[System.NonSerialized]
	public int MapDataSlotIndex = 1;
	/// <summary>
	/// The map being played or edited; empty (the default map) until a map is handed on.
	/// </summary>
	[System.NonSerialized]
	public string MapDataString = "";
	[System.NonSerialized]
	public bool inEditorMode;
	[System.NonSerialized]
	public bool hasJustWon;
	[System.NonSerialized]
	public bool CardboardMode;
	[System.NonSerialized]
	public bool hasGameStarted;

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// A new run of the dungeon (scene 2) starts neither won nor started.
	/// </summary>
	private void OnLevelWasLoaded(int level)
	{
		if (level != 2) return;

		hasJustWon = false;
		hasGameStarted = false;
	}

	public void Pause()
	{
		Time.timeScale = 0f;
	}

	public void Unpause()
	{
		Time.timeScale = 1f;
	}

	public void GotoScene(int scene, float delay)
	{
		SceneTransitionManager.Instance.LoadScene(scene, delay: delay);
	}

	public void ReloadScene()
	{
		GotoScene(Application.loadedLevel, 0f);
	}
}
