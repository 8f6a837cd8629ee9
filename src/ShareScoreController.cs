using UnityEngine;

/// <summary>
/// An incoming shared map: HasIntent is set while one is handed in, IntentData holds its map data.
/// </summary>
public class ShareScoreController : MonoBehaviour
{
	public static bool HasIntent;

	public string IntentData;
}
