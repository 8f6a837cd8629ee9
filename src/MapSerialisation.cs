using System;
using UnityEngine;
using System.Collections.Generic;

public class MapSerialisation : MonoBehaviour {

	/// <summary>
	///     This struct contains a map item infomation
	///     that can be seralised, this object is translated
	///     to and from a string when loading / saving.
	/// </summary>
	public struct MapItemInformation{
		public MapEnums.eItemType type;
		public Vector2 position;
		public float rotation;
		public MapEnums.eItemType dependancyType;
		public Vector2 dependancyPosition;

		/// <summary>
		/// A C# struct cannot declare a parameterless constructor, so the unused bool only exists
		/// to reach this one, which sets both types to NONE and both positions to zero.
		/// </summary>
		public MapItemInformation(bool initialise){
			type = MapEnums.eItemType.NONE;
			position = Vector2.zero;
			rotation = 0;
			dependancyType = MapEnums.eItemType.NONE;
			dependancyPosition = Vector2.zero;
		}
	}

	/// <summary>
	///     The boss properties.
	/// </summary>
	public struct BossProperties {
		public int stamina;		// 0 is lowest, big nuber better
		public int observation;	// 0 is lowest, big nuber better
		public int noise;		// 0 is lowest, big nuber noisier
	}

	public struct MapProperties {
		public MapEnums.eGridSize size;
		public int Completed;
		public int Shared;
	}
		
	
	/// <summary>
	///     The items data.
	/// </summary>
	List<MapItemInformation> m_MapItemsData;

	protected MapProperties m_MapProperties;

	protected BossProperties m_BossProperties;


	/// <summary>
	///     The map data string.
	/// </summary>
	protected string m_mapDataString;




	/// <summary>
	///     Awake this instance.
	/// </summary>
	void Awake () {
	    Init();
	}

	/// <summary>
	///     Init this instance.
	/// </summary>
	protected virtual void Init () {
		m_MapItemsData = new List<MapItemInformation> ();
	}

	/// <summary>
	///     Sets the map items.
	/// </summary>
	/// <param name="mapTiles">Map tiles.</param>
	public void SetMapItems(List<MapTile> mapTiles){
		m_MapItemsData.Clear ();
		
		// Parse the map tiles containing the map items
		for(int i = 0; i < mapTiles.Count; i++){
			MapTile tile = mapTiles[i];
			for(int j = 0; j < tile.MapItems.Count; j++){
				MapItem item = tile.MapItems[j];
				// Items with no dependent child keep NONE and (0,0) from this constructor, which
				// is what Serialise writes for "no link".
				MapItemInformation itemInformation = new MapItemInformation(true);
				itemInformation.type = item.Type;
				// Every item records its tile's reference rather than its own, so all items on one
				// tile share the same position.
				itemInformation.position = tile.TileRef;
				itemInformation.rotation = item is MapItemRotatable? (item as MapItemRotatable).GetRotation() : 0.0f;
				if (item.DependentChildMapItem != null){
					itemInformation.dependancyType = item.DependentChildMapItem.Type;
					itemInformation.dependancyPosition = item.DependentChildMapItem.MapTileRef;
				}

				// Store the map data
				m_MapItemsData.Add(itemInformation);
			}   
		}
	}
	
	/// <summary>
	///     Gets the map items.
	/// </summary>
	/// <returns>The map items.</returns>
	public List<MapItemInformation> GetMapItems(){
		return m_MapItemsData;
	}


	/// <summary>
	///     Sets properties.
	/// </summary>
	public void SetMapComplete(int i){
		m_MapProperties.Completed = i;
	}
	public void SetMapShared(int i){
		m_MapProperties.Shared = i;
	}

	/// <summary>
	///     Sets properties.
	/// </summary>
	public void SetMapProperties(MapEnums.eGridSize size){
		m_MapProperties.size = size;
	}
	
	/// <summary>
	///     Gets map properties.
	/// </summary>
	/// <returns>The map properties.</returns>
	public MapProperties GetMapProperties() {
		return m_MapProperties;
	}

	/// <summary>
	///     Sets map properties.
	/// </summary>
	/// <param name="stamina">Stamina.</param>
	/// <param name="observation">Observation.</param>
	/// <param name="noise">Noise.</param>
	public void SetBossProperties(int stamina, int observation, int noise){
		m_BossProperties.stamina = stamina;
		m_BossProperties.observation = observation;
		m_BossProperties.noise = noise;
	}

