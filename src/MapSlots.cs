using System;
using System.Collections.Generic;
using UnityEngine;

public class MapSlots : MonoBehaviour {
	
    [SerializeField]
    private MapSlotItem m_MapSlotItem_prefab;

    /// <summary>
    ///     The items table holder.
    /// </summary>
	[SerializeField]
	private UITable m_ItemsTable;

    /// <summary>
    ///     The map slot items.
    /// </summary>
	[NonSerialized]
	public List<MapSlotItem> MapSlotItems;
	
    /// <summary>
    ///     Is the panel open?
    /// </summary>
	private bool isOpen;

	/// <summary>
	///     Awake this instance.
	/// </summary>
	private void Awake() 
	{
		// isOpen is set first because Close returns early when the panel is not open; this makes
		// the panel begin hidden.
		isOpen = true;
		Close ();
	}

	/// <summary>
	///     Populate this instance with the map slots.
	/// </summary>
	public void Populate()
    {
		// Each call makes a new list and new clones without removing the earlier ones, so calling
		// it twice leaves duplicate slot items under the table.
		MapSlotItems = new List<MapSlotItem>();
		// Runs from 1 to MapDataSlotsNumber inclusive, matching the 1-based keys MapSlotItem uses.
		for(int i = 1; i <= Singleton<GameManager>.Instance.MapDataSlotsNumber; i ++)
        {
			MapSlotItem slotItem = CloneTool.Clone<MapSlotItem>(m_MapSlotItem_prefab, 
				m_ItemsTable.transform);
			slotItem.Setup(i);
			MapSlotItems.Add(slotItem);
		}
	}
    
    /// <summary>
    ///     Refresh this panel by enabling/disabling items as required.
    /// </summary>
    private void Refresh()
    {
		for(int i = 0; i < MapSlotItems.Count; i ++)
        {
			MapSlotItems[i].Refresh();
		}
	}
	
	/// <summary>
	///     Open this panel.
	/// </summary>
	public void Open()
    {
        // Re-opening an open panel is a no-op and does not refresh the slot buttons.
        if (isOpen) return;
        
        // Refresh reads MapSlotItems, so Populate must have run before the first Open or this
        // throws.
        Refresh();

		isOpen = true;
		
		gameObject.SetActive (true);
	}
	
	/// <summary>
	///     Close this panel.
	/// </summary>
	public void Close()
    {
        if (! isOpen) return;
        
        // Only close if we were open...
		isOpen = false;
		
		gameObject.SetActive (false);
	}
}
