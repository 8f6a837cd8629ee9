/*
 * Plays a small map in scene 2 and checks where taps move the player and what each move sets off.
 * Play writes the map string and the Cardboard flag into GameManager before loading the scene,
 * then each test calls Dungeon.Start, taps and reads the player's tile back through At. Besides
 * position, tests check what the AI heard, a pathfinding tag, deaths on traps, the win flag and
 * the scene loaded after winning.
 */
using UnityEngine;
using Xunit;

/// <summary>Walking by taps in scene 2, onto traps and the exit.</summary>
public class WalkTests : EngineTest
{
	static PlayerController Player { get { return Dungeon.Player; } }

	/// <summary>Entrance (0,9) turned 180, so the player faces +x; the boss far off at (9,0) hears over 70 units.</summary>
	static void Play(bool cardboard, string items)
	{
		// Items follow the boss group; tests pass them already ending in #, and an empty string
		// adds none.
		GameManager.Instance.MapDataString = "0,0,0|4,8,0|3,0,9,180,0,0,0#2,9,0,0,0,0,0#" + items;
		GameManager.Instance.CardboardMode = cardboard;
		Host.Execute("load 2");
		Host.Execute("frames 2");
	}

	/// <summary>A tap, then the two seconds of its blink.</summary>
	static void Tap()
	{
		Host.Execute("click 640 360");
		Host.Execute("frames 60");
	}

	/// <summary>
	/// X comes first, so At(1, 9) is one step +x from the entrance at (0,9).
	/// </summary>
	static EnvironmentTile At(int x, int y) { return EnvironmentGenerator.Instance.GetTileAt(x, y); }

	[Fact]
	public void ATapWalksOneTileTheWayThePlayerFacesAndAWallStopsIt()
	{
		// A wall sits at (2,9): the first tap moves from (0,9) to (1,9), and the second is blocked
		// there.
		Play(false, "5,2,9,0,0,0,0#");
		Dungeon.Start();
		Tap();

		Assert.Same(At(1, 9), Player.GetCurrentTile());
		// The transform is checked too, to three decimals, so the move has finished and not only
		// been assigned.
		Assert.Equal(At(1, 9).transform.position.x, Player.transform.position.x, 3);
		Assert.True(AIManager.Instance.CanHear);
		Assert.Equal(new Vector2(1, 9), AIManager.Instance.LastSoundTile);
		Assert.Equal(2, AstarPath.active.graphs[0].tags[2]);	// node (2,9): beyond the entrance's mark

		Tap();
		Assert.Same(At(1, 9), Player.GetCurrentTile());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void InCardboardModeTheHeadChoosesTheWay()
	{
		// The head's zero rotation sends the tap to (0,8) instead of (1,9), overriding the
		// player's 180 turn.
		Play(true, "");
		Dungeon.Start();
		Host.Execute("turn Head 0 0 0");
		Tap();

		Assert.Same(At(0, 8), Player.GetCurrentTile());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void NothingMovesBeforeTheStartInThePauseMenuOrOffTheGrid()
	{
		Play(false, "");
		Vector3 before = Player.transform.position;
		// Forty-five frames stay under the start gaze, so the player has not moved.
		Host.Execute("click 640 360");
		Host.Execute("frames 45");	// the start gaze takes two seconds
		Assert.Equal(before, Player.transform.position);

		Dungeon.Start();
		Vector3 start = Player.transform.position;
		// While the pause menu shows, a full tap moves nothing.
		Host.Execute("send UIMainGameManager ShowMenuNormal");
		Tap();
		Assert.Equal(start, Player.transform.position);

		Host.Execute("send UIMainGameManager HideMenuNormal");
		// Turned to 270 from column 0, the tap points off the grid.
		Host.Execute("turn Player 0 270 0");
		Tap();
		Assert.Equal(start, Player.transform.position);
		Assert.Empty(Engine.Errors);
	}

	// Spikes (8), trap door (7) and the fireball turret (13) one tile ahead.
	[Theory]
	[InlineData(8, null)]
	[InlineData(7, null)]
	[InlineData(13, "FireballHit")]
	public void WalkingOntoATrapKillsThePlayer(int trap, string sound)
	{
		// The trap sits on (1,9); sixty more frames after the tap leave the player dead there with
		// the Blood texture.
		Play(false, trap + ",1,9,0,0,0,0#");
		Dungeon.Start();
		Tap();
		Host.Execute("frames 60");

		Assert.True(Player.IsDead);
		Assert.Equal("Blood", Object.FindObjectOfType<BlinkEffect>().renderer.materials[0].GetTexture("_DiffuseTex").name);
		if (sound != null) Assert.Equal(sound, SFX.I.audio.lastPlayed.name);
		Assert.Same(At(1, 9), Player.GetCurrentTile());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WalkingOntoTheExitWins()
	{
		// Reaching the exit sets hasJustWon at once, and thirty frames later scene 5 is loaded.
		Play(false, "4,1,9,0,0,0,0#");
		Dungeon.Start();
		Tap();

		Assert.True(GameManager.Instance.hasJustWon);
		Host.Execute("frames 30");
		Assert.Equal(5, Application.loadedLevel);
		Assert.Empty(Engine.Errors);
	}
}
