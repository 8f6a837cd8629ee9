using UnityEngine;
using System.Collections.Generic;

public class MapMaterialsList : MonoBehaviour {
	
	/// <summary>
	///     Item materials structure.
	/// </summary>
	[System.Serializable]
	public struct ItemMaterials {
	    public Material normal;
	    public Material highlight;
	}
	
	/// <summary>
	///     Materials list structure.
	/// </summary>
	[System.Serializable]
	public struct MapMaterialEntry {
	    public MapEnums.eMaterialType type;
	    public ItemMaterials materials;
	}
	
	/// <summary>
	///     The map prefabs list, i.e. the data list.
	/// </summary>
	public MapMaterialEntry[] mapMaterialsList;
	
	/// <summary>
	///     The map items dictionary, i.e. data dictionary searchable by key.
	/// </summary>
	public Dictionary<MapEnums.eMaterialType, ItemMaterials> mapMaterialsDictionary;
	
	/// <summary>
	///     Awake this instance.
	/// </summary>
	public void Awake () {
	    // Create the look up data container
	    mapMaterialsDictionary = new Dictionary<MapEnums.eMaterialType, ItemMaterials>();
	    
	    // Transfer the data from the list object to the data lookup
	    for(int i = 0; i < mapMaterialsList.Length; i++)
	    {
			ItemMaterials itemMaterial;
	        // Instantiate gives each type its own copy of the material, so changing a colour at
	        // runtime does not alter the shared asset or other users of it.
	        itemMaterial.normal = Instantiate(mapMaterialsList[i].materials.normal) as Material;
	        itemMaterial.highlight = Instantiate(mapMaterialsList[i].materials.highlight) as Material;

	        // Add throws on a repeated eMaterialType, so each type may be listed only once.
	        mapMaterialsDictionary.Add(mapMaterialsList[i].type, itemMaterial);
	    }
	}
	
	/// <summary>
	///     Gets the item for.
	/// </summary>
	/// <returns>The item for.</returns>
	/// <param name="type">Type.</param>
	public ItemMaterials GetMaterialsFor(MapEnums.eMaterialType type)
	{
	    // Returns a copy of the struct, but the two Material references inside point at the
	    // per-type instances made in Awake, so edits to them are seen by every caller.
	    return mapMaterialsDictionary[type];
	}
}
