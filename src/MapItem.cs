using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Editor item placed on a MapTile; subclasses extend Init rather than Awake so every derived item
/// still runs the base setup.
/// </summary>
public class MapItem : MonoBehaviour
{
	// needed for binding with tile
	[NonSerialized]
	public Vector2 MapTileRef;
	public MapEnums.eItemType Type;
	public string Name;
	public MapEnums.ePriceType PriceType;

	// Floor and collider choices read by MapTile
	public bool removeFloor;
	public bool useFloorCollider;
	public bool anchoredToEdgeOfMap;
	public bool isPermanent;
	[NonSerialized]
	public bool isRotatableOrEdged;

	public Highlighter highlighter;
	// Hidden while a water item shares the tile
	public GameObject ToRemoveIfOverlapExists;
	// Coloured with the door/key pair colour
	public GameObject SecondaryObject;

	// Item types this item may share a tile with
	[SerializeField]
	private List<MapEnums.eItemType> m_CoexistsWith = new List<MapEnums.eItemType>();
	// Animator state restarted to keep items of one type in step
	[SerializeField]
	private string m_DefaultAnimation;

	[NonSerialized]
	public MapItem DependentParentMapItem;
	[NonSerialized]
	public MapItem DependentChildMapItem;

	[NonSerialized]
	public bool hasAnimation;

	private Animator animator;

	private void Awake()
	{
		Init();
	}

	protected virtual void Init()
	{
		if( GetComponent<Animator>() )
		{
			animator = GetComponent<Animator>();
			hasAnimation = true;
		}
	}

	/// <summary>
	/// The price of this item from the editor's price list.
	/// </summary>
	public float Price
	{
		get { return Singleton<MapEditorManager>.Instance.MapPrices.GetPriceFor(PriceType); }
	}

	public void UpdateColourOfSecondaryObject(Color colour)
	{
		if( SecondaryObject == null )
			return;

		SecondaryObject.renderer.material.color = colour;
	}

	public bool CanCoexistWith(MapEnums.eItemType itemType)
	{
		return m_CoexistsWith.Contains(itemType);
	}

	/// <summary>
	/// Plays the default animation from its start.
	/// </summary>
	public void RestartAnimation()
	{
		if( !hasAnimation )
			return;

		animator.Play(m_DefaultAnimation, 0, 0f);
	}

	/// <summary>
	/// Called before the item is destroyed: a partner whose link still points here is unlinked (a
	/// moved item's partner already points at the copy and keeps it).
	/// </summary>
	public void PreDestroy()
	{
		if( DependentParentMapItem != null && DependentParentMapItem.DependentChildMapItem == this )
			DependentParentMapItem.DependentChildMapItem = null;

		if( DependentChildMapItem != null && DependentChildMapItem.DependentParentMapItem == this )
			DependentChildMapItem.DependentParentMapItem = null;
	}
}
