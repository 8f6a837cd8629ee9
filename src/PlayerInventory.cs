using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the player has picked up, in pick-up order.
/// </summary>
public class PlayerInventory : MonoBehaviour
{
	public List<EnvironmentEnums.eItemType> Items = new List<EnvironmentEnums.eItemType>();

	public void AddItem(EnvironmentEnums.eItemType itemType)
	{
		Items.Add(itemType);
	}
}
