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
		Assert.NotNull(Grid.GetBorderTileAt(-1, 8).GetItemOfType(EnvironmentEnums.eItemType.WALL));
		Assert.Null(Grid.GetBorderTileAt(-1, 9).GetItemOfType(EnvironmentEnums.eItemType.WALL));
		Assert.Null(Grid.GetBorderTileAt(10, 0).GetItemOfType(EnvironmentEnums.eItemType.WALL));
		Assert.NotNull(Grid.GetTileAt(9, 9).GetItemOfType(EnvironmentEnums.eItemType.BOSS));

		EnvironmentItem door = Grid.GetTileAt(3, 3).GetItemOfType(EnvironmentEnums.eItemType.DOOR_LOCKED);
		EnvironmentItem key = Grid.GetTileAt(5, 5).GetItemOfType(EnvironmentEnums.eItemType.KEY);
		Assert.Equal(90f, ((EnvironmentItemRotatable)door).GetRotation());
		Assert.Same(key, door.DependentChildEnvironmentItem);
		Assert.Equal(door.SecondaryObject3D.renderer.material.color, key.SecondaryObject3D.renderer.material.color);

		Assert.Equal(90f, Object.FindObjectOfType<PlayerController>().transform.eulerAngles.y, 1);
		GridGraph graph = AstarPath.active.graphs[0];
		Assert.Equal(10, graph.width);
		Assert.Equal(3f, graph.nodeSize);
		Assert.Contains(2, graph.tags);
		Assert.Equal(!cardboard, Host.Find("NormalCamera").activeInHierarchy);
		Assert.Equal(cardboard, Host.Find("CardboardMain").activeInHierarchy);
		Assert.Empty(Engine.Errors);
	}
}
