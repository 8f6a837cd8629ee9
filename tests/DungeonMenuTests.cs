/*
 * Drives scene 2 through the host's text commands and checks winning, blinking, the gaze start and
 * pickup, both pause menus, moving items, the pendulum and ambient sound. Each test opens with
 * Dungeon.Play, which loads the fixed test map with the given abilities and mode and runs two
 * frames. The test then steps frames and reads state back from singletons, found objects and
 * Engine.Errors.
 */
using UnityEngine;
using Xunit;

/// <summary>Scene 2's win, blink, gaze, menus, items and ambience, on the test map of <see cref="Dungeon"/>.</summary>
public class DungeonMenuTests : EngineTest
{
	/// <summary>
	/// A normal, non-editor win loads scene 5, and a cardboard win in editor mode loads scene 4.
	/// </summary>
	[Theory]
	[InlineData(false, false, 5)]
	[InlineData(true, true, 4)]
	public void AWinLeavesForTheExitSceneByMode(bool cardboard, bool editor, int scene)
	{
		Dungeon.Play(cardboard, "4,0,0");
		GameManager.Instance.inEditorMode = editor;
		Transform exit = EnvironmentGenerator.Instance.GetTileAt(9, 0).transform;
		Singleton<DeathManager>.Instance.Win(exit);
		// Tile (9,0) holds the exit. After 31 frames the player stands on it with the Win overlay
		// and sound, and the scene changes only 16 frames later.
		Host.Execute("frames 31");

		Assert.True(GameManager.Instance.hasJustWon);
		Assert.True(Vector3.Distance(exit.position, Dungeon.Player.transform.position) < 0.01f);
		Assert.Equal("Win", Object.FindObjectOfType<BlinkEffect>().renderer.materials[0].GetTexture("_DiffuseTex").name);
		Assert.Equal("Win", GameManager.Instance.audio.lastPlayed.name);
		Host.Execute("frames 16");
		Assert.Equal(scene, Application.loadedLevel);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ABlinkLastsTwoSecondsAndHoldsOffTheAttack()
	{
		Dungeon.Play(false, "4,0,0");
		BlinkEffect blink = Object.FindObjectOfType<BlinkEffect>();
		// The boss is placed 5 units ahead and facing the player, which is inside attack range, so
		// only the blink keeps CanAttack false. The blink still runs 59 frames in and has ended by
		// 61.
		Host.Execute("send BlinkEffect Blink");
		Dungeon.Place(Dungeon.Player.transform.forward * 5f);
		Host.Execute("frames 59");
		Assert.True(blink.Blinking);
		Assert.False(AIManager.Instance.CanAttack);
		Host.Execute("frames 2");
		Assert.False(blink.Blinking);
		// The boss is placed again so that the last check differs from the first only by the ended
		// blink.
		Dungeon.Place(Dungeon.Player.transform.forward * 5f);
		Host.Execute("frames 1");
		Assert.True(AIManager.Instance.CanAttack);
	}

	// Gaze reach 6 before the start and 3 after: the start item 4.5 ahead is out of reach once started.
	[Theory]
	[InlineData(false, "Cursor")]
	[InlineData(true, "VRCursor")]
	public void GazingStartsTheGameAndPicksUpTreasure(bool cardboard, string cursor)
	{
		Dungeon.Play(cardboard, "4,0,0");
		Host.Execute("frames 1");
		Assert.True(Host.Find(cursor).activeSelf);
		Host.Execute("frames 60");
		Assert.True(GameManager.Instance.hasGameStarted);
		Host.Execute("frames 31");
		Assert.False(Host.Find(cursor).activeSelf);

		// A pitch of 90 degrees looks straight down. The test expects 62 frames of that gaze to
		// pick up the treasure on the entrance tile (0,9) and play that tile's Pickup animation.
		Host.Find(cardboard ? "Head" : "NormalCamera").transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
		Host.Execute("frames 62");
		Assert.Equal(new[] { EnvironmentEnums.eItemType.TREASURE }, Dungeon.Player.GetComponent<PlayerInventory>().Items);
		Assert.Equal("Pickup", EnvironmentGenerator.Instance.GetTileAt(0, 9).transform.GetComponentInChildren<Animator>().CurrentState);
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData("RestartLookTimer", 2, true)]
	[InlineData("ExitLookTimer", 4, true)]	// in editor mode the transition counts down
	[InlineData("CloseLookTimer", 2, false)]
	public void GazingAtTheVRMenuRestartsExitsOrCloses(string timer, int scene, bool leaves)
	{
		Dungeon.Play(true, "4,0,0");
		GameManager.Instance.inEditorMode = true;
		UIMainGameManager ui = UIMainGameManager.Instance;
		Host.Execute("key P");
		Host.Execute("frames 50");
		Transform head = Host.Find("Head").transform;
		head.rotation = Quaternion.LookRotation(Host.Find(timer).transform.position - head.position);
		Host.Execute("frames 64");

		Assert.Equal(scene, Application.loadedLevel);
		// ui was taken before the menu opened. Rows that change scene expect the old manager to be
		// gone, while CloseLookTimer stays in scene 2 with the manager kept and the menu shut.
		Assert.Equal(leaves, ui == null);
		if (!leaves) Assert.False(ui.isMenuVROpen);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheNormalMenuPausesWithThePauseOrTheDeadPaper()
	{
		Dungeon.Play(false, "4,0,0");
		Host.Execute("send UIMainGameManager ShowMenu");
		Assert.True(Host.Find("PaperPause").activeSelf && !Host.Find("PaperDead").activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Host.Execute("send UIMainGameManager HideMenuNormal");
		Assert.False(Host.Find("PausePanelNormal").activeSelf);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TheVRMenuSwingsInLocksTheViewAndPauses()
	{
		Dungeon.Play(true, "4,0,0");
		Transform container = Host.Find("VRHUDContainer").transform, view = Host.Find("VRView").transform, head = Host.Find("Head").transform;
		Host.Execute("key P");
		// The container opens tilted on x and swings to 0 over 45 frames, and time stops only on
		// the 45th frame.
		Assert.True(container.gameObject.activeSelf && Host.Find("PausePanelVR").activeSelf);
		Assert.NotEqual(0f, container.localEulerAngles.x);
		Host.Execute("frames 44");
		Assert.Equal(1f, Time.timeScale);
		Host.Execute("frames 1");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0f, container.localEulerAngles.x, 2);
		// While the menu is paused, the view stays at the player's heading of 90 despite the
		// head's 40-degree turn. Closing with O releases it to 90 + 40 = 130.
		head.Rotate(0f, 40f, 0f);
		Host.Execute("frames 1");
		Assert.Equal(90f, view.eulerAngles.y, 1);

		Host.Execute("key O");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(130f, view.eulerAngles.y, 1);
		Host.Execute("frames 45");
		Assert.False(container.gameObject.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	// ExitSelected: cardboard to the transition (4), else the menu (3) or the editor (1); RestartSelected reloads.
	[Theory]
	[InlineData(true, true, "ExitSelected", 4)]
	[InlineData(false, false, "ExitSelected", 3)]
	[InlineData(false, false, "RestartSelected", 2)]
	public void MenuExitAndRestartLoadTheirScene(bool cardboard, bool editor, string method, int scene)
	{
		Dungeon.Play(cardboard, "4,0,0");
		GameManager.Instance.inEditorMode = editor;
		Host.Execute("send UIMainGameManager ShowMenu");
		Host.Execute("send UIMainGameManager " + method);
		Host.Execute("frames 2");

		Assert.Equal(scene, Application.loadedLevel);
		Assert.Equal(1f, Time.timeScale);
		// The Boss object exists only when scene 2 was loaded again.
		Assert.Equal(scene == 2, Host.Find("Boss") != null);
	}

	[Fact]
	public void ItemsSwingRattleAndOpenForTheBoss()
	{
		Dungeon.Play(false, "4,0,0");
		EnvironmentGenerator gen = EnvironmentGenerator.Instance;
		EnvironmentItem door = gen.GetTileAt(0, 7).GetItemOfType(EnvironmentEnums.eItemType.DOOR);
		GameObject boss = Dungeon.Boss;
		// The door is the test map's one at (0,7). With the boss on it, the door's model joins the
		// Boss layer and opens, and with the boss 9 units away it closes.
		boss.transform.position = door.transform.position;
		Host.Execute("frames 1");
		Assert.Equal(LayerMask.NameToLayer("Boss"), door.Object3D.gameObject.layer);
		Assert.Equal("Open", door.GetComponent<Animator>().CurrentState);
		boss.transform.position += Vector3.right * 9f;
		Host.Execute("frames 1");
		Assert.Equal("Close", door.GetComponent<Animator>().CurrentState);

		EnvironmentItemChains a = (EnvironmentItemChains)gen.GetTileAt(1, 9).GetItemOfType(EnvironmentEnums.eItemType.CHAINS);
		EnvironmentItemChains b = (EnvironmentItemChains)gen.GetTileAt(1, 8).GetItemOfType(EnvironmentEnums.eItemType.CHAINS);
		a.Rattle();
		b.Rattle();
		Assert.False(a.transform.Find("Chain01").gameObject.activeSelf);
		Assert.True(a.transform.Find("Chain02").gameObject.activeSelf && b.transform.Find("Chain01").gameObject.activeSelf);

		Transform head = gen.GetTileAt(2, 8).GetItemOfType(EnvironmentEnums.eItemType.PENDULUM).transform.Find("HeadMiddle");
		Host.Execute("frames 60");
		Assert.Equal(22f, head.localEulerAngles.z, 1);

		EnvironmentItem exit = gen.GetTileAt(9, 0).GetItemOfType(EnvironmentEnums.eItemType.EXIT);
		// Tag index 99 is the exit (9,0), since index = (9 - y) * 10 + x gives 9 * 10 + 9.
		// Blocking sets the tag to 2 and unblocking sets it to 1.
		exit.SetAIBlocked(true);
		Assert.Equal(2, AstarPath.active.graphs[0].tags[99]);
		exit.SetAIBlocked(false);
		Assert.Equal(1, AstarPath.active.graphs[0].tags[99]);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ThePendulumHeadKillsThePlayerItTouches()
	{
		Dungeon.Play(false, "4,0,0");
		Dungeon.Player.transform.position = EnvironmentGenerator.Instance.GetTileAt(2, 8).transform.position;
		Host.Execute("frames 360");

		Assert.True(Dungeon.Player.IsDead);
		Assert.Equal("Blood", Object.FindObjectOfType<BlinkEffect>().renderer.materials[0].GetTexture("_DiffuseTex").name);
	}

	[Fact]
	public void AmbiencePlaysEveryFiveToFourteenSeconds()
	{
		Dungeon.Play(false, "4,0,0");
		AudioSource source = (AudioSource)Get(SFX.I, "m_source");
		float last = 0f;
		int plays = 0;
		for (int i = 0; i < 1800; i++)
		{
			Host.Execute("frames 1");
			if (source.lastPlayed != SFX.I.AmbienceA || source.lastPlayTime == last) continue;
			float gap = source.lastPlayTime - last;
			Assert.InRange(gap, 5f, 14.2f);
			last = source.lastPlayTime;
			plays++;
		}
		// At 30 frames a second, 1800 frames are 60 seconds. Gaps of 5 to 14.2 seconds split that
		// into 4 plays (60 / 14.2, rounded down) up to 12 plays (60 / 5). The first gap counts
		// from time 0.
		Assert.InRange(plays, 4, 12);
	}
}
