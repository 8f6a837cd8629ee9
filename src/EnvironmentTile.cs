using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game grid cell: owns the items placed on it and hides its floors under items that remove them.
/// </summary>
public class EnvironmentTile : MonoBehaviour
{
	[NonSerialized]
	public Vector2                      TileRef;
	[SerializeField] private GameObject m_Floor;
	[SerializeField] private GameObject m_BottomFloor;
	[SerializeField] private GameObject m_ItemsContainer;

	private readonly List<EnvironmentItem> m_Items = new List<EnvironmentItem>();

	/// <summary>
	/// Clones the item of this type for the selected theme under the items container.
	/// </summary>
	public EnvironmentItem AddItem(EnvironmentEnums.eItemType itemType)
	{
		EnvironmentItem item = CloneTool.Clone(Singleton<EnvironmentGenerator>.Instance.EnvironmentItems.GetItemFor(itemType, Singleton<GameManager>.Instance.SelectedTheme), m_ItemsContainer.transform);
		item.EnvironmentTileRef = TileRef;
		m_Items.Add(item);
		RemoveFloorIfNeeded();
		return item;
	}

	/// <summary>
	/// Each floor is shown unless an item on the tile removes it.
	/// </summary>
	private void RemoveFloorIfNeeded()
	{
		bool removeFloor = false;
		bool removeBottomFloor = false;
		for (int i = 0; i < m_Items.Count; i++)
		{
			removeFloor |= m_Items[i].removeFloor;
			removeBottomFloor |= m_Items[i].removeBottomFloor;
		}
		m_Floor.SetActive(!removeFloor);
		m_BottomFloor.SetActive(!removeBottomFloor);
	}

	/// <summary>
	/// The first item of this type on the tile, or null; NONE never matches.
	/// </summary>
	public EnvironmentItem GetItemOfType(EnvironmentEnums.eItemType itemType)
	{
		if (itemType == EnvironmentEnums.eItemType.NONE)
			return null;
		for (int i = 0; i < m_Items.Count; i++)
		{
			if (m_Items[i].Type == itemType)
				return m_Items[i];
		}
		return null;
	}

	/// <summary>
	/// Destroys every item; with refreshFloor the floors are shown again, otherwise the tile is
	/// about to be destroyed itself.
	/// </summary>
	public void ClearItems(bool refreshFloor)
	{
		for (int i = m_Items.Count - 1; i >= 0; i--)
		{
			Destroy(m_Items[i].gameObject);
		}
		m_Items.Clear();

		if (refreshFloor)
			RemoveFloorIfNeeded();
	}
}
