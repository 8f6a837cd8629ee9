/*
 * Tests classes that need no loaded scene, with Engine.Frames advancing time for GameTimer. A map
 * is saved through MapSerialisation into a PlayerPrefs slot and GameManager, read back by a second
 * instance, and empty or unparsable input falls back to a default map. The editor wallet's coins
 * are checked against PlayerPrefs and a UIEditorManager label.
 */
using UnityEngine;
using Xunit;

/// <summary>What needs no scene: the game timer, map data and the editor's coins.</summary>
public class ScenelessTests : EngineTest
{
	[Fact]
	public void GameTimerCountsRunningTimeLessPauses()
	{
		GameTimer timer = new GameTimer();
		Engine.Frames(30);
		timer.UpdateTimer();
		// Before StartTimer, updates leave the elapsed time at 0.
		Assert.Equal(0f, timer.GetElapsedTime());

		timer.StartTimer();
		Engine.Frames(60);
		timer.UpdateTimer();
		timer.Pause();
		Engine.Frames(30);
		timer.Pause();
		Engine.Frames(30);
		timer.UpdateTimer();
		// Sixty running frames give 2 s, so a frame is 1/30 s. Calling Pause again while paused
		// does not resume the timer.
		Assert.Equal(2f, timer.GetElapsedTime(), 3);	// frozen while paused
		timer.Unpause();
		Engine.Frames(15);
		timer.UpdateTimer();

		// Fifteen more frames add 0.5 s, and the string is minutes:seconds:milliseconds.
		Assert.Equal(2.5f, timer.GetElapsedTime(), 3);
		Assert.Equal("00:02:500", timer.GetElapsedTimeAsString());
	}

	[Fact]
	public void MapDataIsSavedToTheSlotAndReadBack()
	{
		GameManager gm = GameManager.Instance;
		gm.MapDataSlotIndex = 2;
		MapSerialisation saved = Make<MapSerialisation>();
		// The item "5,3,7,90,12,4,4" reads as type 5, position (3,7), rotation 90, dependency type
		// 12 and dependency position (4,4).
		string data = "1,1,0|3,2,4|5,3,7,90,12,4,4#12,4,4,0,0,0,0#";
		saved.DeserialiseFromString(data);
		// Serialise(true) writes to "mapData_slot_" plus GameManager's slot index and also to
		// MapDataString.
		saved.Serialise(true);

		Assert.Equal(data, PlayerPrefs.GetString("mapData_slot_2"));
		Assert.Equal(data, gm.MapDataString);

		MapSerialisation loaded = Make<MapSerialisation>();
		// Deserialise(true) reads from the slot set on GameManager, here 2.
		loaded.Deserialise(true);
		Assert.Equal(MapEnums.eGridSize.TWENTY, loaded.GetMapProperties().size);
		Assert.Equal(1, loaded.GetMapProperties().Completed);
		Assert.Equal(4, loaded.GetBossProperties().noise);
		Assert.Equal(2, loaded.GetMapItems().Count);
		MapSerialisation.MapItemInformation first = loaded.GetMapItems()[0];
		Assert.Equal((MapEnums.eItemType)5, first.type);
		Assert.Equal(new Vector2(3, 7), first.position);
		Assert.Equal(90f, first.rotation);
		Assert.Equal((MapEnums.eItemType)12, first.dependancyType);
		Assert.Equal(new Vector2(4, 4), first.dependancyPosition);
	}

	[Theory]
	[InlineData("")]
	[InlineData("garbage")]
	public void BadMapDataGivesTheDefaultMap(string data)
	{
		MapSerialisation map = Make<MapSerialisation>();
		map.DeserialiseFromString(data);

		// The default map is the ten grid with boss stamina 1 and four items, among them an
		// entrance at (0,9) turned 180°.
		Assert.Equal(MapEnums.eGridSize.TEN, map.GetMapProperties().size);
		Assert.Equal(1, map.GetBossProperties().stamina);
		Assert.Equal(4, map.GetMapItems().Count);
		Assert.Contains(map.GetMapItems(), i => i.type == MapEnums.eItemType.ENTRANCE && i.position == new Vector2(0, 9) && i.rotation == 180f);
	}

	[Fact]
	public void EditorCoinsStartWithTwoHundredOnceAndChargesAreSavedUnlessLocked()
	{
		UILabel coinsLabel = Make<UILabel>();
		GameObject ui = new GameObject("UIEditorManager");
		// The label is set on the private field inside Engine.Build, before the wallet that
		// updates it is made.
		Engine.Build(() => Host.Set(ui.AddComponent<UIEditorManager>(), "m_CoinsLabel", coinsLabel));
		CurrencyEditorManager wallet = Make<CurrencyEditorManager>();
		// With no saved coins, a new wallet starts at 200.
		Assert.Equal(200, wallet.CoinsAvailable);

		wallet.AddRemoveCoins(-50);
		Assert.Equal(150, PlayerPrefs.GetInt("Coins"));
		Assert.Equal("150", coinsLabel.text);
		// A charge saves the new total, updates the label and is seen by a new wallet. A price of
		// 151 is more than the 150 held.
		Assert.Equal(150, Make<CurrencyEditorManager>().CoinsTotal);
		Assert.False(wallet.AreThereEnoughCoinsFor(151));

		// While the wallet is locked, a charge changes neither the available coins nor the saved
		// total.
		wallet.LockWallet = true;
		wallet.AddRemoveCoins(-100);
		Assert.Equal(150, wallet.CoinsAvailable);
		Assert.Equal(150, PlayerPrefs.GetInt("Coins"));
	}
}
