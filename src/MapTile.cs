using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Editor grid cell: owns the items placed on it, the floor, the collider choice and the selection
/// cycling over those items.
/// </summary>
public class MapTile : MonoBehaviour
{
	[NonSerialized]
	public Vector2                       TileRef;
	[NonSerialized]
	public List<MapItem>                 MapItems;
	[SerializeField] private GameObject  m_Floor;
	[SerializeField] private Highlighter m_FloorHighlighter;
	[SerializeField] private GameObject  m_ItemsContainer;
	[SerializeField] private GameObject  m_EmptyCollider;
	[SerializeField] private GameObject  m_ItemCollider;

	private MapItem      m_selectedItem;
	private int          m_selectedItemIndex;
	private List<float>  m_edgedItemsRotation;

	private void Awake()
	{
		MapItems            = new List<MapItem>();
		m_selectedItemIndex = -1;
		m_edgedItemsRotation = new List<float>();
		UpdateCollider();
	}

	/// <summary>
	/// Any water item on the tile hides every item's overlap object; with no water they are all
	/// shown again.
	/// </summary>
	private void RemoveOverlapItemsIfNeeded()
	{
		int i;

		// checking whether there is a water after that i'll use it for removing any kind of overlaping item that placed before water trap.
		bool doesWaterExist = false;
		for (i = 0; i < MapItems.Count; i++)
		{
			if (MapItems[i].Type == MapEnums.eItemType.WATER)
			{
				doesWaterExist = true;
				break;
			}
		}

		for (i = 0; i < MapItems.Count; i++)
		{
			if (MapItems[i].ToRemoveIfOverlapExists != null)
			{
				MapItems[i].ToRemoveIfOverlapExists.SetActive(!doesWaterExist);
			}
		}
	}

	/// <summary>
	/// The floor stays visible on an empty tile, and hides as soon as one item has removeFloor set.
	/// </summary>
	private void RemoveFloorIfNeeded()
	{
		if (MapItems.Count > 0 && doesAnyItemRemoveFloor())
		{
			m_Floor.SetActive(false);
		}
		else
		{
			m_Floor.SetActive(true);
		}
	}

