using UnityEngine;
using System.Collections.Generic;

public class MapItemsList : MonoBehaviour {
	/// <summary>
	///     Items list structure.
	/// </summary>
	[System.Serializable]
	public struct MapItemEntry {
	    public MapEnums.eItemType type;
	    public MapItem mapItem;
	}
	
	/// <summary>
	///     The map prefabs list, i.e. the data list.
	/// </summary>
	public MapItemEntry[] mapItemsList;
	
	/// <summary>
	///     The map items dictionary, i.e. data dictionary searchable by key.
	/// </summary>
	public Dictionary<MapEnums.eItemType, MapItem> mapItemsDictionary;
	
	/// <summary>
	///     Awake this instance.
	/// </summary>
	public void Awake () {
	    // Create the look up data container
	    mapItemsDictionary = new Dictionary<MapEnums.eItemType, MapItem>();

	    // Transfer the data from the list object to the data lookup
	    for(int i = 0; i < mapItemsList.Length; i++)
	    {
	        // Dictionary.Add throws on a repeated type, so each eItemType may appear only once in
	        // mapItemsList; a duplicate stops Awake partway and leaves later entries out of the
	        // lookup.
	        mapItemsDictionary.Add(mapItemsList[i].type, mapItemsList[i].mapItem);
	    }
	}
	
	/// <summary>
	///     Gets the item for.
	/// </summary>
	/// <returns>The item for.</returns>
	/// <param name="type">Type.</param>
	public MapItem GetItemFor(MapEnums.eItemType type)
	{
	    // Throws KeyNotFoundException for a type missing from mapItemsList; callers must only ask
	    // for types that were listed.
	    return mapItemsDictionary[type];
	}
	
	
}