	/// <summary>
	///     Gets the boss properties.
	/// </summary>
	/// <returns>The boss properties.</returns>
	public BossProperties GetBossProperties(){
		return m_BossProperties;
	}


	/// <summary>
	///     Converts the string to hex.
	/// </summary>
	/// <returns>The string to hex.</returns>
	/// <param name="asciiString">Ascii string.</param>
	string ConvertStringToHex(string asciiString)
	{
		string hex = string.Empty;
		foreach (char c in asciiString)
		{
			int tmp = c;
			// Each char becomes two lowercase hex digits; a char above 0xFF gives more digits, and
			// ConvertHexToString would then read it back wrong.
			hex += string.Format("{0:x2}", Convert.ToUInt32(tmp.ToString()));
		}
		return hex;
	}

	/// <summary>
	///     Converts the hex to string.
	/// </summary>
	/// <returns>The hex to string.</returns>
	/// <param name="HexValue">Hex value.</param>
	static string ConvertHexToString(string HexValue)
	{
		string StrValue = string.Empty;
		while( HexValue.Length > 0 ) {
			// Reads two digits at a time, so an odd-length input throws when Substring asks for
			// past the end.
			StrValue += System.Convert.ToChar(System.Convert.ToUInt32( HexValue.Substring(0, 2),16 )).ToString( );
			HexValue = HexValue.Substring(2, HexValue.Length - 2 );
		}
		return StrValue;
	}

	/// <summary>
	///     Serialise this instance.
	/// </summary>
	public void Serialise(bool andSaveToPlayerPrefs = true)
	{
		// Record layout: "size,completed,shared|stamina,observation,noise|" then one
		// "type,x,y,rotation,depType,depX,depY#" per item. Example: a size 0 map with one item of
		// type 3 at (0,9) turned 180 gives "0,0,0|1,1,1|3,0,9,180,0,0,0#".
		m_mapDataString = ((int)m_MapProperties.size) + ",";
		
		m_mapDataString += m_MapProperties.Completed + ",";
		m_mapDataString += m_MapProperties.Shared + "|";
		
		m_mapDataString += m_BossProperties.stamina + ",";
		m_mapDataString += m_BossProperties.observation + ",";
		m_mapDataString += m_BossProperties.noise + "|";
		
		for(int i = 0; i < m_MapItemsData.Count; i++){
			MapItemInformation itemInformation = m_MapItemsData[i];
			m_mapDataString += (int)itemInformation.type + ",";
			
			// Position
			m_mapDataString += ((int)itemInformation.position.x + "," + (int)itemInformation.position.y + ",");
			// rotations (float)
			m_mapDataString += ((int)itemInformation.rotation + ",");
			
			// dependant child type (int) / parent position (vector)
			m_mapDataString += ((int)itemInformation.dependancyType + ",");
			// The trailing '#' leaves an empty last item token, which DeserialiseFromString skips.
			m_mapDataString += ((int)itemInformation.dependancyPosition.x + "," + (int)itemInformation.dependancyPosition.y + "#");
		}
		
		// Put this into the game manager
		Singleton<GameManager>.Instance.MapDataString = m_mapDataString;

		// Put in player prefs?
		if (andSaveToPlayerPrefs) {
			// The key uses the current slot index from GameManager, so MapDataSlotIndex must be
			// set before saving; MapSlotItem.Refresh reads the same "mapData_slot_" + index key.
			PlayerPrefs.SetString("mapData_slot_" + Singleton<GameManager>.Instance.MapDataSlotIndex, m_mapDataString);
			
			PlayerPrefs.Save ();
		}
	}
	
	/// <summary>
	///     Validates the string by checking a number of parameters.
	/// </summary>
	/// <returns><c>true</c>, if string was validated, <c>false</c> otherwise.</returns>
	/// <param name="data">Data.</param>
	public bool ValidateString(string data) {
		// rake some length...
		if (data.Length < 5) {
			return false;	
		}

		// Only the count of '|' sections is checked; a bad number or too few fields inside a
		// section still throws during parsing.
		if (data.Split (new char[] { '|' }).Length != 3) {
			return false;
		}

		return true;
	}

