using UnityEngine;

/// <summary>
/// An incoming shared map: HasIntent is set while one is handed in, IntentData holds its map data.
/// Kept across scenes.
/// </summary>
public class ShareScoreController : MonoBehaviour
{
	public static bool HasIntent;

	public string IntentData;

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// The platform's message with an incoming shared map's data.
	/// </summary>
	public void ReceiveIntent(string mapData)
	{
		IntentData = mapData;
		HasIntent = true;
	}
}
