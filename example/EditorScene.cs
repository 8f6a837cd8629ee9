using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using T = MapEnums.eItemType;

/// <summary>
/// Scene 1, the map editor: the editor's managers, its grid centred on the camera, the tile and item
/// prefabs, prices, the UI with its menus and popups, the shop and ads.
/// </summary>
public static class EditorScene
{
	/// <summary>Per item type from TREASURE on: name, kind (0 plain, 1 rotatable, 2 edged), flags
	/// (r removes the floor, f floor collider, a on the map's edge, p permanent, s pair colour,
	/// o part hidden by water, n animated).</summary>
	static readonly string[] Items = { "Treasure,0,fp", "Boss,0,p", "Entrance,1,ap", "Exit,1,ap", "Wall,2,o", "Door,1,",
		"Trap Door,0,r", "Spikes,0,f", "Timed Spikes,0,fn", "Pendulum,1,n", "Arch,2,o", "Water,0,r", "Fireball Turret,1,",
		"Chains,1,", "Void,0,r", "Locked Door,1,s", "Key,0,fs" };
	/// <summary>Prices of MapEnums.ePriceType from WALL to BOSS_ABILITY_BAR.</summary>
	static readonly float[] Prices = { 5, 10, 20, 15, 20, 40, 10, 15, 35, 10, 15, 30, 10, 200, 400, 25 };
	const string Edged = " WALL ARCH ", Floor = " SPIKES SPIKES_TIMED WATER TRAP_DOOR ";

	/// <summary>Builds the editor scene; the grid is centred on the camera's reset position, where the centre lines of both views meet it.</summary>
	public static void Build()
	{
		LayerMask gridMask = 1 << Host.GridLayer;
		Camera cam = Host.Add<Camera>("Camera");
		cam.orthographic = true;
		cam.nearClipPlane = -20f;

		MapEditorManager editor = Host.Add<MapEditorManager>("MapEditorManager");
		Transform et = editor.transform;
		MapGrid grid = Host.Add<MapGrid>("MapGrid", et);
		Host.Set(editor, "m_MapGrid", grid);
		Host.Set(editor, "camera", cam);
		Host.Set(editor, "m_GridCollisionLayerMask", gridMask);
		editor.MapTile_prefab = TilePrefab();
		editor.MapItems = Host.Add<MapItemsList>("MapItemsList", et);
		editor.MapItems.mapItemsList = new MapItemsList.MapItemEntry[Items.Length];
		for (int i = 0; i < Items.Length; i++)
			editor.MapItems.mapItemsList[i] = new MapItemsList.MapItemEntry { type = (T)(i + 1), mapItem = ItemPrefab((T)(i + 1)) };
		editor.MapPrices = Host.Add<MapPriceList>("MapPriceList", et);
		editor.MapPrices.mapPriceList = new MapPriceList.MapPriceEntry[Prices.Length];
		for (int i = 0; i < Prices.Length; i++)
			editor.MapPrices.mapPriceList[i] = new MapPriceList.MapPriceEntry { type = (MapEnums.ePriceType)(i + 1), price = Prices[i] };
		editor.MapSerialise = Host.Add<MapSerialisation>("MapSerialisation", et);
		editor.ColoursPool = Host.Add<ColourPool>("ColourPool", et);
		Host.Set(editor.ColoursPool, "m_Colours", new List<Color> { Color.red, Color.green, Color.blue, Color.yellow, new Color(0f, 1f, 1f, 1f), new Color(1f, 0f, 1f, 1f) });

		CameraEditorManager camManager = Host.Add<CameraEditorManager>("CameraEditorManager");
		Host.Set(camManager, "m_cameraZoomMin", 2f);
		Host.Set(camManager, "m_cameraZoomMax_10x10", 7f);
		Host.Set(camManager, "m_cameraZoomMax_20x20", 12f);
		Host.Set(camManager, "m_cameraZoomMax_30x30", 17f);
		Host.Set(camManager, "m_GridCollisionLayerMask", gridMask);
		Host.Set(camManager, "camera", cam);
		Host.Add<CurrencyEditorManager>("CurrencyEditorManager");
		Host.Add<AdManager>("AdManager");
		BuildUI();
	}

	/// <summary>The tile prefab: floor with its highlighter, items container, and the two grid colliders two levels below the tile.</summary>
	static MapTile TilePrefab()
	{
		MapTile tile = Host.Add<MapTile>("MapTile");
		GameObject floor = Host.Child("Floor", tile.transform);
		floor.AddComponent<MeshRenderer>();
		Highlighter lit = floor.AddComponent<Highlighter>();
		Host.Set(lit, "m_HighlightColour", Color.white);
		Transform colliders = Host.Child("Colliders", tile.transform).transform;
		Host.Set(tile, "m_Floor", floor);
		Host.Set(tile, "m_FloorHighlighter", lit);
		Host.Set(tile, "m_ItemsContainer", Host.Child("Items", tile.transform));
		Host.Set(tile, "m_EmptyCollider", Box("EmptyCollider", colliders, new Vector3(1f, 0.2f, 1f), Vector3.zero));
		Host.Set(tile, "m_ItemCollider", Box("ItemCollider", colliders, new Vector3(1f, 0.5f, 1f), new Vector3(0f, 0.25f, 0f)));
		return Host.Prefab(tile);
	}

