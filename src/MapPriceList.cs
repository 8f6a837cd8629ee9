using UnityEngine;
using System.Collections.Generic;

public class MapPriceList : MonoBehaviour {
	
	/// <summary>
	///     Map price list structure.
	/// </summary>
	[System.Serializable]
	public struct MapPriceEntry {
	    public MapEnums.ePriceType type;
	    public float price;
	}

    /// <summary>
    ///     The items price list.
    /// </summary>
    public MapPriceEntry[] mapPriceList;
	
	/// <summary>
	///     The items price dictionary.
	/// </summary>
	public Dictionary<MapEnums.ePriceType, float> mapPriceDictionary;
	
	/// <summary>
	///     Awake this instance, create the dictionary.
	/// </summary>
	public void Awake () {
		// Create the look up data container
		mapPriceDictionary = new Dictionary<MapEnums.ePriceType, float>();
		
		// Transfer the data from the list object to the data lookup
		for(int i = 0; i < mapPriceList.Length; i++)
		{
			// Each ePriceType may appear only once; Add throws on a duplicate.
			mapPriceDictionary.Add(mapPriceList[i].type, mapPriceList[i].price);
		}
	}
	
	/// <summary>
	///     Update the price list.
	/// </summary>
	public void UpdatePriceList()
	{
	}
	
	/// <summary>
	///     Gets the price for Type.
	/// </summary>
	/// <returns>The price for.</returns>
	/// <param name="type">Type.</param>
	public float GetPriceFor(MapEnums.ePriceType type)
	{
        // NONE is answered before the lookup, so it needs no entry in mapPriceList and always
        // costs 0.
        if (type == MapEnums.ePriceType.NONE) return 0;
		// Any other type missing from mapPriceList throws KeyNotFoundException.
		return mapPriceDictionary[type];
	}
}
