using UnityEngine;
using Xunit;

/// <summary>The map editor (scene 1) as the example builds it.</summary>
public class EditorTests : EngineTest
{
	const string Saved = "1,0,0|2,1,1|1,0,0,0,0,0,0#3,0,19,180,0,0,0#4,19,0,0,0,0,0#2,19,19,0,0,0,0#16,3,3,90,17,5,5#17,5,5,0,0,0,0#5,4,4,0,0,0,0#";

	static MapGrid Grid { get { return Object.FindObjectOfType<MapGrid>(); } }

	static void OpenEditor()
	{
		Host.Execute("load 1");
		Host.Execute("frames 2");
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
		Assert.Equal(1, MapEditorManager.Instance.MapSerialise.GetMapProperties().Completed);
		Assert.Equal(12f, Object.FindObjectOfType<Camera>().orthographicSize, 1);
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void BadDataOpensTheDefaultMap(bool fromEditorMode)
	{
		PlayerPrefs.SetString("mapData_slot_1", "not a map");
		GameManager.Instance.inEditorMode = fromEditorMode;
		GameManager.Instance.MapDataString = "1,0|0";
		OpenEditor();

		Assert.Equal(100, Grid.MapTiles.Count);
		Assert.NotNull(Grid.GetTileAt(0, 0).GetItemOfType(MapEnums.eItemType.TREASURE));
		Assert.NotNull(Grid.GetTileAt(0, 9).GetItemOfType(MapEnums.eItemType.ENTRANCE));
		Assert.NotNull(Grid.GetTileAt(9, 0).GetItemOfType(MapEnums.eItemType.EXIT));
		Assert.NotNull(Grid.GetTileAt(9, 9).GetItemOfType(MapEnums.eItemType.BOSS));
		Assert.Equal(4, Grid.MapTiles.FindAll(t => t.MapItems.Count > 0).Count);
		Assert.Empty(Engine.Errors);
	}
}