	private bool doesAnyItemRemoveFloor()
	{
		for (int i = 0; i < MapItems.Count; i++)
		{
			if (MapItems[i].removeFloor)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The currently selected item on this tile
	/// </summary>
	public MapItem SelectedItem()
	{
		return m_selectedItem;
	}

	/// <summary>
	/// Creates a map item based on the passed item type,
	/// and adds it to this tile's collection and the editor map collection.
	/// </summary>
	public MapItem AddItem(MapEnums.eItemType itemType, bool andSelect = true)
	{
		// Clones the prefab template for this type under the items container; the template itself
		// is never added to the tile.
		MapItem item = CloneTool.Clone(Singleton<MapEditorManager>.Instance.MapItems.GetItemFor(itemType), m_ItemsContainer.transform);

		// Edged items take the first free quarter turn on this tile, so two edged items never
		// share a rotation.
		if (item is MapItemEdged) 
		{
			(item as MapItemEdged).SetRotation(GetNextAvailableEdgedRotation());
		}
		else if ((item is MapItemRotatable) && item.anchoredToEdgeOfMap)
		{
			// Edge-anchored items face the map: left column 180, right column 0, bottom row 270,
			// top row 90. A corner tile takes the x rule because x is tested first.
			if (TileRef.x == 0)
			{
				(item as MapItemRotatable).SetRotation(180);
			}
			else if (TileRef.x == (Singleton<MapEditorManager>.Instance.GetGridDimensions().x - 1))
			{
				(item as MapItemRotatable).SetRotation(0);
			}
			else if (TileRef.y == 0)
			{
				(item as MapItemRotatable).SetRotation(270);
			}
			else if (TileRef.y == (Singleton<MapEditorManager>.Instance.GetGridDimensions().y - 1))
			{
				(item as MapItemRotatable).SetRotation(90);
			}
		}

		MapItems.Add(item);
		item.MapTileRef = TileRef;

		if (andSelect)
			m_selectedItemIndex++;

		// Collider, floor and overlap state are rebuilt after the add so they see the new item.
		UpdateCollider();
		RemoveFloorIfNeeded();
		RemoveOverlapItemsIfNeeded();
		// Placing an item costs its price; DeleteItem gives the same amount back.
		Singleton<CurrencyEditorManager>.Instance.AddRemoveCoins(-(int)item.Price);

		if (item.hasAnimation)
		{
			// if another item of the same type exists, reset its animations to be sync
			Singleton<MapEditorManager>.Instance.ResetItemsOfType(itemType);
		}

		if (andSelect)
		{
			// Start dependency workflow if a door was placed.
			// if we selected a key, add the reference of it to the door's DependentMapItem
			switch (itemType)
			{
				// Placing a locked door picks a new pair colour and starts waiting for its key.
				case MapEnums.eItemType.DOOR_LOCKED:
					item.UpdateColourOfSecondaryObject(Singleton<MapEditorManager>.Instance.ColoursPool.GetNextColour());
					Singleton<MapEditorManager>.Instance.PromptForPlacingDependency(MapEnums.eItemType.KEY, item);
					break;
				// The key takes the colour the door just picked, then links both ways to the
				// pending door and ends the pairing mode.
				case MapEnums.eItemType.KEY:
					item.UpdateColourOfSecondaryObject(Singleton<MapEditorManager>.Instance.ColoursPool.GetCurrentColour());

					Singleton<UIEditorManager>.Instance.SetActiveItem(MapEnums.eItemType.NONE);
					Singleton<MapEditorManager>.Instance.DependantPairItem.DependentChildMapItem = item;
					item.DependentParentMapItem = Singleton<MapEditorManager>.Instance.DependantPairItem;
					Singleton<MapEditorManager>.Instance.isPlacingDependency = false;
					break;
			}
		}

		PlaceItemSFX(item.Type);
		return item;
	}

	/// <summary>
	/// Adds a passed 'defualt' map item to the map tile
	/// (used when swapping items from smaller to bigger grids)
	/// </summary>
	public MapItem AddItem(MapItem mapItem, bool andSelect = true)
	{
		// This overload copies an existing item, keeping its rotation and door/key links where the
		// new tile allows.
		MapItem item = CloneTool.Clone(mapItem, m_ItemsContainer.transform);

		if (item is MapItemRotatable)
		{
			float rotation = 0.0f;
			if (mapItem.anchoredToEdgeOfMap) // depending on which edge it is, set rotation to face map
			{
				if (TileRef.x == 0)
				{
					(item as MapItemRotatable).SetRotation(180);
				}
				else if (TileRef.x == (Singleton<MapEditorManager>.Instance.GetGridDimensions().x - 1))
				{
					(item as MapItemRotatable).SetRotation(0);
				}
				else if (TileRef.y == 0)
				{
					(item as MapItemRotatable).SetRotation(270);
				}
				else if (TileRef.y == (Singleton<MapEditorManager>.Instance.GetGridDimensions().y - 1))
				{
					(item as MapItemRotatable).SetRotation(90);
				}
			}
			else if (mapItem is MapItemEdged) // if it doesn't exist, add the new rotation to the reference tracker
			{
				// A copied edged item keeps its angle unless another edged item on this tile
				// already has it.
				if (IsEdgedRotationAvailable((mapItem as MapItemEdged).GetRotation()))
					rotation = (mapItem as MapItemEdged).GetRotation();
				else
					rotation = GetNextAvailableEdgedRotation();

				(item as MapItemEdged).SetRotation(rotation);
			}
			else if (mapItem is MapItemRotatable) // check for regular rotatable items
			{
				rotation = (mapItem as MapItemRotatable).GetRotation();
				(item as MapItemRotatable).SetRotation(rotation);
			}
		}

		MapItems.Add(item);
		item.MapTileRef = TileRef;

		if (andSelect)
			m_selectedItemIndex++;

		UpdateCollider();
		RemoveFloorIfNeeded();
		RemoveOverlapItemsIfNeeded();
		Singleton<CurrencyEditorManager>.Instance.AddRemoveCoins(-(int)item.Price);

		if (item.hasAnimation)
		{
			// if another item of the same type exists, reset its animations to be sync
			Singleton<MapEditorManager>.Instance.ResetItemsOfType(item.Type);
		}

		// if 'placing dependency' and you've just moved the pending item to a map tile
		if (Singleton<MapEditorManager>.Instance.isPlacingDependency && mapItem == Singleton<MapEditorManager>.Instance.DependantPairItem)
		{
			// While a pairing is pending, the moved copy of the pending item takes its place.
			Singleton<MapEditorManager>.Instance.DependantPairItem = item;
		}


		// if item has a dependency (pair) set that reference
		if (mapItem.DependentParentMapItem != null ||
			mapItem.DependentChildMapItem != null)
		{
			if (mapItem.DependentParentMapItem != null) // if it was door, add key (which exists already) and vice versa
			{
				item.DependentParentMapItem = mapItem.DependentParentMapItem;

				// The partner is pointed at this copy only when it already had a link, so a
				// partner with no link stays unlinked.
				if (item.DependentParentMapItem.DependentChildMapItem != null)
				{
					item.DependentParentMapItem.DependentChildMapItem = item;
				}
			}
			else if (mapItem.DependentChildMapItem != null)
			{
				item.DependentChildMapItem = mapItem.DependentChildMapItem;

				if (item.DependentChildMapItem.DependentParentMapItem != null)
				{
					item.DependentChildMapItem.DependentParentMapItem = item;
				}	
			}
		}


		PlaceItemSFX(item.Type);
		return item;
	}

	private void PlaceItemSFX(MapEnums.eItemType type)
	{
		// If we're loading we don't want the sfx.
		if (Singleton<CurrencyEditorManager>.Instance.LockWallet) return;

		float delay = 0.1f;

		switch (type)
		{
			// chicken out on the none, treasure and boss
			case MapEnums.eItemType.NONE:
				break;
			case MapEnums.eItemType.TREASURE:
				break;
			case MapEnums.eItemType.BOSS:
				break;
			case MapEnums.eItemType.ENTRANCE:
				break;
			case MapEnums.eItemType.EXIT:
				break;
			
			// the cases with special SFXs
			case MapEnums.eItemType.WALL:
				SFX.I.Play2DFrom(SFX.I.EditorPlaceItem, delay);
				break;
			case MapEnums.eItemType.DOOR:
				SFX.I.Play2DFrom(SFX.I.DoorRattle, delay);
				break;
			case MapEnums.eItemType.TRAP_DOOR:
				SFX.I.Play2DFrom(SFX.I.EditorPlaceTrap, delay);
				break;
			case MapEnums.eItemType.SPIKES:
				SFX.I.Play2DFrom(SFX.I.TrapSpikes, delay);
				break;
			case MapEnums.eItemType.SPIKES_TIMED:
				SFX.I.Play2DFrom(SFX.I.TrapSpikes, delay);
				break;
			case MapEnums.eItemType.PENDULUM:
				SFX.I.Play2DFrom(SFX.I.Pendulum, delay);
				break;
			case MapEnums.eItemType.ARCH:
				SFX.I.Play2DFrom(SFX.I.EditorPlaceItem, delay);
				break;
			case MapEnums.eItemType.WATER:
				SFX.I.Play2DFrom(SFX.I.TrapWater, delay);
				break;
			case MapEnums.eItemType.PROJECTILE:
				SFX.I.Play2DFrom(SFX.I.Fireball, delay);
				break;
			case MapEnums.eItemType.CHAINS:
				SFX.I.Play2DFrom(SFX.I.Chains, delay);
				break;
			case MapEnums.eItemType.VOID:
				SFX.I.Play2DFrom(SFX.I.EditorPlaceItem, delay);
				break;
			case MapEnums.eItemType.DOOR_LOCKED:
				SFX.I.Play2DFrom(SFX.I.DoorRattle, delay);
				break;
			case MapEnums.eItemType.KEY:
				SFX.I.Play2DFrom(SFX.I.PickupKey, delay);
				break;
			// Every item type needs a case here; a type with no case throws while it is being
			// placed.
			default:
				throw new ArgumentOutOfRangeException();
		}

		
	}

	#region rotation checkers
	/// <summary>
	/// Prints the edged items rotation, e.g. "90,180,270,"
	/// </summary>
	private void PrintEdgeItemsRotation()
	{
		// Used for debugging; it also rebuilds the rotation cache as it prints.
		m_edgedItemsRotation.Clear();
		string output = "EdgeItemsRotation: ";
		for (int i = 0; i < MapItems.Count; i++)
		{
			if (MapItems[i] is MapItemEdged)
			{
				output += (MapItems[i] as MapItemEdged).GetRotation() + ",";
				m_edgedItemsRotation.Add((MapItems[i] as MapItemEdged).GetRotation());
			}
		}
		print(output);
	}

	/// <summary>
	/// Checks whether the passed value is available or not in the edged items rotations
	/// </summary>
	/// <param name="rotationValue">The value of the rotation to check for</param>
	/// <returns>True if it's available, else false</returns>
	private bool IsEdgedRotationAvailable(float rotationValue)
	{
		// The cache is rebuilt from the items on each call, so it never holds stale angles.
		m_edgedItemsRotation.Clear();
		for (int i = 0; i < MapItems.Count; i++)
		{
			if (MapItems[i] is MapItemEdged)
			{
				m_edgedItemsRotation.Add((MapItems[i] as MapItemEdged).GetRotation());
			}
		}

		if (m_edgedItemsRotation.Count == 0)
			return true;
		else
			return !m_edgedItemsRotation.Contains(rotationValue);

	}

	/// <summary>
	/// gets the next rotation that is available ( if there is no any edged items yet or it's never been used = 0
	///  if it previously been used and there is another free rotation that has been deleted, use that instead of incrementing)
	/// </summary>
	/// <returns></returns>
	private float GetNextAvailableEdgedRotation()
	{
		// Tries 0, 90, 180, 270 in order; with 0 and 90 taken it returns 180. CanAddItem caps
		// edged items at four, which keeps this loop bounded.
		float newRotation = 0;
		while (!IsEdgedRotationAvailable(newRotation))
		{
			newRotation += 90;
		}

		return newRotation;
	}
	#endregion

	/// <summary>
	/// Removes all items that belong to this map tile (this is mainly used when resetting the tile size)
	/// </summary>
	public void ClearItems()
	{
		// Goes backwards while destroying so indexing stays valid; the list is cleared after the
		// loop.
		for (int i = MapItems.Count - 1; i >= 0; i--)
		{
			MapItems[i].PreDestroy();
			Destroy(MapItems[i].gameObject);
		}

		MapItems.Clear();
		UpdateCollider();
		RemoveFloorIfNeeded();
		RemoveOverlapItemsIfNeeded();
	}

	/// <summary>
	/// Returns <c>MapItem</c> with type <c>/itemType</c>, or null if not exists.
	/// </summary>
	public MapItem GetItemOfType(MapEnums.eItemType itemType, bool whichHasAvailableDependencySlot = false)
	{
		// NONE never matches an item.
		if (MapItems.Count == 0 || itemType == MapEnums.eItemType.NONE)
			return null;
		for (int i = 0; i < MapItems.Count; i++)
		{
			if (MapItems[i].Type == itemType)
			{
				if (whichHasAvailableDependencySlot)
				{
					// With the slot flag set, items already in a door/key pair are skipped so a
					// new link does not overwrite them.
					if (MapItems[i].DependentParentMapItem != null || MapItems[i].DependentChildMapItem != null)
					{
						continue;
					}
					return MapItems[i];
				}
				else
				{
					return MapItems[i];
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Determines whether the map tile as it is, can coexist with a new item addition; can be used
	/// as a soft addition rule.
	/// </summary>
	public bool CanAddItem(MapEnums.eItemType itemType)
	{
		// kill it if the item we are trying to place is anchored to the edge of map, and its tilemap is not at the edges of the map
		if (Singleton<MapEditorManager>.Instance.MapItems.GetItemFor(itemType).anchoredToEdgeOfMap)
		{
			// An edge-anchored item is allowed only when the tile is in the first or last row or
			// column.
			if (TileRef.x != 0 && TileRef.x != (Singleton<MapEditorManager>.Instance.GetGridDimensions().x - 1) && 
			    TileRef.y != 0 && TileRef.y != (Singleton<MapEditorManager>.Instance.GetGridDimensions().y - 1))
			{
				// they can't be placed here. get outta here!
				return false;
			}
		}

		// I put this little check here, since if you're using
		// the mouse to place items, this will deactive the 'X'
		// on the bottom right of the screen. We don't want the
		// the 'X' to disappear if that's the case.
		if (MapItems.Count == 0)
			return true;

		// kill it if the item we are trying to place is an Edged items (has special rotation) and there is already two of it.
		if (Singleton<MapEditorManager>.Instance.MapItems.GetItemFor(itemType) is MapItemEdged && MaxNumberOfEdgedItemsReached())
			return false;

		bool canAdd = true;
		for (int i = 0; i < MapItems.Count; i++)
		{
			// A single existing item that refuses the new type blocks the add.
			if (!MapItems[i].CanCoexistWith(itemType))
			{
				canAdd = false;
				break;
			}
		}
		return canAdd;
	}

	/// <summary>
	/// Selects the next item on this tile, if the end is reached, it unselects.
	/// </summary>
	public void SelectNextItem()
	{
		// The index runs from -1 to Count-1; going past the last item clears the selection, so
		// each press cycles through the items and then off.
		m_selectedItemIndex++;

		if (m_selectedItemIndex > MapItems.Count - 1)
		{
			Unselect();
			return;
		}

		if (m_selectedItem != null && m_selectedItem != MapItems[m_selectedItemIndex] && m_selectedItem.highlighter)
			m_selectedItem.highlighter.Highlight(false);

		m_selectedItem = MapItems[m_selectedItemIndex];

		if (m_selectedItem.highlighter)
			m_selectedItem.highlighter.Highlight(true);

		Singleton<UIEditorManager>.Instance.UpdateButtonsVisibility(
            !m_selectedItem.isPermanent, 
            m_selectedItem.isRotatableOrEdged,
            true);
	}

	/// <summary>
	/// Selects a specific item on this tile, must be in the collection already.
	/// </summary>
	public void SelectItem(MapItem mapItem)
	{
		// Make sure the info panel shows up for other derived classes.
		Singleton<UIEditorManager>.Instance.SetInfo(mapItem.Type);

		if (!MapItems.Contains(mapItem))
			return;

		// Clears every highlight first so only the chosen item stays lit.
		for (int i = MapItems.Count - 1; i >= 0; i--)
		{
			if (MapItems[i].highlighter)
				MapItems[i].highlighter.Highlight(false);
		}

		m_selectedItem = mapItem;

		if (m_selectedItem.highlighter)
			m_selectedItem.highlighter.Highlight(true);

		Singleton<UIEditorManager>.Instance.UpdateButtonsVisibility(
			!m_selectedItem.isPermanent,
			m_selectedItem.isRotatableOrEdged,
			true);
	}

	/// <summary>
	/// Deletes the currently selected item on this tile and refreshes its collider if needed
	/// </summary>
	public void DeleteSelectedItem()
	{
		if (m_selectedItem == null)
			return;

		DeleteItem(m_selectedItem);
	}

	/// <summary>
	/// Deletes the passed item on this tile and refreshes its collider if needed
	/// </summary>
	public void DeleteItem(MapItem item)
	{
		if (item == null)
			return;

		// The refund is made before the item is destroyed, while its price can still be read.
		Singleton<CurrencyEditorManager>.Instance.AddRemoveCoins((int)item.Price);

		MapItems.Remove(item);
		item.PreDestroy();
		Destroy(item.gameObject);
		// Resets the cycle so the next SelectNextItem begins at the first item.
		m_selectedItemIndex = -1;

		UpdateCollider();
		RemoveFloorIfNeeded();
		RemoveOverlapItemsIfNeeded();
		Singleton<UIEditorManager>.Instance.UpdateButtonsVisibility(false, false, false);
	}

	// the following two function for the the edged so player couldn't place more than 4 plates with special directions
	#region "Bellow code for edged placement in the same Tile".
	private bool MaxNumberOfEdgedItemsReached()
	{
		int count = 0;
		for (int i = 0; i < MapItems.Count; i++)
		{
			if (MapItems[i] is MapItemEdged)
				count++;
		}
		// Four edged items use every quarter turn, so a fifth would have no free angle.
		if (count >= 4)
			return true;

		return false;
	}

    /// <summary>
    /// Rotates the currently selected item.
    /// </summary>
    public void RotateSelectedItem()
    {
        // rotate edged item
        if (m_selectedItem is MapItemEdged)
        {
            // With all four quarter turns in use, no free angle exists and the rotation stays as
            // it is.
            if (MaxNumberOfEdgedItemsReached()) return;

            // Example: 270 + 90 goes past 270 and wraps to 0.
            float newRotation = (m_selectedItem as MapItemEdged).GetRotation() + 90f;

            // 270 is the last value before wrapping
            if (newRotation > 270f)
            {
                newRotation = 0f;
            }

            // make maxSafteyCheck so the while loop won't executed forever if something went wrong 
            // example it will stop if not found an available rotation so it doesn't matter because the tile already has all 4 possible rotations
            int count = 0;
            // Steps forward to the next angle not held by another edged item. The loop stops after
            // four tries, since only four angles exist.
            while(!IsEdgedRotationAvailable(newRotation))
            {
                count++;

                newRotation += 90f;
                if (newRotation >= 360f)
                    newRotation = 0f;

                if (count >= 4) 
                    break;
            }

            (m_selectedItem as MapItemEdged).SetRotation(newRotation);
        }
        else if (m_selectedItem is MapItemRotatable)
        {
            float newRotation = (m_selectedItem as MapItemRotatable).GetRotation() + 90f;

            // 270 is the last value before wrapping
            if (newRotation > 270f)
            {
                newRotation = 0f;
            }

            (m_selectedItem as MapItemRotatable).SetRotation(newRotation);
        }
    }
	#endregion

	/// <summary>
	/// Unselects the currently selected item and removes the highlight and UI panel.
	/// </summary>
	public void Unselect()
	{
		m_selectedItemIndex = -1;
		m_selectedItem      = null;

		for (int i = MapItems.Count - 1; i >= 0; i--)
		{
			if (MapItems[i].highlighter)
				MapItems[i].highlighter.Highlight(false);
		}

		HighlightFloor(false);
		Singleton<UIEditorManager>.Instance.UpdateButtonsVisibility(false, false, false);
	}

	/// <summary>
	/// Force highlight the floor, overriding every other condition.
	/// </summary>
	public void HighlightFloor(bool param)
	{
		m_FloorHighlighter.Highlight(param);
	}

	/// <summary>
	/// The empty collider is used when no item needs its own, that is when every item either
	/// removes the floor or uses the floor collider.
	/// </summary>
	public void UpdateCollider()
	{
		if (MapItems.Count > 0)
		{
			bool isEmpty = true;

			for (int i = 0; i < MapItems.Count; i++)
			{
				if (!MapItems[i].removeFloor && !MapItems[i].useFloorCollider)
				{
					isEmpty = false;
					break;
				}
			}

			if (isEmpty)
			{
				m_EmptyCollider.SetActive(true);
				m_ItemCollider.SetActive(false);
			}
			else
			{
				m_EmptyCollider.SetActive(false);
				m_ItemCollider.SetActive(true);
			}
		}
		else
		{
			m_EmptyCollider.SetActive(true);
			m_ItemCollider.SetActive(false);
		}
	}

	/// <summary>
	/// Moves the selected item to new tile, also deletes it from this tile.
	/// </summary>
	public MapItem MoveSelectedItemTo(MapTile newTile)
	{
		if (m_selectedItem == null)
			return null;

		if (m_selectedItem.highlighter)
			m_selectedItem.highlighter.Highlight(false);

		// remove the floor white highlight if it is selected
		// and will be quickly transferred to another tile(where you can see the white flood again).
		HighlightFloor(false);

		// The copy is added before the original is deleted so its links and rotation are read
		// while the original still exists. The delete refunds the price the add charged, so the
		// coin total comes out even.
		MapItem item = newTile.AddItem(m_selectedItem);
		DeleteItem(m_selectedItem);

		return item;
	}
}
