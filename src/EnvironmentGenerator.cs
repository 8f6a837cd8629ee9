/*
 * Builds the level from GameManager's map string when the scene loads. It sets collision rules,
 * picks the normal or Cardboard camera, and then calls LoadData. LoadData deserialises the map,
 * sizes and draws the grid, and places each item on its tile. Dependency links are made in a
 * second pass after every item exists. Finally it sizes and scans the AI pathfinder. The remaining
 * methods look up grid tiles for AIManager and others.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnvironmentGenerator : Singleton<EnvironmentGenerator>
{

	public EnvironmentTile EnvironmentTile_prefab;


	public EnvironmentItemsList EnvironmentItems;



	public EnvironmentSerialisation EnvironmentSerialise;


    [SerializeField] private GameObject m_Player;
    [SerializeField] private EnvironmentGrid m_EnvironmentGrid;
    [SerializeField] private GameObject m_normalCamera;
    [SerializeField] private GameObject m_cardboardCamera;
    [SerializeField] private PlayerController m_PlayerController;

    public ColourPool ColoursPool;

	private bool hasBeenInitialised;

	public float OriginalTileSize = 1;
	public float TileSize = 3;
	public float CeilingHeight = 5;
	[System.NonSerialized] public float TileScaler = 1;


	private void OnLevelWasLoaded(int level)
	{
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("ProjectileColliders"), LayerMask.NameToLayer("ProjectileColliders"));
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Boss"), LayerMask.NameToLayer("DoorPanel"));
		// How far authored tile sizes are scaled; the defaults give 3 / 1 = 3.
		TileScaler = TileSize / OriginalTileSize;

        m_normalCamera.SetActive(!GameManager.Instance.CardboardMode);
        m_cardboardCamera.SetActive(GameManager.Instance.CardboardMode);
		LoadData();
		hasBeenInitialised = true;
	}







	private void LateUpdate()
	{
		if (!hasBeenInitialised)
			return;
			
	}

    public MapSerialisation.BossProperties GetBossProperties()
    {
        return EnvironmentSerialise.GetBossProperties();
    }

	private void LoadData()
    {
		EnvironmentSerialise.DeserialiseFromString(GameManager.Instance.MapDataString);
		m_EnvironmentGrid.SetSize(EnvironmentSerialise.GetMapProperties().size);
        m_EnvironmentGrid.Draw();
		List<EnvironmentSerialisation.EnvironmentItemInformation> info = EnvironmentSerialise.GetEnvironmentItems();


	    EnvironmentTile tile;
		EnvironmentItem environmentItem;
        
        
        
		

		List<EnvironmentItem> dependencyParents = new List<EnvironmentItem>();
		List<EnvironmentSerialisation.EnvironmentItemInformation> dependancyItemInformation = new List<EnvironmentSerialisation.EnvironmentItemInformation>();

		for (int i = 0; i < info.Count; i++)
		{
			EnvironmentSerialisation.EnvironmentItemInformation itemInfo = info[i];
		    tile = m_EnvironmentGrid.GetTileAt((int) itemInfo.position.x, (int) itemInfo.position.y);
		    // The placed item's concrete type decides what extra setup it gets.
		    environmentItem = tile.AddItem(itemInfo.type);

		    if (environmentItem is EnvironmentItemBoss)
		    {
		        (environmentItem as EnvironmentItemBoss).SetAITarget(AIManager.Instance.GetAITarget());
		    }

            if (environmentItem is EnvironmentItemRotatable)
		    {
		        (environmentItem as EnvironmentItemRotatable).SetRotation(itemInfo.rotation);
		    }

		    // If we've discovered the player's start or an exit, we know that all the non-used
		    // fence positions need to be destroyed, so we destroy all fence posts around the edge of it.
		    // We destroy it by accessing the Map's fence tiles that sit outside of type.
		    if (itemInfo.type == EnvironmentEnums.eItemType.ENTRANCE
		        || itemInfo.type == EnvironmentEnums.eItemType.EXIT)
		    {
		        // Only the first matching edge is cleared, so a corner tile loses just its left or
		        // right fence.
		        if (tile.TileRef.x == 0) // on left
		            m_EnvironmentGrid.GetBorderTileAt(-1, (int) tile.TileRef.y).ClearItems(true);
		        else if ((int) tile.TileRef.x == m_EnvironmentGrid.Width - 1) // on right
		            m_EnvironmentGrid.GetBorderTileAt(m_EnvironmentGrid.Width, (int) tile.TileRef.y).ClearItems(true);
		        else if (tile.TileRef.y == 0) // on top
		            m_EnvironmentGrid.GetBorderTileAt((int) tile.TileRef.x, -1).ClearItems(true);
		        else if ((int) tile.TileRef.y == m_EnvironmentGrid.Height - 1) // on bottom
		            m_EnvironmentGrid.GetBorderTileAt((int) tile.TileRef.x, m_EnvironmentGrid.Height).ClearItems(true);
		    }

		    if (itemInfo.type == EnvironmentEnums.eItemType.ENTRANCE)
		    {
                // The stored rotation is turned 90 degrees back for the player's start facing, so
                // 180 becomes 90.
                m_PlayerController.SetStartPosition(tile, itemInfo.rotation - 90);
            }

		    // Links are stored and made later, since the item an item depends on may come later in
		    // the list.
		    if (itemInfo.dependancyType != EnvironmentEnums.eItemType.NONE)
		    {
		        dependencyParents.Add(environmentItem);
		        dependancyItemInformation.Add(itemInfo);
		    }
		}

		for (int i = 0; i < dependencyParents.Count; i++)
		{
			environmentItem = dependencyParents[i];

		    EnvironmentItem dependancyEnvironmentItem =
		        m_EnvironmentGrid.GetTileAt((int) dependancyItemInformation[i].dependancyPosition.x,
		            (int) dependancyItemInformation[i].dependancyPosition.y).GetItemOfType(dependancyItemInformation[i].dependancyType);

		    environmentItem.DependentChildEnvironmentItem = dependancyEnvironmentItem;
		    dependancyEnvironmentItem.DependentParentEnvironmentItem = environmentItem;

		    // The parent takes a new colour and the child takes that same current colour, so the
		    // two are visually paired.
		    environmentItem.UpdateColourOfSecondaryObject(EnvironmentGenerator.Instance.ColoursPool.GetNextColour());
		    environmentItem.DependentChildEnvironmentItem.UpdateColourOfSecondaryObject(EnvironmentGenerator.Instance.ColoursPool.GetCurrentColour());

		}

		// The grid must be resized before the scan, and ScanPathfinder also loads boss properties
		// for AIManager.
		AIManager.Instance.UpdatePathfinderGridSize(m_EnvironmentGrid.Width, m_EnvironmentGrid.Height, TileSize);
        AIManager.Instance.ScanPathfinder();
		
	}



	public List<EnvironmentTile> GetNeighbouringTiles(int x, int y)
	{
		return m_EnvironmentGrid.GetNeighbouringTiles(x, y);
	}

	public EnvironmentTile GetTileAt(int x, int y)
	{
		return m_EnvironmentGrid.GetTileAt(x, y);
	}

	public EnvironmentTile GetRandomTile()
	{
		return m_EnvironmentGrid.GetTileAt(UnityEngine.Random.Range(0, m_EnvironmentGrid.Width),
			UnityEngine.Random.Range(0, m_EnvironmentGrid.Height));
	}

	public EnvironmentTile GetRandomTileAround(int x, int y, int offset)
	{
		// Random.Range with ints leaves out the upper bound, so the +1 makes it inclusive; an
		// offset of 1 picks from the 3x3 square around (x, y).
		return m_EnvironmentGrid.GetTileAt(UnityEngine.Random.Range(x - offset, x + offset + 1),
			UnityEngine.Random.Range(y - offset, y + offset + 1));
	}


	public EnvironmentTile GetRandomTileAroundPlayer(int offset)
	{
		return m_EnvironmentGrid.GetTileAt((int)m_PlayerController.GetCurrentTile().TileRef.x + UnityEngine.Random.Range(-offset, offset + 1),
			(int)m_PlayerController.GetCurrentTile().TileRef.y + UnityEngine.Random.Range(-offset, offset + 1));
	}

	public EnvironmentTile GetPlayerTile()
	{
		return m_PlayerController.GetCurrentTile();
	}

	public int GetGridSize()
	{
		// Returns the width only.
		return m_EnvironmentGrid.Width;
	}
}