	static GameObject Box(string name, Transform parent, Vector3 size, Vector3 center)
	{
		BoxCollider box = Host.Add<BoxCollider>(name, parent);
		box.size = size;
		box.center = center;
		box.gameObject.layer = Host.GridLayer;
		return box.gameObject;
	}

	/// <summary>The prefab of one item type, from the Items table, with its highlighter and the types it shares a tile with.</summary>
	static MapItem ItemPrefab(T type)
	{
		string[] d = Items[(int)type - 1].Split(',');
		GameObject go = new GameObject(type.ToString());
		MapItem item = (MapItem)go.AddComponent(d[1] == "2" ? typeof(MapItemEdged) : d[1] == "1" ? typeof(MapItemRotatable) : typeof(MapItem));
		item.Type = type;
		item.Name = d[0];
		Enum.TryParse(type.ToString(), out item.PriceType);
		item.removeFloor = d[2].Contains("r");
		item.useFloorCollider = d[2].Contains("f");
		item.anchoredToEdgeOfMap = d[2].Contains("a");
		item.isPermanent = d[2].Contains("p");
		GameObject model = Host.Child("Model", go.transform, new Vector3(d[1] == "2" ? 0.45f : 0f, 0.5f, 0f));
		model.AddComponent<MeshRenderer>();
		if (d[2].Contains("s")) (item.SecondaryObject = Host.Child("PairColour", model.transform)).AddComponent<MeshRenderer>();
		if (d[2].Contains("o")) (item.ToRemoveIfOverlapExists = Host.Child("Base", go.transform)).AddComponent<MeshRenderer>();
		if (d[2].Contains("n"))
		{
			go.AddComponent<Animator>();
			Host.Set(item, "m_DefaultAnimation", "Idle");
		}
		item.highlighter = go.AddComponent<Highlighter>();
		string material = type == T.DOOR_LOCKED ? "DOOR" : type == T.SPIKES_TIMED ? "SPIKES" : type == T.PROJECTILE ? "PROJECTILE_TURRET" : type.ToString();
		Host.Set(item.highlighter, "m_materialType", Enum.Parse(typeof(MapEnums.eMaterialType), material));
		Host.Set(item.highlighter, "m_Animated", true);
		List<T> with = new List<T>();
		for (int i = 1; i <= Items.Length; i++) if (Coexist(type, (T)i) || Coexist((T)i, type)) with.Add((T)i);
		Host.Set(item, "m_CoexistsWith", with);
		Utils.SetLayerRecursively(go, Host.GridItemLayer);
		return Host.Prefab(item);
	}

	/// <summary>Edged items share a tile with each other, the treasure, boss, chains, key and floor traps; keys with floor traps.</summary>
	static bool Coexist(T a, T b)
	{
		return In(a, Edged) && In(b, Edged + Floor + " TREASURE BOSS KEY CHAINS ") || a == T.KEY && In(b, Floor);
	}

	static bool In(T t, string list) { return list.Contains(" " + t + " "); }

	/// <summary>Children of owner named after the fields (without "m_"), each set into its field.</summary>
	static void Fields<C>(Component owner, Transform parent, params string[] fields) where C : Component
	{
		foreach (string f in fields) Host.Set(owner, f, Host.Add<C>(f.StartsWith("m_") ? f.Substring(2) : f, parent));
	}

	static void Buttons(Transform parent, params string[] names)
	{
		foreach (string n in names) Host.Add<UIButton>(n, parent);
	}

