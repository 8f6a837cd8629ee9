using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The editor's grid of MapTiles, centred on x and z around this object's position; the tiles
/// run +x per column and -z per row as in the game's EnvironmentGrid.
/// </summary>
public class MapGrid : MonoBehaviour {
	[SerializeField]
	float m_TileSize = 1f;

	int m_Width;
	int m_Height;

	MapEnums.eGridSize m_Size;

	List<MapTile> m_MapTiles;

	// MonoBehaviour

	public void Awake() {
		m_MapTiles = new List<MapTile>();
	}

	// Accessors

	public MapEnums.eGridSize Size {
		get { return m_Size; }
	}

	public Vector2 Dimensions {
		get { return new Vector2(m_Width, m_Height); }
	}

	public List<MapTile> MapTiles {
		get { return m_MapTiles; }
	}

	// Drawing

	public void SetSize(MapEnums.eGridSize size) {
		m_Size = size;
		switch (size) {
		case MapEnums.eGridSize.TEN:
			m_Width = m_Height = 10;
			break;
		case MapEnums.eGridSize.TWENTY:
			m_Width = m_Height = 20;
			break;
		case MapEnums.eGridSize.THIRTY:
			m_Width = m_Height = 30;
			break;
		}
	}

	public void Draw() {
		Vector3 offset = Vector3.zero;
		// List order is column-major, so index = x * Height + y.
		for (int x = 0; x < m_Width; x++) {
			for (int y = 0; y < m_Height; y++) {
				MapTile tile = CloneTool.Clone<MapTile>(Singleton<MapEditorManager>.Instance.MapTile_prefab, transform);
				offset.x = (x - (m_Width - 1) * 0.5f) * m_TileSize;
				offset.z = -(y - (m_Height - 1) * 0.5f) * m_TileSize;
				tile.transform.position = transform.position + offset;
				tile.transform.rotation = Quaternion.identity;
				tile.TileRef = new Vector2(x, y);
				tile.name = "Tile(" + tile.TileRef.ToString() + ")";
				m_MapTiles.Add(tile);
			}
		}
	}

	/// <summary>
	/// Destroys every tile with its items; no coins move.
	/// </summary>
	public void Clear() {
		for (int i = m_MapTiles.Count - 1; i >= 0; i--) {
			m_MapTiles[i].ClearItems();
			Destroy(m_MapTiles[i].gameObject);
		}
		m_MapTiles.Clear();
	}

	public MapTile GetTileAt(int x, int y) {
		if (x < 0 || y < 0 || x > m_Width - 1 || y > m_Height - 1) {
			return null;
		}
		return m_MapTiles[x * m_Height + y];
	}

	/// <summary>
	/// The other tiles that can take the item selected on <c>from</c>; empty when nothing is
	/// selected there.
	/// </summary>
	public List<MapTile> GetAvailableTiles(MapTile from) {
		List<MapTile> results = new List<MapTile>();
		if (from == null || from.SelectedItem() == null)
			return results;

		MapEnums.eItemType itemType = from.SelectedItem().Type;
		for (int i = 0; i < m_MapTiles.Count; i++) {
			if (m_MapTiles[i] != from && m_MapTiles[i].CanAddItem(itemType))
				results.Add(m_MapTiles[i]);
		}
		return results;
	}

	/// <summary>
	/// On: lights the floor of the tiles that can take <c>itemType</c>, or for NONE the available
	/// tiles of <c>from</c>. Off: clears every floor highlight.
	/// </summary>
	public void HighlightAvailableTiles(bool on, MapTile from, MapEnums.eItemType itemType) {
		int i;
		if (!on) {
			for (i = 0; i < m_MapTiles.Count; i++)
				m_MapTiles[i].HighlightFloor(false);
			return;
		}

		if (itemType == MapEnums.eItemType.NONE) {
			List<MapTile> tiles = GetAvailableTiles(from);
			for (i = 0; i < tiles.Count; i++)
				tiles[i].HighlightFloor(true);
			return;
		}

		for (i = 0; i < m_MapTiles.Count; i++) {
			if (m_MapTiles[i].CanAddItem(itemType))
				m_MapTiles[i].HighlightFloor(true);
		}
	}

	public void UnselectAll(MapTile except) {
		for (int i = 0; i < m_MapTiles.Count; i++) {
			if (m_MapTiles[i] != except)
				m_MapTiles[i].Unselect();
		}
	}

	/// <summary>
	/// Restarts the animations of every item of this type so they play in step.
	/// </summary>
	public void ResetItemsOfType(MapEnums.eItemType itemType) {
		for (int i = 0; i < m_MapTiles.Count; i++) {
			List<MapItem> items = m_MapTiles[i].MapItems;
			for (int j = 0; j < items.Count; j++) {
				if (items[j].Type == itemType)
					items[j].RestartAnimation();
			}
		}
	}
}
