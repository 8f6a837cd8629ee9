using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads map data as MapSerialisation does and also keeps the items with the game's types.
/// </summary>
public class EnvironmentSerialisation : MapSerialisation {

	/// <summary>
	///     A map item's information with EnvironmentEnums types.
	/// </summary>
	public struct EnvironmentItemInformation {
		public EnvironmentEnums.eItemType type;
		public Vector2 position;
		public float rotation;
		public EnvironmentEnums.eItemType dependancyType;
		public Vector2 dependancyPosition;
	}

	List<EnvironmentItemInformation> m_EnvironmentItemsData;

	protected override void Init () {
		base.Init();
		m_EnvironmentItemsData = new List<EnvironmentItemInformation>();
	}

	/// <summary>
	///     Parses as the base does, then converts each item; both enums use the same numbers.
	/// </summary>
	public override void DeserialiseFromString(string dataString)
	{
		base.DeserialiseFromString(dataString);

		m_EnvironmentItemsData.Clear();
		List<MapItemInformation> mapItems = GetMapItems();
		for (int i = 0; i < mapItems.Count; i++) {
			EnvironmentItemInformation itemInformation;
			itemInformation.type = (EnvironmentEnums.eItemType)mapItems[i].type;
			itemInformation.position = mapItems[i].position;
			itemInformation.rotation = mapItems[i].rotation;
			itemInformation.dependancyType = (EnvironmentEnums.eItemType)mapItems[i].dependancyType;
			itemInformation.dependancyPosition = mapItems[i].dependancyPosition;
			m_EnvironmentItemsData.Add(itemInformation);
		}
	}

	public List<EnvironmentItemInformation> GetEnvironmentItems() {
		return m_EnvironmentItemsData;
	}
}
