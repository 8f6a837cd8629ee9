/*
 * Builds a square board of tiles and answers coordinate lookups on it. Awake creates both tile
 * lists, and SetSize must run before Draw to fix the side length. Draw clones one tile per cell,
 * adds a ring of wall tiles outside the edges and a themed ceiling item over each cell, then
 * centres the grid on the world origin. Play tiles and border tiles are kept in separate lists,
 * searched by GetTileAt and GetBorderTileAt.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnvironmentGrid : MonoBehaviour {
	[SerializeField]
	Transform m_TilesContainer;
	[SerializeField]
	Transform m_CeilingContainer;
	[SerializeField]
	Transform m_BorderRightContainer;
	[SerializeField]
	Transform m_BorderLeftContainer;
	[SerializeField]
	Transform m_BorderTopContainer;
	[SerializeField]
	Transform m_BorderBottomContainer;

	int m_Width;
	int m_Height;

	MapEnums.eGridSize m_Size;

	/// <summary>
	/// Play tiles are stored in Draw's x-major order, so cell (x,y) sits at index x*Height + y.
	/// </summary>
	List<EnvironmentTile>				m_EnvironmentTiles;
	List<EnvironmentTile>				m_BorderTiles;

	// MonoBehaviour

	public void Awake() {
		m_EnvironmentTiles = new List<EnvironmentTile>();
		m_BorderTiles = new List<EnvironmentTile>();
	}

	// Use this for initialization
	public void Start () {
		
	}

	// Accessors

	public int Width {
		get { return m_Width; }
	}

	public int Height {
		get { return m_Height; }
	}

	public MapEnums.eGridSize Size {
		get { return m_Size; }
	}

	public List<EnvironmentTile> GameTiles {
		get { return m_EnvironmentTiles; }
	}

	// Drawing

	public void SetSize(MapEnums.eGridSize size) {
		m_Size = size;
		// Width and height are only ever set together, and an unlisted size leaves the previous
		// dimensions in place.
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
		int x, y;
		Vector3 pos = Vector3.zero;
		// The grid is reset to the origin so tiles can be placed in world space, and only
		// CenterGrid moves it afterwards. Cell (x,y) lands at x*TileScaler on X and -y*TileScaler
		// on Z.
		transform.position = Vector3.zero;
		for (x = 0; x < m_Width; x++) {
			for (y = 0; y < m_Height; y++) {
				EnvironmentTile tile = CloneTool.Clone<EnvironmentTile>(Singleton<EnvironmentGenerator>.Instance.EnvironmentTile_prefab, m_TilesContainer );
				tile.transform.position = pos;
				tile.transform.rotation = Quaternion.identity;
				tile.TileRef = new Vector2(x,y);
				tile.name = "Tile(" + tile.TileRef.ToString() + ")";
				tile.transform.localScale = Vector3.one * Singleton<EnvironmentGenerator>.Instance.TileScaler;
				m_EnvironmentTiles.Add(tile);
				
				pos.z -= Singleton<EnvironmentGenerator>.Instance.TileScaler;
			}
			pos.x += Singleton<EnvironmentGenerator>.Instance.TileScaler;
			pos.z = 0;
		}

		AddBorders();
		AddCeiling();
		CenterGrid();

		// Toggling the object off and on re-runs OnDisable and OnEnable on it and its new
		// children.
		gameObject.SetActive(false);
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Walls sit one cell outside each edge: left at x index -1, right at x index Height, top at y
	/// index -1 and bottom at y index Width. Corners such as (-1,-1) get no tile, so
	/// GetBorderTileAt returns null there.
	/// </summary>
	void AddBorders() {
		int i;
		int z;

		Vector3 pos = Vector3.zero;
		pos.x = -Singleton<EnvironmentGenerator>.Instance.TileScaler;
		for (i = 0; i < m_Width; i++) {
			EnvironmentTile tile = CloneTool.Clone<EnvironmentTile>(Singleton<EnvironmentGenerator>.Instance.EnvironmentTile_prefab, m_BorderLeftContainer );
			tile.transform.position = pos;
			tile.transform.rotation = Quaternion.identity;
			tile.TileRef = new Vector2(-1,i);
			tile.transform.localScale = Vector3.one * Singleton<EnvironmentGenerator>.Instance.TileScaler;
			tile.AddItem(EnvironmentEnums.eItemType.WALL);
			m_BorderTiles.Add(tile);
			pos.z -= Singleton<EnvironmentGenerator>.Instance.TileScaler;
		}
		
		pos = Vector3.zero;
		pos.x = m_Height * Singleton<EnvironmentGenerator>.Instance.TileScaler;
		for (i = 0; i < m_Width; i++) {
			EnvironmentTile tile = CloneTool.Clone<EnvironmentTile>(Singleton<EnvironmentGenerator>.Instance.EnvironmentTile_prefab, m_BorderRightContainer );
			tile.transform.position = pos;
			tile.transform.rotation = Quaternion.identity;
			tile.TileRef = new Vector2(m_Height,i);
			tile.transform.localScale = Vector3.one * Singleton<EnvironmentGenerator>.Instance.TileScaler;
			tile.AddItem(EnvironmentEnums.eItemType.WALL);
			m_BorderTiles.Add(tile);
			pos.z -= Singleton<EnvironmentGenerator>.Instance.TileScaler;
		}

		pos = Vector3.zero;
		pos.z = Singleton<EnvironmentGenerator>.Instance.TileScaler;
		for (z = 0; z < m_Height; z++) {
			EnvironmentTile tile = CloneTool.Clone<EnvironmentTile>(Singleton<EnvironmentGenerator>.Instance.EnvironmentTile_prefab, m_BorderTopContainer );
			tile.transform.position = pos;
			tile.transform.rotation = Quaternion.identity;
			tile.TileRef = new Vector2(z,-1);
			tile.transform.localScale = Vector3.one * Singleton<EnvironmentGenerator>.Instance.TileScaler;
			tile.AddItem(EnvironmentEnums.eItemType.WALL);
			m_BorderTiles.Add(tile);
			pos.x += Singleton<EnvironmentGenerator>.Instance.TileScaler;
		}

		pos = Vector3.zero;
		pos.z = -m_Width * Singleton<EnvironmentGenerator>.Instance.TileScaler;
		for (z = 0; z < m_Height; z++) {
			EnvironmentTile tile = CloneTool.Clone<EnvironmentTile>(Singleton<EnvironmentGenerator>.Instance.EnvironmentTile_prefab, m_BorderBottomContainer );
			tile.transform.position = pos;
			tile.transform.rotation = Quaternion.identity;
			tile.TileRef = new Vector2(z,m_Width);
			tile.transform.localScale = Vector3.one * Singleton<EnvironmentGenerator>.Instance.TileScaler;
			tile.AddItem(EnvironmentEnums.eItemType.WALL);
			m_BorderTiles.Add(tile);
			pos.x += Singleton<EnvironmentGenerator>.Instance.TileScaler;
		}

	}

	void AddCeiling() {	
		int x, y;

		Vector3 pos = Vector3.zero;
		pos.y = Singleton<EnvironmentGenerator>.Instance.CeilingHeight;
		for (x = 0; x < m_Width; x++) {
			for (y = 0; y < m_Height; y++) {
				// The ceiling prefab is chosen by the theme selected in GameManager, and ceiling
				// items are not kept in any list.
				EnvironmentItem item = CloneTool.Clone<EnvironmentItem>(Singleton<EnvironmentGenerator>.Instance.EnvironmentItems.GetItemFor(EnvironmentEnums.eItemType.CEALING, Singleton<GameManager>.Instance.SelectedTheme), m_CeilingContainer );
				item.transform.position = pos;
				item.transform.rotation = Quaternion.identity;
				item.EnvironmentTileRef = new Vector2(x,y);
				item.transform.localScale = Vector3.one * Singleton<EnvironmentGenerator>.Instance.TileScaler;
				pos.z -= Singleton<EnvironmentGenerator>.Instance.TileScaler;
			}
			pos.x += Singleton<EnvironmentGenerator>.Instance.TileScaler;
			pos.z = 0;
		}
	}

	/// <summary>
	/// Shifts the parent by half the span between the first and last tile centres. With 10 cells of
	/// scale 1, tiles span 0 to 9 on X and 0 to -9 on Z, so the grid moves to (-4.5, 0, 4.5).
	/// </summary>
	void CenterGrid() {
		Vector3 pos = Vector3.zero;
		pos.x =  - (m_Width-1) * Singleton<EnvironmentGenerator>.Instance.TileScaler * 0.5f;
		pos.z = (m_Height-1) * Singleton<EnvironmentGenerator>.Instance.TileScaler * 0.5f;
		transform.position = pos;
	}
	
	public void Clear() {
		// Each tile's items are cleared with ClearItems(false) before its object is destroyed;
		// only play tiles are removed, and border tiles stay in their list.
		for (int i = m_EnvironmentTiles.Count-1; i >= 0; i--) {
			EnvironmentTile tile = m_EnvironmentTiles[i];
			tile.ClearItems(false);
			Destroy(tile.gameObject);
		}
		m_EnvironmentTiles.Clear();
	}

	/// <summary>
	/// Linear search of the border ring by TileRef; returns null for any coordinate without a
	/// border tile.
	/// </summary>
	public EnvironmentTile GetBorderTileAt(int x, int y) {
		for (var i = 0; i < m_BorderTiles.Count; i++) {
			if ((int)m_BorderTiles[i].TileRef.x == x && (int)m_BorderTiles[i].TileRef.y == y) {
				return m_BorderTiles[i];
			}
		}
		return null;
	}

	public EnvironmentTile GetTileAt(int x, int y) {
		if (x < 0 || y < 0 || x > m_Width-1 || y > m_Height-1) {
			return null;
		}
		
		// This equals x*Width + y, which matches Draw's x-major order because the grid is square;
		// in a 10-wide grid, (2,3) gives 2*9+3+2 = 23.
		return m_EnvironmentTiles[x*(m_Width-1)+y+x];
	}

	public List<EnvironmentTile> GetNeighbouringTiles(int x, int y) {
		List<EnvironmentTile> results = new List<EnvironmentTile>();
		
		// There are always four entries, (x,y-1), (x+1,y), (x,y+1) and (x-1,y), with null for
		// cells off the grid, so position encodes direction; at (0,0) the result is null, (1,0),
		// (0,1), null.
		results.Add(y>0?GetTileAt(x,y-1):null);
		results.Add(x<m_Width-1?GetTileAt(x+1, y):null);
		results.Add(y<m_Height-1?GetTileAt(x, y+1):null);
		results.Add(x>0?GetTileAt(x-1, y):null);
		
		return results;
	}
}
