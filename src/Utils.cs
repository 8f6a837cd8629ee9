using UnityEngine;

public static class Utils
{
	/// <summary>
	/// Puts the object and all of its descendants on the layer.
	/// </summary>
	public static void SetLayerRecursively(GameObject obj, int layer)
	{
		obj.layer = layer;
		foreach (Transform child in obj.transform)
			SetLayerRecursively(child.gameObject, layer);
	}
}
