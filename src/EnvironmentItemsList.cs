using UnityEngine;
using System.Collections.Generic;

public class EnvironmentItemsList : MonoBehaviour {
	/// <summary>
	///     Items list structure: the prefab of one item type in one theme.
	/// </summary>
	[System.Serializable]
	public struct EnvironmentItemEntry {
	    public EnvironmentEnums.eItemType type;
	    public int theme;
	    public EnvironmentItem environmentItem;
	}

	/// <summary>
	///     The environment prefabs list, i.e. the data list.
	/// </summary>
	public EnvironmentItemEntry[] environmentItemsList;

	/// <summary>
	///     The data dictionary, searchable by type and theme.
	/// </summary>
	private Dictionary<KeyValuePair<EnvironmentEnums.eItemType, int>, EnvironmentItem> environmentItemsDictionary;

	public void Awake () {
	    environmentItemsDictionary = new Dictionary<KeyValuePair<EnvironmentEnums.eItemType, int>, EnvironmentItem>();

	    // Each type and theme pair may appear only once; Dictionary.Add throws on a repeat.
	    for(int i = 0; i < environmentItemsList.Length; i++)
	    {
	        environmentItemsDictionary.Add(new KeyValuePair<EnvironmentEnums.eItemType, int>(environmentItemsList[i].type, environmentItemsList[i].theme), environmentItemsList[i].environmentItem);
	    }
	}

	/// <summary>
	///     The prefab for this type in this theme; throws KeyNotFoundException when it is not listed.
	/// </summary>
	public EnvironmentItem GetItemFor(EnvironmentEnums.eItemType type, int theme)
	{
	    return environmentItemsDictionary[new KeyValuePair<EnvironmentEnums.eItemType, int>(type, theme)];
	}
}
