/*
 * Builds scene 2 from map strings and checks the grid, the pathfinding graph, the boss's timers,
 * hearing, sight, attack and ability-based speed, and trap deaths. A map string has three parts
 * split by '|': a first part the tests keep at 0,0,0, the boss abilities, and '#'-ended items of
 * seven numbers each. Those seven are type, x, y, rotation, then a dependent item's type, x and y.
 * The Dungeon helper below plays a fixed test map that DungeonMenuTests also uses.
 */
using Pathfinding;
using UnityEngine;
using Xunit;

/// <summary>The dungeon (scene 2) as the example builds it from GameManager.MapDataString.</summary>
public class DungeonTests : EngineTest
{
	// The default map with a wall, and a locked door at (3,3) turned 90 whose key is at (5,5).
	const string Map = "0,0,0|1,1,1|1,0,0,0,0,0,0#3,0,9,180,0,0,0#4,9,0,0,0,0,0#2,9,9,0,0,0,0#5,4,4,0,0,0,0#16,3,3,90,17,5,5#17,5,5,0,0,0,0#";

	static EnvironmentGrid Grid { get { return Object.FindObjectOfType<EnvironmentGrid>(); } }

	static void PlayMap(bool cardboard)
	{
		GameManager.Instance.MapDataString = Map;
		GameManager.Instance.CardboardMode = cardboard;
		Host.Execute("load 2");
		Host.Execute("frames 2");
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TheDungeonIsBuiltFromTheMap(bool cardboard)
	{
		PlayMap(cardboard);

		Assert.Equal(100, Grid.GameTiles.Count);
		Assert.NotNull(Grid.GetTileAt(4, 4).GetItemOfType(EnvironmentEnums.eItemType.WALL));
		// The border has a wall at (-1,8) but none at (-1,9) beside the entrance (0,9), and none
		// at (10,0) beside the exit (9,0).
		Assert.NotNull(Grid.GetBorderTileAt(-1, 8).GetItemOfType(EnvironmentEnums.eItemType.WALL));
		Assert.Null(Grid.GetBorderTileAt(-1, 9).GetItemOfType(EnvironmentEnums.eItemType.WALL));
		Assert.Null(Grid.GetBorderTileAt(10, 0).GetItemOfType(EnvironmentEnums.eItemType.WALL));
		Assert.NotNull(Grid.GetTileAt(9, 9).GetItemOfType(EnvironmentEnums.eItemType.BOSS));

		EnvironmentItem door = Grid.GetTileAt(3, 3).GetItemOfType(EnvironmentEnums.eItemType.DOOR_LOCKED);
		EnvironmentItem key = Grid.GetTileAt(5, 5).GetItemOfType(EnvironmentEnums.eItemType.KEY);
		Assert.Equal(90f, ((EnvironmentItemRotatable)door).GetRotation());
		// The item of type 17 at (5,5) becomes the door's dependent child, and the pair shares one
		// secondary colour.
		Assert.Same(key, door.DependentChildEnvironmentItem);
		Assert.Equal(door.SecondaryObject3D.renderer.material.color, key.SecondaryObject3D.renderer.material.color);

		Assert.Equal(90f, Object.FindObjectOfType<PlayerController>().transform.eulerAngles.y, 1);
		// Graph nodes are 3 units, the same tile size that TileAt divides by. Tags are indexed (9
		// - y) * 10 + x, so the entrance (0,9) is 0 and the door (3,3) is 6 * 10 + 3 = 63. Tag 2
		// is the value that SetAIBlocked(true) gives in DungeonMenuTests.
		GridGraph graph = AstarPath.active.graphs[0];
		Assert.Equal(10, graph.width);
		Assert.Equal(3f, graph.nodeSize);
		Assert.Equal(2, graph.tags[0]);	// the entrance (0,9)
		Assert.Equal(2, graph.tags[6 * 10 + 3]);	// the locked door (3,3)
		Assert.Equal(!cardboard, Host.Find("NormalCamera").activeInHierarchy);
		Assert.Equal(cardboard, Host.Find("CardboardMain").activeInHierarchy);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheBossPondersAndListensOnItsTimersTowardRandomTiles()
	{
		Dungeon.Play(false, "4,0,0");
		GameManager.Instance.hasGameStarted = true;	// no gaze start walks the player back
		Dungeon.Player.transform.position = Vector3.right * 500f;	// out of sight
		AIManager ai = AIManager.Instance;
		Host.Execute("frames 15");
		for (int s = 1; s <= 12; s++)	// at s + 0.5 seconds
		{
			Host.Execute("frames 30");
			// The expected states are PONDER for s from 1 to 4, LISTEN for 5 to 7, PONDER for 8 to
			// 10, and LISTEN for 11 and 12.
			Assert.True((s < 5 || s > 7 && s < 11 ? AIManager.AI_STATE.PONDER : AIManager.AI_STATE.LISTEN) == ai.State, s + " " + ai.State);
			EnvironmentTile tile = Dungeon.TileAt(ai.GetAITarget().position);
			Assert.True(tile != null && !tile.GetItemOfType(EnvironmentEnums.eItemType.WALL));
		}
		Assert.Empty(Engine.Errors);
	}

	// Hearing range 21 units at observation 0 and 70 at 8; a loud sound aims at the player's own tile.
	[Theory]
	[InlineData("4,0,0", 30f, false)]
	[InlineData("4,8,0", 30f, true)]
	public void TheBossHearsASoundWithinItsRange(string abilities, float distance, bool heard)
	{
		Dungeon.Play(false, abilities);
		Dungeon.Start();
		AIManager ai = AIManager.Instance;
		Dungeon.Boss.transform.position = Dungeon.Player.transform.position + Vector3.forward * distance;
		// This is the target before the sound, and it is kept when the sound goes unheard.
		Vector3 target = ai.GetAITarget().position;

		// A sound of 10 from 30 units away is heard only with observation 8. When heard, it moves
		// the target to the centre of the player's tile.
		ai.SetSound(10f);

		Assert.Equal(heard, ai.CanHear);
		Assert.Equal(heard ? AIManager.AI_STATE.LISTEN : AIManager.AI_STATE.PONDER, ai.State);
		Assert.Equal(heard ? Dungeon.TileAt(Dungeon.Player.transform.position).transform.position : target, ai.GetAITarget().position);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ASeenPlayerIsHuntedAtTheTileItFaces(bool cardboard)
	{
		Dungeon.Play(cardboard, "4,0,0");
		Dungeon.Start();
		AIManager ai = AIManager.Instance;
		Dungeon.Place(Vector3.forward * 9f);	// beside the player, facing it: seen, no attack
		ai.SetSound(1f);
		Host.Execute("frames 31");

		Assert.Equal(AIManager.AI_STATE.HUNTKILL, ai.State);
		// The player faces 90 degrees (+x) from the entrance (0,9), so (1,9) is the tile it faces.
		// At 9 units the boss is beyond attack range, so it hunts without killing.
		Assert.Equal(Grid.GetTileAt(1, 9).transform.position, ai.GetAITarget().position);
		Assert.False(Dungeon.Player.IsDead);
		Assert.Empty(Engine.Errors);
	}

	// Attack: within 8 units, boss and player facing each other (35 degrees), no wall, no blink.
	[Theory]
	[InlineData(5f, 0f, false, true)]
	[InlineData(9f, 0f, false, false)]
	[InlineData(5f, 50f, false, false)]
	[InlineData(5f, 0f, true, false)]
	public void TheBossCanAttackOnlyFacingThePlayerUnblinkingAndNear(float distance, float playerTurn, bool blink, bool attack)
	{
		Dungeon.Play(false, "4,0,0");
		if (blink) Host.Execute("send BlinkEffect Blink");
		Dungeon.Place(Dungeon.Player.transform.forward * distance);
		// A 50-degree turn puts the boss outside the player's view cone, even though the boss
		// still faces the player.
		Dungeon.Player.transform.Rotate(0f, playerTurn, 0f);
		Host.Execute("frames 1");

		Assert.Equal(attack, AIManager.Instance.CanAttack);
	}

	[Fact]
	public void BossSpeedAndVolumeComeFromItsAbilities()
	{
		Dungeon.Play(false, "8,0,8");

		Assert.Equal(5f, Dungeon.Boss.GetComponent<AIPath>().speed, 3);
		Assert.Equal(0.01f, Dungeon.Boss.GetComponent<AudioSource>().volume, 3);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TheBossAttackKillsThePlayer(bool cardboard)
	{
		Dungeon.Play(cardboard, "4,0,0");
		GameObject boss = Dungeon.Boss;
		Transform model = boss.GetComponent<Bob>().target;
		Dungeon.Place(Dungeon.Player.transform.forward * 5f);
		// 60 frames after a near, facing placement, the attack starts. The model takes the Attack
		// trigger and shader, loses its shadow and sits at zero offset under DeathTarget, yet the
		// player still lives. 60 more frames kill the player and remove the boss.
		Host.Execute("frames 60");

		Assert.Contains("Attack", model.GetComponent<Animator>().Triggers);
		Assert.Equal("Attack", model.renderer.material.shader.name);
		Assert.False(boss.GetComponent<BossAnimationController>().Shadow.activeSelf);
		Assert.Equal("DeathTarget", model.parent.name);
		Assert.Equal(Vector3.zero, model.localPosition);
		Assert.False(Dungeon.Player.IsDead);
		Host.Execute("frames 60");
		Assert.True(Dungeon.Player.IsDead);
		Assert.True(boss == null);
		Assert.Equal(!cardboard, Host.Find("PaperDead").activeInHierarchy);
		Assert.Equal(cardboard, Host.Find("PausePanelVR").activeInHierarchy);
		Assert.Empty(Engine.Errors);
	}

	// Blood, then death after two seconds; once dead neither a trap nor a win does anything.
	[Theory]
	[InlineData("DeathBySpikes")]
	[InlineData("DeathByFireball")]
	[InlineData("DeathByTrapDoor")]
	[InlineData("DeathByPendulum")]
	public void ATrapKillsThePlayerOnceAndNothingFollows(string death)
	{
		Dungeon.Play(false, "4,0,0");
		DeathManager deaths = Singleton<DeathManager>.Instance;
		Transform pit = Grid.GetTileAt(2, 2).transform;
		// Calls the DeathManager method by name. Only DeathByTrapDoor takes the pit's transform;
		// the other methods take no arguments.
		System.Action kill = () => typeof(DeathManager).GetMethod(death).Invoke(deaths, death == "DeathByTrapDoor" ? new object[] { pit } : null);
		kill();
		Host.Execute("frames 30");
		Material blood = Object.FindObjectOfType<BlinkEffect>().renderer.materials[0];
		Assert.Equal("Blood", blood.GetTexture("_DiffuseTex").name);
		Assert.False(Dungeon.Player.IsDead);
		Host.Execute("frames 31");
		Assert.True(Dungeon.Player.IsDead);
		// A trap-door death leaves the player at the pit. The others leave it at (-16.5, 0,
		// -13.5), which TileAt maps to x -1, y 9, the spot just west of the entrance.
		Assert.True(Vector3.Distance(death == "DeathByTrapDoor" ? pit.position : new Vector3(-16.5f, 0f, -13.5f), Dungeon.Player.transform.position) < 0.1f);
		if (death == "DeathByFireball") Assert.Equal("FireballHit", SFX.I.audio.lastPlayed.name);

		// A second death and a win after dying change nothing: the coverage stays 1 and no win is
		// recorded.
		kill();
		deaths.Win(pit);
		Assert.Equal(1f, blood.GetFloat("_Coverage"));
		Assert.False(GameManager.Instance.hasJustWon);
		Assert.Empty(Engine.Errors);
	}
}

/// <summary>Plays a test map in scene 2: entrance (0,9) turned 180 with a treasure, exit, boss (9,9),
/// wall (4,4), chains (1,9) and (1,8), pendulum (2,8), door (0,7).</summary>
static class Dungeon
{
	public static PlayerController Player { get { return Object.FindObjectOfType<PlayerController>(); } }
	public static GameObject Boss { get { return Host.Find("Boss"); } }

	public static void Play(bool cardboard, string abilities)
	{
		// Only the ability part varies; the items are fixed, so tile coordinates in the tests
		// refer to this layout.
		GameManager.Instance.MapDataString = "0,0,0|" + abilities + "|3,0,9,180,0,0,0#1,0,9,0,0,0,0#4,9,0,0,0,0,0#2,9,9,0,0,0,0#5,4,4,0,0,0,0#14,1,9,0,0,0,0#14,1,8,0,0,0,0#10,2,8,0,0,0,0#6,0,7,0,0,0,0#";
		GameManager.Instance.CardboardMode = cardboard;
		Host.Execute("load 2");
		Host.Execute("frames 2");
	}

	/// <summary>StartGame walks the player to the entrance.</summary>
	public static void Start()
	{
		Host.Execute("send StareManager StartGame");
		Host.Execute("frames 31");
	}

	/// <summary>The boss at offset from the player, facing it.</summary>
	public static void Place(Vector3 offset)
	{
		Boss.transform.position = Player.transform.position + offset;
		// LookRotation of the negated offset turns the boss back toward the player.
		Boss.transform.rotation = Quaternion.LookRotation(-offset);
	}

	public static EnvironmentTile TileAt(Vector3 p)
	{
		// Inverts the layout of the 10-by-10 test maps of 3-unit tiles centred on the origin,
		// where tile (x, y) sits at world (3x - 13.5, 13.5 - 3y). For example, world x -13.5, z
		// -13.5 gives tile (0, 9), and rounding snaps any point to the nearest tile.
		return EnvironmentGenerator.Instance.GetTileAt(Mathf.RoundToInt((p.x + 13.5f) / 3f), Mathf.RoundToInt((13.5f - p.z) / 3f));
	}
}