	/// <summary>The UI under UIEditorManager: labels, buttons, menus and popups; the shop beside it.</summary>
	static void BuildUI()
	{
		UIEditorManager ui = Host.Add<UIEditorManager>("UIEditorManager");
		Transform u = ui.transform;
		Fields<UILabel>(ui, u, "m_InfoLabel", "m_CoinsLabel");
		Fields<UIButton>(ui, u, "m_ClearButton");
		foreach (string b in new[] { "Delete", "Rotate", "Move" }) Host.Set(ui, "m_" + b + "Button", Host.Add<UIButton>(b + "Button", u).gameObject);
		for (int i = 0; i < Items.Length; i++) if (!Items[i].EndsWith("p") && (T)(i + 1) != T.KEY) Host.Add<UIButton>((T)(i + 1) + "Button", u);
		Buttons(u, "MenuButton", "SettingsButton", "BossButton", "ShopButton", "PlayButton", "CameraViewButton", "ResetViewButton");

		InfoPopup info = Host.Add<InfoPopup>("InfoPopup", u);
		Fields<UIButton>(info, info.transform, "YesButton", "NoButton");
		Fields<UILabel>(info, info.transform, "BodyText");
		Host.Set(ui, "m_InfoPopup", info);

		EditorMenu menu = Host.Add<EditorMenu>("EditorMenu", u);
		Transform main = Host.Child("EditorMenuButtons", menu.transform).transform, sizes = Host.Child("NewMapButtons", menu.transform).transform;
		Host.Set(menu, "EditorMenuButtons", main.gameObject);
		Host.Set(menu, "NewMapButtons", sizes.gameObject);
		Fields<UIButton>(menu, main, "NewMapButton", "SaveMapButton", "ExitButton");
		Buttons(main, "LoadMapButton", "CloseButton");
		Fields<UIButton>(menu, sizes, "Grid_10x10Button", "Grid_20x20Button", "Grid_30x30Button");
		Fields<UILabel>(menu, sizes, "Grid_20x20PriceLabel", "Grid_30x30PriceLabel");
		Host.Set(ui, "m_EditorMenu", menu);

		SettingsMenu settings = Host.Add<SettingsMenu>("SettingsMenu", u);
		Fields<UIButton>(settings, settings.transform, "Grid_20x20Button", "Grid_30x30Button");
		Fields<UILabel>(settings, settings.transform, "Grid_20x20PriceLabel", "Grid_30x30PriceLabel");
		Host.Set(ui, "m_SettingsMenu", settings);

		PlayModeSelection play = Host.Add<PlayModeSelection>("PlayModeSelection", u);
		Fields<UIButton>(play, play.transform, "VRButton", "NormalButton");

		BossPropertiesPopup boss = Host.Add<BossPropertiesPopup>("BossPropertiesPopup", u);
		foreach (string ability in new[] { "Stamina", "Observation", "Noise" })
		{
			List<AbilityBar> bars = new List<AbilityBar>();
			for (int i = 1; i <= 8; i++)
			{
				AbilityBar bar = Host.Add<AbilityBar>(ability + "Bar" + i, boss.transform);
				bar.Button = bar.gameObject.AddComponent<UIButton>();
				Host.Set(bar, "m_Sprite", bar.gameObject.AddComponent<UISprite>());
				Host.Set(bar, "m_OnSpriteName", "bar_on");
				Host.Set(bar, "m_OffSpriteName", "bar_off");
				Host.Set(bar, "m_DisabledSpriteName", "bar_disabled");
				bars.Add(bar);
			}
			Host.Set(boss, "m_" + ability + "Bars", bars);
		}
		Fields<UILabel>(boss, boss.transform, "m_CoinsLeft", "m_BarCost");
		Fields<UISprite>(boss, boss.transform, "m_BoosLevelSprite");
		Buttons(boss.transform, "AcceptButton", "UpgradeButton", "CloseButton");
		Host.Set(ui, "m_BossPropertiesPopup", boss);

		MapSlots slots = Host.Add<MapSlots>("MapSlots", u);
		MapSlotItem slot = Host.Add<MapSlotItem>("MapSlotItem");
		Host.Set(slot, "m_ItemButton", slot.gameObject.AddComponent<UIButton>());
		Host.Set(slot, "m_ItemLabel", Host.Add<UILabel>("Label", slot.transform));
		Host.Set(slots, "m_MapSlotItem_prefab", Host.Prefab(slot));
		Host.Set(slots, "m_ItemsTable", Host.Add<UITable>("UITable", slots.transform));
		Host.Set(ui, "m_MapSlots", slots);

		ShopPopup shopPopup = Host.Add<ShopPopup>("ShopPopup", u);
		Host.Set(ui, "m_ShopPopup", shopPopup);
		string data = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "StoreData.txt"));
		Host.Add<ShopManager>("ShopManager").StoreData = new TextAsset(data);
		int packs = 0, levels = 0;
		foreach (string line in data.Split('\n'))
		{
			string[] p = line.Trim().Split(',');
			bool coins = p[2] != "0";
			ShopItem item = Host.Add<ShopItem>(coins ? "CoinsPack0" + ++packs : "LevelButton" + ++levels, shopPopup.transform);
			item.id = p[1];
			Host.Add<UILabel>("PriceText", item.transform);
			UIButton button = item.gameObject.AddComponent<UIButton>();
			if (coins) Host.Set(shopPopup, "CoinsPack0" + packs + "Button", button);
			else item.gameObject.AddComponent<LevelButton>().level = levels;
		}
		UIButton ad = Host.Add<UIButton>("WatchAdButton", shopPopup.transform);
		ad.gameObject.AddComponent<MonitorAds>();
		if (packs < 3) Host.Set(shopPopup, "CoinsPack03Button", ad);
		Buttons(shopPopup.transform, "RestoreButton", "CloseButton");

		TooltipController tip = Host.Add<TooltipController>("TooltipController", u);
		tip.tex = Host.Add<UITexture>("Texture", tip.transform);
		tip.bg = Host.Add<UISprite>("Background", tip.transform);
	}
}
