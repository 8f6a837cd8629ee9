/*
 * Runs the map editor scene. On each level load it reads a map from a share intent, from the
 * editor's string, or from stored data, then rebuilds the grid, its items and the links between
 * paired items. It turns left mouse releases on grid tiles into select, place and move actions.
 * The fields selectedTile, isMovingItem, isPlacingDependency and DependantPairItem carry state
 * between clicks and the public button handlers. Save, play and extend all copy grid items, size
 * and boss abilities into MapSerialise before calling Serialise.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MapEditorManager : Singleton<MapEditorManager> {

    [Serializable]
    public struct BossAbilitiesStruct {
        public int stamina;
        public int observation;
        public int noise;
    }

    /// <summary>
    /// Read from ShopManager on every access; nothing is cached here.
    /// </summary>
    public int BossLevel { get { return ShopManager.PurchasedBossLevel(); } }

    [SerializeField] private MapGrid m_MapGrid;
    [SerializeField] private Camera camera;
    public MapTile MapTile_prefab;
    public MapItemsList MapItems;
    public MapPriceList MapPrices;
    public MapSerialisation MapSerialise;
    public ColourPool ColoursPool;
    /// <summary>
    /// Copied from the stored boss properties in LoadData, set to 1 each in ClearMap, and written
    /// back on save, play and extend.
    /// </summary>
    public BossAbilitiesStruct BossAbilities;

    /// <summary>
    /// Limits the click raycast in Update to these layers, so only grid colliders are hit.
    /// </summary>
    [SerializeField] LayerMask m_GridCollisionLayerMask;
    [NonSerialized] public bool isMovingItem;
    [NonSerialized] public bool isPlacingDependency;
    [NonSerialized] public bool InteractionDisabled;

    GameObject tileToCheckIfSelected;
    /// <summary>
    /// Tile of the last handled click. It is null after a level load, a delete or a reset, and
    /// Rotate, Move, Prompt and Delete return early while it is null.
    /// </summary>
    MapTile selectedTile;
    /// <summary>
    /// Item whose partner is being placed. When the placement is aborted, its Type is restored as
    /// the active palette item.
    /// </summary>
    [NonSerialized] public MapItem DependantPairItem;
    /// <summary>
    /// DeleteSelected sets this back to false once it acts on it. While it is false, deleting a
    /// paired item only shows the confirmation popup.
    /// </summary>
    [NonSerialized] public bool DependantPairDeletionConfirmed;
    /// <summary>
    /// Blocks Update until LoadData has finished once.
    /// </summary>
    bool hasBeenInitialised = false;

    /// <summary>
    /// Pair and selection state is cleared before LoadData, so no references survive from the
    /// previously loaded scene.
    /// </summary>
    void OnLevelWasLoaded(int level) {
        Physics.IgnoreLayerCollision(8, 9);
        Physics.IgnoreLayerCollision(9, 9);

        selectedTile = null;
        DependantPairItem = null;
        DependantPairDeletionConfirmed = false;

        LoadData();

        hasBeenInitialised = true;
    }

    public bool IsMapShared()
    {
        // Shared is stored as an int, and 1 counts as shared.
        return MapSerialise.GetMapProperties().Shared == 1;
    }

    void Update() {
        if (!hasBeenInitialised)
            return;
        // Clicks are dropped while interaction is disabled or a UI button is down, so pressing a
        // button over the grid does not also hit a tile.
        if (MapEditorManager.Instance.InteractionDisabled || UIEditorManager.Instance.UIButtonIsPressed)
            return;

        // Acts on release, not on press.
        if (Input.GetMouseButtonUp(0)) {
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // CheckMouseHit expects the hit object to sit two levels below a MapTile.
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, m_GridCollisionLayerMask)) {
                CheckMouseHit(hit.transform.gameObject);
            }
        }
    }

    /// <summary>
    /// fromPlayerPrefs only matters in the else branch, that is, outside editor mode and with no
    /// share intent.
    /// </summary>
    void LoadData(bool fromPlayerPrefs = true) {
        // Locked for the whole rebuild, and unlocked only after every item and pair has been
        // restored.
        Singleton<CurrencyEditorManager>.Instance.LockWallet = true;
        // A pending share intent replaces MapDataString and forces the string branch below, even
        // outside editor mode.
        if (ShareScoreController.HasIntent) {
            GameManager.Instance.MapDataString = FindObjectOfType<ShareScoreController>().IntentData;
        }
        if (GameManager.Instance.inEditorMode || ShareScoreController.HasIntent) {
            MapSerialise.DeserialiseFromString(GameManager.Instance.MapDataString);
        }
        else {
            MapSerialise.Deserialise(fromPlayerPrefs);
        }
        
        BossAbilities.stamina = MapSerialise.GetBossProperties().stamina;
        BossAbilities.observation = MapSerialise.GetBossProperties().observation;
        BossAbilities.noise = MapSerialise.GetBossProperties().noise;
        
        // The grid must be sized and drawn before items are placed, because GetTileAt looks up
        // tiles that Draw creates.
        m_MapGrid.SetSize(MapSerialise.GetMapProperties().size);
        m_MapGrid.Draw();

        CameraEditorManager.Instance.SetCameraForGridSize(m_MapGrid.Size);
        CameraEditorManager.Instance.ResetCameraView();

        List<MapSerialisation.MapItemInformation> itemInfos = MapSerialise.GetMapItems();
        List<MapItem> itemsToRevisit = new List<MapItem>();
        List<MapSerialisation.MapItemInformation> itemInfosToRevisit = new List<MapSerialisation.MapItemInformation>();

        // The first pass places every item. Linking waits, because a partner may come later in the
        // list and would not yet be on its tile.
        for (int i = 0; i < itemInfos.Count; i++) {
            MapSerialisation.MapItemInformation mapItemInfo = itemInfos[i];

            // Positions are stored as floats and cast down, so (2.0, 3.0) becomes tile (2, 3).
            MapTile mapTile = m_MapGrid.GetTileAt((int)mapItemInfo.position.x, (int)mapItemInfo.position.y);
            MapItem mapItem = mapTile.AddItem(mapItemInfo.type, false);
            
            // Only rotatable items keep a stored rotation.
            if (mapItem is MapItemRotatable)
                (mapItem as MapItemRotatable).SetRotation(mapItemInfo.rotation);

            if (mapItemInfo.dependancyType != MapEnums.eItemType.NONE) {
                itemsToRevisit.Add(mapItem);
                itemInfosToRevisit.Add(mapItemInfo);
            }
        }

        // The second pass links each recorded item as parent to the item of dependancyType found
        // on the tile at dependancyPosition.
        for (int i = 0; i < itemsToRevisit.Count; i++) {
            MapItem mapItem = itemsToRevisit[i];
            MapTile mapTile = m_MapGrid.GetTileAt((int)itemInfosToRevisit[i].dependancyPosition.x, (int)itemInfosToRevisit[i].dependancyPosition.y);
            MapItem dependantMapItem = mapTile.GetItemOfType(itemInfosToRevisit[i].dependancyType, false);

            mapItem.DependentChildMapItem = dependantMapItem;
            dependantMapItem.DependentParentMapItem = mapItem;

            // GetNextColour moves the pool forward, and GetCurrentColour returns that same colour,
            // so both halves of a pair share it and each pair gets the next colour.
            mapItem.UpdateColourOfSecondaryObject(MapEditorManager.Instance.ColoursPool.GetNextColour());
            mapItem.DependentChildMapItem.UpdateColourOfSecondaryObject(MapEditorManager.Instance.ColoursPool.GetCurrentColour());
        }

        Singleton<CurrencyEditorManager>.Instance.LockWallet = false;

        // A just-won game marks the reloaded map as complete.
        if (GameManager.Instance.hasJustWon)
            MapSerialise.SetMapComplete(1);
            
        UIEditorManager.Instance.EnableEditMode();
    }

    /// <summary>
    /// Builds an empty map of the given size. It clears the shared and complete flags, resets boss
    /// abilities and the colour pool, and puts four fixed items in the corners.
    /// </summary>
    public void ClearMap(MapEnums.eGridSize size)
    {
        MapEditorManager.Instance.ColoursPool.Reset();
        MapEditorManager.Instance.MapSerialise.SetMapShared(0);
        MapEditorManager.Instance.MapSerialise.SetMapComplete(0);
        MapEditorManager.Instance.BossAbilities.stamina = 1;
        MapEditorManager.Instance.BossAbilities.observation = 1;
        MapEditorManager.Instance.BossAbilities.noise = 1;

        m_MapGrid.Clear();
        m_MapGrid.SetSize(size);
        m_MapGrid.Draw();

        CameraEditorManager.Instance.SetCameraForGridSize(m_MapGrid.Size);
        CameraEditorManager.Instance.ResetCameraView();

        MapTile mapTile;

        // On an 8 by 6 grid: treasure at (0,0), entrance at (0,5), exit at (7,0) and boss at
        // (7,5).
        mapTile = m_MapGrid.GetTileAt(0, 0);
        mapTile.AddItem(MapEnums.eItemType.TREASURE, false);

        mapTile = m_MapGrid.GetTileAt(0, (int)m_MapGrid.Dimensions.y - 1);
        mapTile.AddItem(MapEnums.eItemType.ENTRANCE, false);

        mapTile = m_MapGrid.GetTileAt((int)m_MapGrid.Dimensions.x - 1, 0);
        mapTile.AddItem(MapEnums.eItemType.EXIT, false);

        mapTile = m_MapGrid.GetTileAt((int)m_MapGrid.Dimensions.x - 1, (int)m_MapGrid.Dimensions.y - 1);
        mapTile.AddItem(MapEnums.eItemType.BOSS, false);

        Debug.Log("CalculateAvailableCoins");
        // Coins are recalculated after the fixed items are in place.
        Singleton<CurrencyEditorManager>.Instance.CalculateAvailableCoins(m_MapGrid.MapTiles, m_MapGrid.Size);

        UIEditorManager.Instance.EnableEditMode();
    }

    /// <summary>
    /// Writes the current items under the new size, clears the grid, and rebuilds through LoadData,
    /// so existing items keep their coordinates in the resized grid.
    /// </summary>
    public void ExtendMap(MapEnums.eGridSize size) {
        MapSerialise.SetMapItems(m_MapGrid.MapTiles);
        MapSerialise.SetMapProperties(size);
        MapSerialise.SetBossProperties(BossAbilities.stamina, BossAbilities.observation, BossAbilities.noise);
        // This is the same false flag that LoadData(false) below passes to Deserialise, when
        // neither editor mode nor a share intent is active.
        MapSerialise.Serialise(false);

        // The pool is reset so that the reload hands out pair colours from the start again.
        MapEditorManager.Instance.ColoursPool.Reset();

        m_MapGrid.Clear();
        LoadData(false);
    }

    public void LoadCurrentMap() {
        MapEditorManager.Instance.ColoursPool.Reset();

        m_MapGrid.Clear();
        
        // Leaving editor mode sends LoadData to Deserialise instead of MapDataString, unless a
        // share intent is pending.
        GameManager.Instance.inEditorMode = false;
        LoadData();
    }

    /// <summary>
    /// Does the same steps as PlayMap, except that it calls Serialise(true) and does not change
    /// scene.
    /// </summary>
    public void SaveCurrentMap() {
        MapSerialise.SetMapItems(m_MapGrid.MapTiles);
        MapSerialise.SetMapProperties(m_MapGrid.Size);
        MapSerialise.SetBossProperties(BossAbilities.stamina, BossAbilities.observation, BossAbilities.noise);
        MapSerialise.Serialise(true);
    }

    public void PlayMap() {
        MapSerialise.SetMapItems(m_MapGrid.MapTiles);
        MapSerialise.SetMapProperties(m_MapGrid.Size);
        MapSerialise.SetBossProperties(BossAbilities.stamina, BossAbilities.observation, BossAbilities.noise);
        MapSerialise.Serialise(false);
        SceneTransitionManager.Instance.LoadScene(2, false, false, true, 0f);
    }

    public MapEnums.eGridSize GetGridSize() {
        return m_MapGrid.Size;
    }

    public Vector2 GetGridDimensions() {
        return m_MapGrid.Dimensions;
    }

    public void ExitEditor() {
        SceneTransitionManager.Instance.LoadScene(3, false, false, true, 0f);
    }

    /// <summary>
    /// A click is handled in one of three ways: it finishes a move, it places the palette item, or
    /// it changes the selection.
    /// </summary>
    void CheckMouseHit(GameObject tileObj) {
        // Clicks that end a pan or zoom gesture are ignored.
        if (CameraEditorManager.Instance.isPanning || CameraEditorManager.Instance.isZooming)
            return;

        MapItem mapItem;

        if (MapEditorManager.Instance.isMovingItem) {
            // The hit collider is a grandchild of its MapTile.
            MapTile tile = tileObj.transform.parent.parent.GetComponent<MapTile>();
            
            // A click outside the available tiles is ignored, and move mode stays on.
            if (m_MapGrid.GetAvailableTiles(selectedTile).Contains(tile)) {
                mapItem = selectedTile.MoveSelectedItemTo(tile);
                selectedTile = tile;
                selectedTile.SelectItem(mapItem);
                m_MapGrid.HighlightAvailableTiles(false, null, MapEnums.eItemType.NONE);
                // The line above cleared all highlights, so while a partner is pending, its valid
                // tiles are highlighted again around the moved item.
                if (MapEditorManager.Instance.isPlacingDependency) {
                    PromptForPlacingDependency(UIEditorManager.Instance.selectedItemType, MapEditorManager.Instance.DependantPairItem);
                }
                MapEditorManager.Instance.isMovingItem = false;
            }
        }
        else {
            selectedTile = tileObj.transform.parent.parent.GetComponent<MapTile>();

            // Placement needs a palette item that this tile accepts, plus enough coins for its
            // price truncated to an int.
            if (UIEditorManager.Instance.selectedItemType != MapEnums.eItemType.NONE && selectedTile.CanAddItem(UIEditorManager.Instance.selectedItemType)) {
                if(CurrencyEditorManager.Instance.AreThereEnoughCoinsFor((int)UIEditorManager.Instance.selectedItemPrice))
                {
                    m_MapGrid.UnselectAll(selectedTile);
                    mapItem = selectedTile.AddItem(UIEditorManager.Instance.selectedItemType, true);
                    selectedTile.SelectItem(mapItem);
                }
                else
                {
                    m_MapGrid.UnselectAll(null);
                    string text = "There are insufficient coins to use this item.\n\nWould you like to buy some more coins?";
                    UIEditorManager.Instance.ShowInfoPopup(text, MapEnums.eMessageType.NOT_ENOUGH_COINS);
                }
            }
            else if (selectedTile.MapItems.Count > 0 && !MapEditorManager.Instance.isPlacingDependency) {

                m_MapGrid.UnselectAll(selectedTile);

                if (UIEditorManager.Instance.selectedItemType == MapEnums.eItemType.NONE) {
                    selectedTile.SelectNextItem();
                    UIEditorManager.Instance.EnableClearButton(selectedTile.SelectedItem() != null);
                }
                else {
                    selectedTile.Unselect();
                }
            }
            else if (!MapEditorManager.Instance.isPlacingDependency) {
                m_MapGrid.UnselectAll(null);
                UIEditorManager.Instance.EnableClearButton(selectedTile.SelectedItem() != null);
            }
        }
    }

    /// <summary>
    /// Rotating ends move mode. Highlights are cleared only when no partner is pending, so the
    /// partner's valid tiles stay visible.
    /// </summary>
    public void RotateSelected() {
        if (selectedTile == null)
            return;
        selectedTile.RotateSelectedItem();
        if (!MapEditorManager.Instance.isPlacingDependency) {
            m_MapGrid.HighlightAvailableTiles(false, null, MapEnums.eItemType.NONE);
        }
        MapEditorManager.Instance.isMovingItem = false;
    }

    public void MoveSelected() {
        if (selectedTile == null)
            return;

        // Clears old highlights first, so that only tiles valid for this move stay lit.
        m_MapGrid.HighlightAvailableTiles(false, null, MapEnums.eItemType.NONE);
        m_MapGrid.HighlightAvailableTiles(true, selectedTile, MapEnums.eItemType.NONE);

        MapEditorManager.Instance.isMovingItem = true;
    }

    public void CancelMoveSelected() {
        MapEditorManager.Instance.isMovingItem = false;
        m_MapGrid.HighlightAvailableTiles(false, null, MapEnums.eItemType.NONE);
    }

    /// <summary>
    /// Highlights the tiles valid for itemType around selectedTile and makes itemType the palette
    /// item. The next valid click then places the partner through the placement branch of
    /// CheckMouseHit.
    /// </summary>
    public void PromptForPlacingDependency(MapEnums.eItemType itemType, MapItem dependantItem) {

        if (selectedTile == null)
            return;

        m_MapGrid.HighlightAvailableTiles(true, selectedTile, itemType);

        UIEditorManager.Instance.SetActiveItem(itemType);
        MapEditorManager.Instance.DependantPairItem = dependantItem;
        MapEditorManager.Instance.isPlacingDependency = true;
    }

    /// <summary>
    /// A paired item needs two calls. The first shows a popup and returns. A call made after
    /// confirmation deletes the partner and then falls through to delete the selected item.
    /// </summary>
    public void DeleteSelected() {
        if (selectedTile == null)
            return;

        MapItem mapItem = selectedTile.SelectedItem();
        if (mapItem.DependentParentMapItem != null || mapItem.DependentChildMapItem != null) {
            if (MapEditorManager.Instance.DependantPairDeletionConfirmed) {
                MapEditorManager.Instance.DependantPairDeletionConfirmed = false;
                MapTile dependantMapTile;
                if (mapItem.DependentParentMapItem != null) {
                    dependantMapTile = m_MapGrid.GetTileAt((int)mapItem.DependentParentMapItem.MapTileRef.x, (int)mapItem.DependentParentMapItem.MapTileRef.y);
                    dependantMapTile.DeleteItem(mapItem.DependentParentMapItem);
                }
                else if (mapItem.DependentChildMapItem != null) {
                    dependantMapTile = m_MapGrid.GetTileAt((int)mapItem.DependentChildMapItem.MapTileRef.x, (int)mapItem.DependentChildMapItem.MapTileRef.y);
                    dependantMapTile.DeleteItem(mapItem.DependentChildMapItem);
                }
                // Gives the pair's colour back to the pool.
                MapEditorManager.Instance.ColoursPool.RepoolLastColour();
                UIEditorManager.Instance.EnableClearButton(false);
            }
            else {
                string text = "By removing this " + mapItem.Name + " the paired ";
                if (mapItem.DependentParentMapItem != null) text += mapItem.DependentParentMapItem.Name;
                else if (mapItem.DependentChildMapItem != null) text += mapItem.DependentChildMapItem.Name;
                text += " will also be removed.\n\nWould you like to remove it?";
                UIEditorManager.Instance.ShowInfoPopup(text, MapEnums.eMessageType.DELETE_DEPENDANCY);
                return;
            }
        }

        selectedTile.DeleteSelectedItem();
        m_MapGrid.UnselectAll(null);
        if (UIEditorManager.Instance.selectedItemType == MapEnums.eItemType.NONE)
            UIEditorManager.Instance.EnableClearButton(false);

        // Clearing selectedTile makes the other handlers return early until a tile is clicked
        // again.
        selectedTile = null;
        MapEditorManager.Instance.isMovingItem = false;

        // Deleting during partner placement aborts it and restores the pending item's type as the
        // active palette item.
        if (MapEditorManager.Instance.isPlacingDependency) {
            UIEditorManager.Instance.SetActiveItem(MapEditorManager.Instance.DependantPairItem.Type);
            MapEditorManager.Instance.DependantPairItem = null;
            MapEditorManager.Instance.isPlacingDependency = false;
            MapEditorManager.Instance.ColoursPool.RepoolLastColour();
        }
    }

    /// <summary>
    /// If a partner is pending, deletes the selected item on selectedTile and undoes the pending
    /// pair. It then clears the selection, highlights and move mode.
    /// </summary>
    public void ResetSelections() {
        if (MapEditorManager.Instance.isPlacingDependency) {
            selectedTile.DeleteSelectedItem();
            UIEditorManager.Instance.SetActiveItem(MapEditorManager.Instance.DependantPairItem.Type);
            MapEditorManager.Instance.DependantPairItem = null;
            MapEditorManager.Instance.isPlacingDependency = false;
            MapEditorManager.Instance.ColoursPool.RepoolLastColour();
        }
        selectedTile = null;
        m_MapGrid.HighlightAvailableTiles(false, null, MapEnums.eItemType.NONE);
        m_MapGrid.UnselectAll(null);
        MapEditorManager.Instance.isMovingItem = false;
    }

    /// <summary>
    /// NONE is ignored. Any other type is passed on to the grid.
    /// </summary>
    public void ResetItemsOfType(MapEnums.eItemType itemType) {
        if (itemType == MapEnums.eItemType.NONE) return;
        m_MapGrid.ResetItemsOfType(itemType);
    }
}
