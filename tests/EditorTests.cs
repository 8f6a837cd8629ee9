/*
 * Drives the map editor in scene 1 through host commands and screen clicks. It checks slot
 * loading, placement rules and prices, door and key pairing, selection cycling, rotation, moving,
 * deleting, new and extended maps, saving, playing, boss abilities, camera control by mouse and
 * touch, menus and highlights. Helpers turn tile coordinates into clicks at each tile's screen
 * point and read coins, items, button visibility and private fields through Get. A plain
 * OpenEditor starts with 200 coins, while OpenWith sets the balance.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using T = MapEnums.eItemType;

/// <summary>The map editor (scene 1) as the example builds it.</summary>
public class EditorTests : EngineTest
{
	/// <summary>
	/// A 20-by-20 map (its items reach 19) with stamina 2 in its ability part. It holds a locked
	/// door at (3,3) turned 90 and paired with its key at (5,5), plus a wall at (4,4).
	/// </summary>
	const string Saved = "1,0,0|2,1,1|1,0,0,0,0,0,0#3,0,19,180,0,0,0#4,19,0,0,0,0,0#2,19,19,0,0,0,0#16,3,3,90,17,5,5#17,5,5,0,0,0,0#5,4,4,0,0,0,0#";

	static MapGrid Grid { get { return Object.FindObjectOfType<MapGrid>(); } }

	static void OpenEditor()
	{
		Host.Execute("load 1");
		Host.Execute("frames 2");
	}

	static void OpenWith(int coins)
	{
		// With FreeCoins set, the tests expect the balance to be exactly the coins given. For
		// example, OpenWith(1000) less a 5-coin wall gives 995.
		PlayerPrefs.SetInt("FreeCoins", 1);
		PlayerPrefs.SetInt("Coins", coins);
		OpenEditor();
	}

	static void Run(params string[] commands) { foreach (string c in commands) Host.Execute(c); }
	static int Coins { get { return CurrencyEditorManager.Instance.CoinsAvailable; } }
	static Camera Cam { get { return Object.FindObjectOfType<Camera>(); } }
	static MapTile Tile(int x, int y) { return Grid.GetTileAt(x, y); }
	static MapItem Item(int x, int y, T type) { return Tile(x, y).GetItemOfType(type); }
	static float Turn(MapItem item) { return ((MapItemRotatable)item).GetRotation(); }
	static bool Shown(string name) { return Host.Find(name).activeSelf; }
	static Color Colour(MapItem item) { return item.SecondaryObject.renderer.material.color; }

	/// <summary>A click on the tile where the camera shows it.</summary>
	static void Tap(int x, int y)
	{
		// ScreenPoint projects the tile's position through the editor camera. The invariant
		// culture keeps a '.' decimal point in the command whatever the machine's locale.
		Vector3 p = ScreenPoint(Cam, Tile(x, y).transform.position);
		Host.Execute(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", p.x, p.y));
	}

	/// <summary>Chooses the item type, then clicks each tile (x, y pairs).</summary>
	static void Place(string type, params int[] xy)
	{
		// Choosing NONE makes taps select instead of place. A call with no tiles only picks the
		// type, which the mouse camera test relies on so that its drags place nothing.
		Host.Execute("send UIEditorManager SetActiveItem " + type);
		for (int i = 0; i < xy.Length; i += 2) Tap(xy[i], xy[i + 1]);
	}

	/// <summary>Which of the delete, rotate and move buttons show, as "1" or "0" each.</summary>
	static string Buttons()
	{
		string s = "";
		foreach (string b in new[] { "DeleteButton", "RotateButton", "MoveButton" }) s += Shown(b) ? "1" : "0";
		return s;
	}

	static int LitFloors()
	{
		// Counts the tiles whose private m_Floor material name contains highlight, which marks a
		// tile open to the pending key or move.
		return Grid.MapTiles.FindAll(t => ((GameObject)Get(t, "m_Floor")).renderer.sharedMaterial.name.Contains("highlight")).Count;
	}

	[Fact]
	public void OpeningTheEditorReadsTheSlotsMapWithItsPairAndFitsTheCamera()
	{
		PlayerPrefs.SetString("mapData_slot_1", Saved);
		GameManager.Instance.hasJustWon = true;
		OpenEditor();

		Assert.Equal(400, Grid.MapTiles.Count);
		Assert.Equal(2, MapEditorManager.Instance.BossAbilities.stamina);
		MapItem door = Grid.GetTileAt(3, 3).GetItemOfType(MapEnums.eItemType.DOOR_LOCKED);
		MapItem key = Grid.GetTileAt(5, 5).GetItemOfType(MapEnums.eItemType.KEY);
		Assert.Equal(90f, ((MapItemRotatable)door).GetRotation());
		Assert.Same(key, door.DependentChildMapItem);
		Assert.Same(door, key.DependentParentMapItem);
		Assert.Equal(door.SecondaryObject.renderer.material.color, key.SecondaryObject.renderer.material.color);
		Assert.NotNull(Grid.GetTileAt(19, 19).GetItemOfType(MapEnums.eItemType.BOSS));
		// Opening with hasJustWon set is expected to mark the map Completed. The camera fits a
		// 20-wide map at size 12, which is n / 2 + 2 as in the new-map test.
		Assert.Equal(1, MapEditorManager.Instance.MapSerialise.GetMapProperties().Completed);
		Assert.Equal(12f, Object.FindObjectOfType<Camera>().orthographicSize, 1);
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void BadSlotDataOpensTheDefaultMapAndEditorModeTheMapString(bool fromEditorMode)
	{
		PlayerPrefs.SetString("mapData_slot_1", "not a map");
		GameManager.Instance.inEditorMode = fromEditorMode;
		GameManager.Instance.MapDataString = "0,0,0|1,1,1|1,0,0,0,0,0,0#3,0,9,180,0,0,0#4,9,0,0,0,0,0#2,9,9,0,0,0,0#5,6,6,0,0,0,0#";
		OpenEditor();

		Assert.Equal(100, Grid.MapTiles.Count);
		Assert.NotNull(Grid.GetTileAt(0, 0).GetItemOfType(MapEnums.eItemType.TREASURE));
		Assert.NotNull(Grid.GetTileAt(0, 9).GetItemOfType(MapEnums.eItemType.ENTRANCE));
		Assert.NotNull(Grid.GetTileAt(9, 0).GetItemOfType(MapEnums.eItemType.EXIT));
		Assert.NotNull(Grid.GetTileAt(9, 9).GetItemOfType(MapEnums.eItemType.BOSS));
		Assert.Equal(fromEditorMode, Item(6, 6, T.WALL) != null);	// only the map string has it
		// The default map has items only on its four corners, and the map string adds the wall,
		// giving 5.
		Assert.Equal(fromEditorMode ? 5 : 4, Grid.MapTiles.FindAll(t => t.MapItems.Count > 0).Count);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PlacingAnItemChargesItsPriceAndSelectsIt()
	{
		OpenEditor();
		Place("WALL", 5, 5);

		Assert.Same(Item(5, 5, T.WALL), Tile(5, 5).SelectedItem());
		// A wall costs 5, so 200 becomes 195, and all three buttons show for the new item.
		Assert.Equal(195, Coins);
		Assert.Equal("195", Text(UIEditorManager.Instance, "m_CoinsLabel"));
		Assert.Equal("111", Buttons());
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData(4, 4, "WALL ARCH CHAINS SPIKES", 3)]
	[InlineData(4, 4, "WALL WALL WALL WALL WALL", 4)]
	[InlineData(4, 4, "ENTRANCE", 0)]
	[InlineData(4, 0, "ENTRANCE", 1)]
	public void PlacementKeepsTheEdgeFourEdgedAndCoexistenceRules(int x, int y, string types, int count)
	{
		OpenEditor();
		// In the rows, wall, arch, chains and spikes on one tile keep only three of the four. Five
		// walls stop at four, one per edge. An entrance is refused inside the map at (4,4) but
		// placed on the edge at (4,0).
		foreach (string type in types.Split(' ')) Place(type, x, y);

		Assert.Equal(count, Tile(x, y).MapItems.Count);
		// Coins spent must equal the summed prices of the items that stayed, so refused placements
		// cost nothing.
		Assert.Equal(200 - Coins, Tile(x, y).MapItems.Sum(i => (int)i.Price));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TooFewCoinsOpensTheInfoPopupWhoseYesOpensTheShop()
	{
		OpenWith(10);
		Place("PENDULUM", 5, 5);

		Assert.Empty(Tile(5, 5).MapItems);
		Assert.Equal(10, Coins);
		Assert.True(Shown("InfoPopup"));
		Run("send UIEditorManager InfoPopupYes");
		Assert.False(Shown("InfoPopup"));
		Assert.True(Shown("ShopPopup"));
	}

	[Fact]
	public void ALockedDoorWaitsForItsKeyOnTheLitTilesAndPairsWithIt()
	{
		OpenEditor();
		Place("DOOR_LOCKED", 2, 2);

		Assert.Equal(T.KEY, UIEditorManager.Instance.selectedItemType);
		// The door leaves KEY chosen and 95 of the 100 floors lit. A tap on (0,0), which holds the
		// treasure, adds no key, so that tile keeps its single item.
		Assert.Equal(95, LitFloors());
		Tap(0, 0);
		Assert.Single(Tile(0, 0).MapItems);
		Place("WALL", 5, 5);
		Run("send MapEditorManager MoveSelected");
		Tap(6, 6);	// moving another item while the door waits keeps the door waiting
		Place("KEY", 3, 3);

		MapItem door = Item(2, 2, T.DOOR_LOCKED), key = Item(3, 3, T.KEY);
		Assert.Same(key, door.DependentChildMapItem);
		Assert.Same(door, key.DependentParentMapItem);
		// The first pair takes red.
		Assert.Equal(Color.red, Colour(door));
		Assert.Equal(Color.red, Colour(key));
		Assert.Equal(T.NONE, UIEditorManager.Instance.selectedItemType);
		Assert.False(MapEditorManager.Instance.isPlacingDependency);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DeletingTheDoorBeforeItsKeyEndsThePairingAndFreesItsColour()
	{
		OpenEditor();
		Place("DOOR_LOCKED", 2, 2);
		// Deleting the door while its key is awaited ends the pairing, refunds the price, clears
		// the lit floors and leaves DOOR_LOCKED chosen for the next tap.
		Run("send MapEditorManager DeleteSelected");

		Assert.Empty(Tile(2, 2).MapItems);
		Assert.False(MapEditorManager.Instance.isPlacingDependency);
		Assert.Equal(T.DOOR_LOCKED, UIEditorManager.Instance.selectedItemType);
		Assert.Equal(200, Coins);
		Assert.Equal(0, LitFloors());
		Tap(4, 4);
		// Red went back to the pool, so the new door takes it again.
		Assert.Equal(Color.red, Colour(Item(4, 4, T.DOOR_LOCKED)));
	}

	[Fact]
	public void ClicksWithNoTypeChosenCycleTheTilesItemsAndTheButtonsFollow()
	{
		OpenEditor();
		Place("WALL", 5, 5);
		Place("SPIKES", 5, 5);
		Place("NONE", 0, 0);
		// Choosing NONE and tapping (0,0) selects the treasure there, whose only button is move.
		Assert.Equal("001", Buttons());

		string seen = "";
		for (int i = 0; i < 3; i++)
		{
			Tap(5, 5);
			MapItem selected = Tile(5, 5).SelectedItem();
			seen += (selected ? selected.Type.ToString() : "-") + Buttons() + " ";
		}
		// Taps on (5,5) cycle through WALL with all buttons, SPIKES without the rotate button, and
		// then nothing with no buttons. Selecting there has left (0,0) unselected.
		Assert.Equal("WALL111 SPIKES101 -000 ", seen);
		Assert.Null(Tile(0, 0).SelectedItem());
	}

	[Fact]
	public void RotateTurnsAQuarterWrappingAfter270AndEdgedItemsSkipHeldAngles()
	{
		OpenEditor();
		Place("DOOR", 2, 2);
		// Three walls share (5,5). If they take 0, 90 and 180 as the move test expects, the last
		// one, which is selected, turns from 180 to 270. It then wraps past the held 0 and 90 back
		// to 180. The lone door turns 90, 180, 270 and wraps to 0.
		Place("WALL", 5, 5, 5, 5, 5, 5);
		string turns = "";
		for (int i = 0; i < 2; i++)
		{
			Run("send MapEditorManager RotateSelected");
			turns += Turn(Tile(5, 5).SelectedItem()) + " ";
		}
		Place("NONE", 2, 2);
		for (int i = 0; i < 4; i++)
		{
			Run("send MapEditorManager RotateSelected");
			turns += Turn(Item(2, 2, T.DOOR)) + " ";
		}
		Assert.Equal("270 180 90 180 270 0 ", turns);
	}

	[Theory]
	[InlineData(4, 0, 270f)]
	[InlineData(4, 9, 90f)]
	[InlineData(0, 4, 180f)]
	[InlineData(9, 4, 0f)]
	public void AnEdgeItemFacesTheMap(int x, int y, float turn)
	{
		OpenEditor();
		Place("EXIT", x, y);
		// An exit on edge y 0 turns 270, on y 9 turns 90, on x 0 turns 180, and on x 9 stays at 0.
		Assert.Equal(turn, Turn(Tile(x, y).SelectedItem()));
	}

	[Fact]
	public void AMovedEdgedItemTakesAFreeAngleOnItsNewTile()
	{
		OpenEditor();
		Place("WALL", 7, 7, 7, 7, 8, 8);
		Run("send MapEditorManager MoveSelected");
		// The wall placed at (8,8) is moved onto (7,7), and the three walls there end at 0, 90 and
		// 180. Three 5-coin walls leave 185.
		Tap(7, 7);
		Assert.Equal("0 90 180", string.Join(" ", Tile(7, 7).MapItems.Select(Turn)));
		Assert.Equal(185, Coins);
	}

	[Fact]
	public void MoveTakesTheItemWithItsRotationAndPairToAnAvailableTileAndCancelKeepsIt()
	{
		OpenEditor();
		Place("DOOR_LOCKED", 2, 2, 3, 3);
		Place("NONE", 2, 2);
		// Rotating first shows that the move keeps the door's 90. While the door is moving, 94
		// floors light, and the tap on (0,0) is not taken, since the door ends on (6,6).
		Run("send MapEditorManager RotateSelected", "send MapEditorManager MoveSelected");
		Assert.Equal(94, LitFloors());
		Tap(0, 0);
		Tap(6, 6);

		MapItem door = Item(6, 6, T.DOOR_LOCKED), key = Item(3, 3, T.KEY);
		Assert.Empty(Tile(2, 2).MapItems);
		Assert.Equal(90f, Turn(door));
		Assert.Same(door, key.DependentParentMapItem);
		Assert.Same(key, door.DependentChildMapItem);
		Assert.Equal(Colour(key), Colour(door));
		// Door and key together cost 40, so 200 becomes 160, and the move charges nothing.
		Assert.Equal(160, Coins);
		Assert.Equal(0, LitFloors());

		// Cancelling a move leaves the door on (6,6), and the tap on (7,7) places nothing because
		// no type is chosen.
		Run("send MapEditorManager MoveSelected", "send MapEditorManager CancelMoveSelected");
		Tap(7, 7);
		Assert.Empty(Tile(7, 7).MapItems);
		Assert.Same(door, Item(6, 6, T.DOOR_LOCKED));
		Assert.Equal(0, LitFloors());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DeleteRefundsAndHalfAPairAsksFirstThenYesRemovesBothAndRepoolsTheColour()
	{
		OpenEditor();
		Place("WALL", 5, 5);
		Run("send MapEditorManager DeleteSelected");
		Assert.Empty(Tile(5, 5).MapItems);
		Assert.Equal(200, Coins);
		Assert.Equal("000", Buttons());

		Place("DOOR_LOCKED", 2, 2, 3, 3);
		// Deleting one half of a pair opens the InfoPopup first. No keeps both items; Yes removes
		// both after a frame, refunds both prices and returns red to the pool.
		Run("send MapEditorManager DeleteSelected", "send UIEditorManager InfoPopupNo");
		Assert.False(Shown("InfoPopup"));
		Assert.NotNull(Item(2, 2, T.DOOR_LOCKED));
		Run("send MapEditorManager DeleteSelected");
		Assert.True(Shown("InfoPopup"));
		Assert.NotNull(Item(3, 3, T.KEY));
		Run("send UIEditorManager InfoPopupYes", "frames 1");

		Assert.Empty(Tile(2, 2).MapItems);
		Assert.Empty(Tile(3, 3).MapItems);
		Assert.Equal(200, Coins);
		Place("DOOR_LOCKED", 4, 4);
		Assert.Equal(Color.red, Colour(Item(4, 4, T.DOOR_LOCKED)));
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData("TEN", 10, 0, 7f)]
	[InlineData("TWENTY", 20, 200, 12f)]
	[InlineData("THIRTY", 30, 400, 17f)]
	public void NewMapOfEachSizeHasTheCornerItemsAbilitiesAt1AndIsCharged(string size, int n, int charge, float zoomMax)
	{
		OpenWith(1000);
		Place("WALL", 5, 5);
		MapEditorManager.Instance.BossAbilities.noise = 3;
		// ClearMap does not refund the wall, so 1000 less 5 is 995. TEN then costs 0, TWENTY 200
		// and THIRTY 400, and the abilities go back to 1.
		Run("send MapEditorManager ClearMap " + size, "frames 1");

		Assert.Equal(n * n, Grid.MapTiles.Count);
		Assert.NotNull(Item(0, 0, T.TREASURE));
		Assert.NotNull(Item(0, n - 1, T.ENTRANCE));
		Assert.NotNull(Item(n - 1, 0, T.EXIT));
		Assert.NotNull(Item(n - 1, n - 1, T.BOSS));
		Assert.Equal(4, Grid.MapTiles.Sum(t => t.MapItems.Count));
		Assert.Equal(1, MapEditorManager.Instance.BossAbilities.noise);
		Assert.Equal(995 - charge, Coins);
		// Scrolling out for 30 frames reaches the largest zoom, n / 2 + 2, which is 7, 12 and 17
		// for sizes 10, 20 and 30.
		Run("scroll -2", "frames 30");
		Assert.Equal(zoomMax, Cam.orthographicSize, 2);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ExtendingKeepsEveryItemAndPair()
	{
		OpenEditor();
		Place("DOOR_LOCKED", 2, 2, 3, 3);
		Place("WALL", 5, 5);
		Run("send MapEditorManager ExtendMap THIRTY", "frames 1");

		Assert.Equal(900, Grid.MapTiles.Count);
		// The seven items are the four corners, the door, the key and the wall. The boss stays at
		// (9,9) rather than moving to the new corner.
		Assert.Equal(7, Grid.MapTiles.Sum(t => t.MapItems.Count));
		Assert.NotNull(Item(5, 5, T.WALL));
		Assert.NotNull(Item(9, 9, T.BOSS));
		MapItem door = Item(2, 2, T.DOOR_LOCKED), key = Item(3, 3, T.KEY);
		Assert.Same(key, door.DependentChildMapItem);
		Assert.Same(door, key.DependentParentMapItem);
		Assert.Equal(Colour(door), Colour(key));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AHandedInMapOpensInTheEditor()
	{
		// The map handed in before scene 1 loads is the one the editor opens.
		Run("send ShareScoreController ReceiveIntent 0,0,0|1,1,1|3,0,9,180,0,0,0#4,9,0,0,0,0,0#2,9,9,0,0,0,0#5,6,6,0,0,0,0#", "load 1", "frames 2");

		Assert.NotNull(Item(6, 6, T.WALL));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SavingToASlotAndLoadingFromItWithEmptySlotsDisabled()
	{
		OpenEditor();
		Place("WALL", 5, 5);
		Run("send UIEditorManager ShowMapSlots SAVE");
		MapSlots slots = Object.FindObjectOfType<MapSlots>();
		Run("send MapSlotItem(Clone)#2 Select");
		Assert.False(Shown("MapSlots"));
		Assert.NotEqual("", PlayerPrefs.GetString("mapData_slot_2"));

		Run("send MapEditorManager ClearMap TEN", "send UIEditorManager ShowMapSlots LOAD");
		// Only slot 2 holds a map, so of the six slot buttons only the second (index 1) is enabled
		// for loading. Selecting it brings back the wall and records slot 2.
		Assert.Equal(new[] { false, true, false, false, false, false }, slots.MapSlotItems.Select(i => ((UIButton)Get(i, "m_ItemButton")).isEnabled));
		Run("send MapSlotItem(Clone)#2 Select", "frames 1");
		Assert.NotNull(Item(5, 5, T.WALL));
		Assert.Equal(2, GameManager.Instance.MapDataSlotIndex);
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void PlayingHandsTheMapToTheDungeonInTheChosenMode(bool vr)
	{
		OpenEditor();
		Place("WALL", 5, 5);
		Run("send PlayModeSelection Open", "send PlayModeSelection Play " + vr, "frames 2");

		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(vr, GameManager.Instance.CardboardMode);
		Assert.True(GameManager.Instance.inEditorMode);
		// #5,5,5, is a wall (item type 5) at (5,5) in the map string handed to the dungeon.
		Assert.Contains("#5,5,5,", GameManager.Instance.MapDataString);
	}

	[Fact]
	public void ExitingTheEditorOpensTheMenu()
	{
		OpenEditor();
		Run("send MapEditorManager ExitEditor", "frames 2");
		Assert.Equal(3, Application.loadedLevel);
	}

	/// <summary>
	/// A press and its release, each followed by one frame.
	/// </summary>
	static void Press(string bar) { Run("send " + bar + " OnPress true", "frames 1", "send " + bar + " OnPress false", "frames 1"); }

	/// <summary>The states of an ability's eight bars: 0 lit, 1 off, 2 disabled.</summary>
	static string Bars(string ability)
	{
		string s = "";
		for (int i = 1; i <= 8; i++) s += (int)Host.Find(ability + "Bar" + i).GetComponent<AbilityBar>().GetState();
		return s;
	}

	static string Text(object owner, string field) { return ((UILabel)Get(owner, field)).text; }

	[Fact]
	public void BossAbilitiesLightBarsCostPerBarAndAcceptCharges()
	{
		OpenEditor();
		Run("send BossPropertiesPopup Open", "frames 1");
		BossPropertiesPopup boss = Object.FindObjectOfType<BossPropertiesPopup>();
		// At stamina 1, bar 1 is lit, bar 2 is off and the rest are disabled, with each bar
		// costing 25. Pressing bar 2 shows 175 left but charges nothing until AcceptAbilities.
		Assert.Equal("01222222", Bars("Stamina"));
		Assert.Equal("25", Text(boss, "m_BarCost"));
		Press("StaminaBar2");
		Assert.Equal("00222222", Bars("Stamina"));
		Assert.Equal("175 left", Text(boss, "m_CoinsLeft"));
		Assert.Equal(200, Coins);
		Press("StaminaBar3");
		// Bar 3 is disabled, and pressing it opens the InfoPopup naming Level 2.
		Assert.Contains("Level 2", Text(Object.FindObjectOfType<InfoPopup>(), "BodyText"));
		Run("send UIEditorManager InfoPopupNo", "send BossPropertiesPopup AcceptAbilities");

		Assert.Equal(2, MapEditorManager.Instance.BossAbilities.stamina);
		Assert.Equal(175, Coins);
		Assert.False(Shown("BossPropertiesPopup"));
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData(0, "boss_level_0", "01222222")]
	[InlineData(1, "boss_level_1", "01112222")]
	[InlineData(3, "boss_level_3", "01111111")]
	public void TheBossLevelBoughtSetsTheUsableBars(int level, string sprite, string bars)
	{
		// Each boss level bought opens more bars: 2 + 2 * level are usable, so 2, 4 and 8 for
		// levels 0, 1 and 3.
		if (level > 0) PlayerPrefs.SetInt("com.mitatra.blink.level" + level, 1);
		OpenEditor();
		Run("send BossPropertiesPopup Open", "frames 1");
		Assert.Equal(bars, Bars("Noise"));
		Assert.Equal(sprite, ((UISprite)Get(Object.FindObjectOfType<BossPropertiesPopup>(), "m_BoosLevelSprite")).spriteName);
	}

	[Fact]
	public void AnAbilityTheCoinsCannotPayIsRefused()
	{
		PlayerPrefs.SetInt("com.mitatra.blink.level3", 1);
		OpenWith(30);
		Run("send BossPropertiesPopup Open", "frames 1");
		// Bar 4 costs more than the 30 coins, so the popup opens and AcceptAbilities keeps
		// observation 1 and the coins.
		Press("ObservationBar4");
		Assert.True(Shown("InfoPopup"));
		Run("send BossPropertiesPopup AcceptAbilities");

		Assert.Equal(1, MapEditorManager.Instance.BossAbilities.observation);
		Assert.Equal(30, Coins);
		Run("send UIEditorManager InfoPopupYes");
		Assert.True(Shown("ShopPopup"));
	}

	[Fact]
	public void TheCameraPansZoomsAndTurnsByMouse()
	{
		OpenEditor();
		Run("scroll 1", "frames 60");
		Assert.Equal(2f, Cam.orthographicSize, 1);
		// WALL is chosen without a tap, so the drag below also checks that panning places nothing
		// and the coins stay 200.
		Place("WALL");
		Run("down 640 360", "frames 4", "move 600 360", "move 560 360");
		Assert.True(CameraEditorManager.Instance.isPanning);
		Run("up 560 360", "frames 10");
		Assert.True(Cam.transform.position.magnitude > 1f);
		Assert.False(CameraEditorManager.Instance.isPanning);
		Assert.Equal(200, Coins);
		Run("send CameraEditorManager SwitchCameraView", "frames 30");
		RaycastHit hit;
		Assert.True(Physics.Raycast(Cam.ScreenPointToRay(new Vector3(640f, 360f)), out hit, Mathf.Infinity, 1 << Host.GridLayer));	// TOP looks at the grid too
		Run("send CameraEditorManager SwitchCameraView", "frames 30");

		Run("down 640 360 2", "move 580 360", "up 580 360 2", "frames 30");
		// A 60-pixel drag with button 2 turns the yaw to 225. ResetCameraView later restores
		// position zero and a yaw of 315.
		Assert.Equal(225f, Cam.transform.eulerAngles.y, 1);
		Run("send CameraEditorManager SwitchCameraView", "frames 30");
		Assert.Equal(90f, Cam.transform.eulerAngles.x, 1);
		Assert.Equal(270f, Cam.transform.eulerAngles.y, 1);
		Run("send CameraEditorManager SwitchCameraView", "send CameraEditorManager ResetCameraView");
		Assert.Equal(Vector3.zero, Cam.transform.position);
		Assert.Equal(315f, Cam.transform.eulerAngles.y, 1);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>The fingers' touches, all in one phase, for a frame.</summary>
	static void Touch(TouchPhase phase, params Vector2[] at)
	{
		// SetTouches replaces the stub's touch list before Engine.Step runs one frame.
		Input.SetTouches(at.Select((p, i) => new Touch { fingerId = i, position = p, phase = phase }).ToArray());
		Engine.Step();
	}

	[Fact]
	public void TheCameraPansZoomsAndTurnsByTouch()
	{
		OpenEditor();
		Application.isEditor = false;
		TouchPhase began = TouchPhase.Began, moved = TouchPhase.Moved;
		Vector2 a = new Vector2(600f, 360f), b = new Vector2(680f, 360f), step = new Vector2(20f, 0f);
		Touch(began, a);
		Run("frames 4");
		for (int i = 1; i <= 5; i++) Touch(moved, a + step * i);
		Assert.True(CameraEditorManager.Instance.isPanning);
		Touch(TouchPhase.Ended, a);
		Assert.True(Cam.transform.position.magnitude > 0.5f);

		// For the pinch, the fingers start 80 pixels apart and each moves 20 per frame out to 480
		// apart, zooming in to between 2 and 6.5. They then start 880 apart and each moves 40 per
		// frame back to 80, zooming out to 7, the largest zoom for a 10-by-10 map.
		Touch(began, a, b);
		for (int i = 1; i <= 10; i++) Touch(moved, a - step * i, b + step * i);
		Run("frames 30");
		Assert.InRange(Cam.orthographicSize, 2f, 6.5f);
		Touch(began, a - step * 20, b + step * 20);
		for (int i = 1; i <= 10; i++) Touch(moved, a - step * (20 - 2 * i), b + step * (20 - 2 * i));
		Run("frames 60");
		Assert.Equal(7f, Cam.orthographicSize, 2);

		Touch(began, a, b);
		// Moving the second finger 60 pixels up turns the yaw to 45.
		Touch(moved, a, b + new Vector2(0f, 60f));
		Run("frames 30");
		Assert.Equal(45f, Cam.transform.eulerAngles.y, 1);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheEditorMenuShowsGridPricesAndSwitchesToTheNewMapButtons()
	{
		OpenEditor();
		Run("send EditorMenu Open");
		EditorMenu menu = Object.FindObjectOfType<EditorMenu>();
		Assert.Equal("200", Text(menu, "Grid_20x20PriceLabel"));
		Assert.Equal("400", Text(menu, "Grid_30x30PriceLabel"));
		Assert.True(Shown("EditorMenuButtons"));
		Run("send EditorMenu ShowNewMapMenu");
		Assert.False(Shown("EditorMenuButtons"));
		Assert.True(Shown("NewMapButtons"));
		Run("send EditorMenu Close", "send EditorMenu Open");
		Assert.True(Shown("EditorMenuButtons"));
		Assert.False(Shown("NewMapButtons"));
	}

	[Theory]
	[InlineData(1000, "TEN", true, true)]
	[InlineData(300, "TEN", true, false)]
	[InlineData(1000, "TWENTY", false, true)]
	[InlineData(1000, "THIRTY", false, false)]
	public void SettingsOffersOnlyABiggerGridTheCoinsPayFor(int coins, string size, bool twenty, bool thirty)
	{
		OpenWith(coins);
		Run("send MapEditorManager ExtendMap " + size, "send SettingsMenu Open");
		SettingsMenu settings = Object.FindObjectOfType<SettingsMenu>();
		Assert.Equal("200", Text(settings, "Grid_20x20PriceLabel"));
		// A bigger grid is offered only when the coins cover it. With 300 on a 10 grid, the 20 at
		// 200 is offered but not the 30 at 400. A 20 grid offers only the 30, and a 30 grid offers
		// neither.
		Assert.Equal(twenty, ((UIButton)Get(settings, "Grid_20x20Button")).isEnabled);
		Assert.Equal(thirty, ((UIButton)Get(settings, "Grid_30x30Button")).isEnabled);
	}

	[Theory]
	[InlineData("ShopPopup", "UIEditorManager ShowShopPopup", "ShopPopup Close")]
	[InlineData("PlayModeSelection", "PlayModeSelection Open", "PlayModeSelection Close")]
	[InlineData("SettingsMenu", "SettingsMenu Open", "SettingsMenu Close")]
	public void PopupsOpenAndClose(string popup, string open, string close)
	{
		OpenEditor();
		Assert.False(Shown(popup));
		Run("send " + open);
		Assert.True(Shown(popup));
		Run("send " + close);
		Assert.False(Shown(popup));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheSelectedItemPulsesAndTheFloorsLightWhileMoving()
	{
		OpenEditor();
		Place("WALL", 5, 5);
		Material lit = Item(5, 5, T.WALL).transform.Find("Model").renderer.sharedMaterial;
		Assert.StartsWith("WALL highlight", lit.name);
		Run("frames 12");
		// The highlight's alpha is above 0.7 at 12 frames and lower by 24, so the material pulses.
		float high = lit.color.a;
		Run("frames 12");
		Assert.True(high > 0.7f && lit.color.a < high);

		Run("send MapEditorManager MoveSelected");
		Assert.Equal(97, LitFloors());	// every other tile but the entrance's and the exit's
		Run("send MapEditorManager CancelMoveSelected");
		Assert.Equal(0, LitFloors());
		Place("NONE", 0, 0);
		Assert.StartsWith("WALL normal", Item(5, 5, T.WALL).transform.Find("Model").renderer.sharedMaterial.name);
	}

	[Fact]
	public void TheTooltipFadesOnTheFirstClickAndIsDestroyed()
	{
		OpenEditor();
		TooltipController tip = Object.FindObjectOfType<TooltipController>();
		Run("click 100 100", "frames 5");
		// The first click fades the text below half alpha within 5 frames while the background
		// stays, and 25 frames later the tooltip object is gone.
		Assert.True(tip.tex.alpha < 0.5f);
		Assert.Equal(1f, tip.bg.alpha);
		Run("frames 25");
		Assert.Null(Host.Find("TooltipController"));
	}
}
