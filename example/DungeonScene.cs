using UnityEngine;

public static class DungeonScene
{
	public static void Build() { }
}
