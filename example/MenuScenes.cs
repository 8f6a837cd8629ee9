using UnityEngine;

public static class MenuScenes
{
	public static void BuildMenu() { }
	public static void BuildTransition() { }
	public static void BuildAfterWin() { }
}