	/// <summary>
	///     Deserialises directly from string.
	/// </summary>
	/// <param name="dataString">Data string.</param>
	public virtual void DeserialiseFromString(string dataString)
	{
		if (! ValidateString(dataString)) {
			Debug.Log("nothing!! creat empty!!");
			// Anything that fails validation, including an empty slot, is replaced by this default
			// map with four items, so loading always yields a map.
			dataString = "0,0,0|1,1,1|1,0,0,0,0,0,0#3,0,9,180,0,0,0#4,9,0,0,0,0,0#2,9,9,0,0,0,0#";
		}
		
		// Parse map
		m_mapDataString = dataString;
		
		// split major tokens
		string[] tokens = m_mapDataString.Split (new char[] { '|' });
		
		// -- MapProperties
		string[] mapProperties = tokens[0].Split (new char[] { ',' });
		// The int is cast to eGridSize without a range check, so an unknown number gives an enum
		// value with no name.
		m_MapProperties.size = (MapEnums.eGridSize)int.Parse(mapProperties[0]);
		m_MapProperties.Completed = int.Parse (mapProperties[1]);
		m_MapProperties.Shared = int.Parse (mapProperties[2]);

		// -- BossProperties
		string[] bossProperties = tokens[1].Split (new char[] { ',' });
		m_BossProperties.stamina = int.Parse (bossProperties[0]);
		m_BossProperties.observation = int.Parse (bossProperties[1]);
		m_BossProperties.noise = int.Parse (bossProperties[2]);
		
		// -- MapData
		// Get all the items from the map data string...
		m_MapItemsData.Clear();
		
		string[] itemTokens = tokens[2].Split (new char[] { '#' });
		for(int i = 0; i < itemTokens.Length; i++){
			
			// We might have empty valued tokens...
			if(itemTokens[i].CompareTo(string.Empty) == 0) continue;
			
			// Get the items properties
			string[] itemVals = itemTokens[i].Split(new char[] { ',' });
			// Every item needs all seven fields; fewer makes indexing throw
			// IndexOutOfRangeException.
			MapItemInformation itemInformation = new MapItemInformation(true);

			// Convert to correct type
			itemInformation.type = (MapEnums.eItemType)int.Parse(itemVals[0]);	
			// float.Parse follows the current culture, while Serialise writes plain integers, so
			// whole-number values read back the same anywhere.
			itemInformation.position.x = float.Parse(itemVals[1]);
			itemInformation.position.y = float.Parse(itemVals[2]);
			itemInformation.rotation = float.Parse(itemVals[3]);
			itemInformation.dependancyType = (MapEnums.eItemType)int.Parse(itemVals[4]);		
			itemInformation.dependancyPosition.x = float.Parse(itemVals[5]);
			itemInformation.dependancyPosition.y = float.Parse(itemVals[6]);

			// Store it...
			m_MapItemsData.Add(itemInformation);
		}
	}
	
	/// <summary>
	///     Deserialise this instance.
	/// </summary>
	public void Deserialise(bool getFromPlayerPrefs = true)
	{
		if (getFromPlayerPrefs) {
			// A missing key returns an empty string, which DeserialiseFromString swaps for the
			// default map.
			m_mapDataString = PlayerPrefs.GetString ("mapData_slot_" + Singleton<GameManager>.Instance.MapDataSlotIndex.ToString());
		}

		// When getFromPlayerPrefs is false, the string already held from the last Serialise or
		// Deserialise is parsed again.
		DeserialiseFromString (m_mapDataString);
	}

	/// <summary>
	///     Prints the map data.
	/// </summary>
	public void PrintMapData(){
		
		string info = "MAP PROPERTIES: \n";
		info += "Size: " + m_MapProperties.size + "\n";
		info += "--------------\n";
		info += "BOSS PROPERTIES: \n";
		info += "Stamina: " + m_BossProperties.stamina + "\n";
		info += "Observation: " + m_BossProperties.observation + "\n";
		info += "Noise: " + m_BossProperties.noise + "\n";
		info += "--------------\n";
		info += "MAP ITEMS: \n";
		
		for(int i = 0; i < m_MapItemsData.Count; i++){
			MapItemInformation itemInformation = m_MapItemsData[i];
			info += "Item: " + itemInformation.type + " - ";
			info += "Position: " + itemInformation.position + " - ";
			info += "Rotation: " + itemInformation.rotation + "\n";
		}
		info += "--------------\n";
		
		print(info);
	}
}
