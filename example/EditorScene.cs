using UnityEngine;

public static class EditorScene
{
	public static void Build() { }
}
