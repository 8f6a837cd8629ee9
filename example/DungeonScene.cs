using System.Collections.Generic;
using UnityEngine;
using Type = EnvironmentEnums.eItemType;

/// <summary>
/// Scene 2, the dungeon: the generator with its tile and item prefabs, the player with both camera
/// rigs, the boss AI, deaths, blink, gaze, the game UI, light and ambience. Item parts are in tile
/// units (tiles are scaled to 3), the player's in world units.
/// </summary>
public static class DungeonScene
{
	const float Eye = 1.8f, Wall = 5f / 3f;
	static Material s_Mat;

	/// <summary>Builds the scene.</summary>
	public static void Build()
	{
		s_Mat = Mat("Dungeon");
		GameObject player = new GameObject("Player");
		player.layer = Layer("Player");
		PlayerController pc = player.AddComponent<PlayerController>();
		PlayerInventory inventory = player.AddComponent<PlayerInventory>();
		CharacterController body = player.AddComponent<CharacterController>();
		body.center = new Vector3(0f, Eye, 0f);
		body.height = 1.2f;
		body.radius = 0.4f;
		Camera normalCam = Host.Add<Camera>("NormalCamera", player.transform);
		normalCam.transform.localPosition = Vector3.up * Eye;
		Cardboard cardboard = Host.Add<Cardboard>("CardboardMain", player.transform);
		CardboardHead head = Host.Add<CardboardHead>("Head", cardboard.transform);
		head.transform.localPosition = Vector3.up * Eye;
		head.gameObject.AddComponent<Camera>();

		StareManager stare = Host.Add<StareManager>("StareManager");
		Host.Set(stare, "m_CursorNormal", Cursor("Cursor", normalCam.transform));
		Host.Set(stare, "m_CursorVR", Cursor("VRCursor", head.transform));
		Host.Set(stare, "m_PlayerInventory", inventory);
		Host.Set(stare, "m_PlayerController", pc);
		Gaze<LookTimerCollisionItem>("StartLookTimer", player.transform, new Vector3(0f, Eye, 4.5f), 0.6f, stare.gameObject, "StartGame", true);

		BlinkEffect blink = Host.Add<BlinkEffect>("BlinkEffect", player.transform);
		blink.transform.localPosition = new Vector3(0f, Eye, 0.4f);
		blink.gameObject.AddComponent<MeshRenderer>().sharedMaterials = new[] { Mat("Blood"), Mat("Blink") };
		blink.playerController = pc;
		blink.DeathTexture = new Texture { name = "Death" };
		blink.BloodTexture = new Texture { name = "Blood" };
		blink.WinTexture = new Texture { name = "Win" };
		blink.DeathRenderer = Host.Add<MeshRenderer>("DeathOverlay", blink.transform);
		Host.Add<DeathTarget>("DeathTarget", player.transform).transform.localPosition = new Vector3(0f, 1.2f, 1.2f);
		ParticleEmitter particles = Host.Add<ParticleEmitter>("SpiralParticleEffect", player.transform);
		particles.gameObject.AddComponent<SpiralParticleEffect>();
		particles.gameObject.AddComponent<ParticleLayer>().renderer = particles.gameObject.AddComponent<ParticleRenderer>();

		BuildUI(head.transform, stare.gameObject);
		BuildGenerator(player, pc, normalCam.gameObject, cardboard.gameObject, stare.gameObject);

		AIManager ai = Host.Add<AIManager>("AIManager");
		Host.Set(ai, "m_Pathfinder", Host.Add<AstarPath>("AstarPath"));
		Host.Set(ai, "m_AITarget", Host.Add<Transform>("AITarget"));
		Host.Set(ai, "m_PlayerController", player.transform);
		Host.Set(ai, "m_Head", head.transform);
		Host.Add<GameBalancing>("GameBalancing");
		Host.Set(Host.Add<DeathManager>("DeathManager"), "m_playerController", pc);
		Light light = Host.Add<Light>("MainLight");
		light.tag = "MainLight";
		FollowObject follow = light.gameObject.AddComponent<FollowObject>();
		follow.toFollow = player.transform;
		follow.offset = Vector3.up * 4f;
		Host.Add<ApplyVIsualSettings>("ApplyVIsualSettings");
		Host.Add<Ambience>("Ambience");
	}

	/// <summary>The UI: flat pause panel and papers on the UI camera, the VR HUD on a view locked under the head.</summary>
	static void BuildUI(Transform head, GameObject stare)
	{
		UIMainGameManager ui = Host.Add<UIMainGameManager>("UIMainGameManager");
		Camera uiCam = Host.Add<Camera>("UICamera", ui.transform);
		uiCam.gameObject.AddComponent<UICamera>();
		GameObject buttons = Host.Child("UIButtons", ui.transform);
		Host.Add<UIButton>("PauseButton", buttons.transform);
		GameObject panel = Host.Child("PausePanelNormal", ui.transform);
		UITexture paperDead = Host.Add<UITexture>("PaperDead", panel.transform);
		foreach (string b in new[] { "ResumeButton", "RestartButton", "ExitButton" }) Host.Add<UIButton>(b, panel.transform);
		panel.transform.Find("ResumeButton").gameObject.AddComponent<DeadRemover>();

		GameObject container = Host.Child("VRHUDContainer", Host.Add<LockView>("VRView", head).transform);
		GameObject content = Host.Child("VRHUDContent", container.transform);
		GameObject panelVR = Host.Child("PausePanelVR", content.transform);
		List<SpriteLookTimer> timers = new List<SpriteLookTimer>
		{
			Gaze<SpriteLookTimer>("RestartLookTimer", panelVR.transform, new Vector3(-0.8f, -0.6f, 2f), 0.5f, stare, "RestartGame"),
			Gaze<SpriteLookTimer>("ExitLookTimer", panelVR.transform, new Vector3(0.8f, -0.6f, 2f), 0.5f, stare, "ExitGame"),
			Gaze<SpriteLookTimer>("CloseLookTimer", panelVR.transform, new Vector3(0f, -1.2f, 2f), 0.5f, stare, "CloseVRMenu"),
		};
		foreach (SpriteLookTimer t in timers) Host.Set(t, "m_FillSprite", Host.Add<UISprite>("Fill", t.transform));
		timers[2].gameObject.AddComponent<DeadRemover>();

		Host.Set(ui, "m_UIRenderTexture", new RenderTexture { name = "UI" });
		Host.Set(ui, "m_camera", uiCam);
		Host.Set(ui, "m_PausePanelNormal", panel);
		Host.Set(ui, "m_PausePanelVR", panelVR);
		Host.Set(ui, "m_UIButtons", buttons);
		Host.Set(ui, "m_VRHUDContainer", container);
		Host.Set(ui, "m_VRHUDContent", content);
		Host.Set(ui, "m_VRHUDAnimator", content.AddComponent<Animator>());
		Host.Set(ui, "m_VRLookTimers", timers);
		Host.Set(ui, "m_PaperPause", Host.Add<UITexture>("PaperPause", panel.transform).gameObject);
		Host.Set(ui, "m_PaperDead", paperDead.gameObject);
		Host.Set(ui, "m_DeadTintObjects", new UIWidget[] { paperDead });
	}

	/// <summary>The generator, its grid with containers, the tile prefab, the item prefabs of theme 0 and the pair colours.</summary>
	static void BuildGenerator(GameObject player, PlayerController pc, GameObject normalCam, GameObject cardboard, GameObject stare)
	{
		EnvironmentGenerator gen = Host.Add<EnvironmentGenerator>("EnvironmentGenerator");
		EnvironmentGrid grid = Host.Add<EnvironmentGrid>("EnvironmentGrid", gen.transform);
		foreach (string c in new[] { "Tiles", "Ceiling", "BorderRight", "BorderLeft", "BorderTop", "BorderBottom" })
			Host.Set(grid, "m_" + c + "Container", Host.Child(c, grid.transform).transform);
		Host.Set(gen, "m_Player", player);
		Host.Set(gen, "m_EnvironmentGrid", grid);
		Host.Set(gen, "m_normalCamera", normalCam);
		Host.Set(gen, "m_cardboardCamera", cardboard);
		Host.Set(gen, "m_PlayerController", pc);
		gen.EnvironmentSerialise = gen.gameObject.AddComponent<EnvironmentSerialisation>();
		gen.ColoursPool = gen.gameObject.AddComponent<ColourPool>();
		Host.Set(gen.ColoursPool, "m_Colours", new List<Color> { Color.red, Color.green, Color.blue, Color.yellow, new Color(0f, 1f, 1f), new Color(1f, 0f, 1f) });

		EnvironmentTile tile = Host.Add<EnvironmentTile>("EnvironmentTile");
		Host.Set(tile, "m_Floor", Cube("Floor", tile.transform, new Vector3(0f, -0.05f, 0f), new Vector3(1f, 0.1f, 1f)));
		Host.Set(tile, "m_BottomFloor", Cube("BottomFloor", tile.transform, new Vector3(0f, -0.5f, 0f), new Vector3(1f, 0.1f, 1f)));
		Host.Set(tile, "m_ItemsContainer", Host.Child("Items", tile.transform));
		ReCalcCubeTexture floor = tile.transform.Find("Floor").gameObject.AddComponent<ReCalcCubeTexture>();
		foreach (string f in new[] { "m_top", "m_bottom" }) Host.Set(floor, f, true);
		gen.EnvironmentTile_prefab = Host.Prefab(tile);

		List<EnvironmentItemsList.EnvironmentItemEntry> items = new List<EnvironmentItemsList.EnvironmentItemEntry>();
		for (Type type = Type.TREASURE; type <= Type.CEALING; type++)
		{
			EnvironmentItem item = MakeItem(type, stare);
			item.Type = type;
			if (item.Object3D == null) item.Object3D = Model("Object3D", item.transform, new Vector3(0f, 0.15f, 0f), Vector3.one * 0.3f);
			items.Add(new EnvironmentItemsList.EnvironmentItemEntry { type = type, theme = 0, environmentItem = Host.Prefab(item) });
		}
		gen.EnvironmentItems = gen.gameObject.AddComponent<EnvironmentItemsList>();
		gen.EnvironmentItems.environmentItemsList = items.ToArray();
	}

	/// <summary>The prefab of one item type: its class, parts, colliders and floor flags.</summary>
	static EnvironmentItem MakeItem(Type type, GameObject stare)
	{
		GameObject go = new GameObject(type.ToString());
		Transform t = go.transform;
		switch (type)
		{
			case Type.TREASURE:
				go.AddComponent<Animator>();
				Gaze<LookTimerCollisionItem>("TreasureLookTimer", t, new Vector3(0f, 0.1f, 0f), 0.3f, stare, "AddTreasureToInventory", true);
				return go.AddComponent<EnvironmentItem>();
			case Type.BOSS: return Boss(go);
			case Type.WALL:
				EnvironmentItem wall = go.AddComponent<EnvironmentItem>();
				wall.excludeFromAINavMesh = true;
				wall.Object3D = Model("Object3D", t, new Vector3(0f, Wall / 2f, 0f), new Vector3(1f, Wall, 1f), true);
				ReCalcCubeTexture retile = wall.Object3D.gameObject.AddComponent<ReCalcCubeTexture>();
				foreach (string f in new[] { "m_front", "m_back", "m_left", "m_right" }) Host.Set(retile, f, true);
				return wall;
			case Type.DOOR:
			case Type.DOOR_LOCKED:
				go.AddComponent<Animator>();
				EnvironmentItemRotatable door = go.AddComponent<EnvironmentItemRotatable>();
				foreach (float x in new[] { -0.25f, 0.25f })
					Cube(x < 0 ? "PanelLeft" : "PanelRight", t, new Vector3(x, 0.4f, 0f), new Vector3(0.5f, 0.8f, 0.05f), true).layer = Layer("DoorPanel");
				if (type == Type.DOOR_LOCKED) door.SecondaryObject3D = Model("Lock", t, new Vector3(0f, 0.4f, 0.05f), Vector3.one * 0.1f);
				else
				{
					Host.Set(Trigger(door, "DoorTrigger").AddComponent<EnvironmentItemDoorTrigger>(), "m_doorItem", door);
				}
				return door;
			case Type.PENDULUM:
				EnvironmentItemPendulum pendulum = go.AddComponent<EnvironmentItemPendulum>();
				string[] heads = { "Left", "Middle", "Right" };
				for (int i = 0; i < 3; i++)
				{
					BoxCollider blade = Host.Add<BoxCollider>("Head" + heads[i], t);
					blade.transform.localPosition = new Vector3(0f, Wall, (i - 1) * 0.3f);
					blade.center = new Vector3(0f, -1.1f, 0f);
					blade.size = new Vector3(0.5f, 0.1f, 0.05f);
					blade.gameObject.AddComponent<EnvironmentItemPendulumHead>();
					Host.Set(pendulum, "m_PendulumHead" + heads[i], blade.gameObject);
				}
				return pendulum;
			case Type.CHAINS:
				EnvironmentItemChains chains = go.AddComponent<EnvironmentItemChains>();
				for (int i = 1; i <= 3; i++)
					Host.Set(chains, "m_Chain0" + i, Cube("Chain0" + i, t, new Vector3((i - 2) * 0.2f, Wall - 0.4f, 0f), new Vector3(0.05f, 0.8f, 0.05f), true));
				return chains;
			case Type.KEY:
				go.AddComponent<Animator>();
				EnvironmentItem key = go.AddComponent<EnvironmentItem>();
				key.SecondaryObject3D = Model("Gem", t, new Vector3(0f, 0.35f, 0f), Vector3.one * 0.1f);
				return key;
			case Type.PROJECTILE:
				EnvironmentItemRotatable turret = go.AddComponent<EnvironmentItemRotatable>();
				Trigger(turret, "ProjectileCollider").layer = Layer("ProjectileColliders");
				return turret;
			case Type.ENTRANCE:
				return go.AddComponent<EnvironmentItemRotatable>();
			case Type.EXIT:
				EnvironmentItemRotatable exit = go.AddComponent<EnvironmentItemRotatable>();
				Trigger(exit, "ExitTrigger");
				return exit;
			case Type.ARCH: return go.AddComponent<EnvironmentItemEdged>();
			case Type.CEALING:
				EnvironmentItem ceiling = go.AddComponent<EnvironmentItem>();
				ceiling.Object3D = Model("Object3D", t, Vector3.zero, new Vector3(1f, 0.05f, 1f));
				return ceiling;
		}
		EnvironmentItem plain = go.AddComponent<EnvironmentItem>();
		plain.removeFloor = type == Type.TRAP_DOOR || type == Type.WATER || type == Type.VOID;
		plain.removeBottomFloor = type == Type.VOID;
		if (type == Type.SPIKES || type == Type.SPIKES_TIMED || type == Type.TRAP_DOOR) Trigger(plain, "Trigger");
		return plain;
	}

	/// <summary>An item's trigger: a collider only, over its tile, that the player or the boss walks into.</summary>
	static GameObject Trigger(EnvironmentItem item, string name)
	{
		BoxCollider trigger = Host.Add<BoxCollider>(name, item.transform);
		trigger.isTrigger = true;
		trigger.center = new Vector3(0f, 0.5f, 0f);
		item.Trigger = trigger.gameObject;
		return item.Trigger;
	}

	/// <summary>The boss prefab: AI path, sound, animation, bob and body on the root; model with its Animator, and shadow.</summary>
	static EnvironmentItem Boss(GameObject go)
	{
		go.layer = Layer("Boss");
		EnvironmentItemBoss boss = go.AddComponent<EnvironmentItemBoss>();
		AIPath path = go.AddComponent<AIPath>();
		Host.Set(boss, "m_AIPath", path);
		go.AddComponent<BossSoundController>();
		go.AddComponent<AudioSource>().clip = new AudioClip { name = "BossSteps" };
		CharacterController body = go.AddComponent<CharacterController>();
		body.center = new Vector3(0f, 0.3f, 0f);
		body.radius = 0.15f;
		body.height = 0.6f;
		boss.Object3D = Model("Model", go.transform, new Vector3(0f, 0.3f, 0f), new Vector3(0.25f, 0.6f, 0.25f));
		boss.Object3D.gameObject.layer = go.layer;
		boss.Object3D.gameObject.AddComponent<Animator>();
		go.AddComponent<Bob>().target = boss.Object3D.transform;
		BossAnimationController anim = go.AddComponent<BossAnimationController>();
		anim.AttackShader = new Shader { name = "Attack" };
		anim.Shadow = Host.Child("Shadow", go.transform, Vector3.up * 0.01f);
		anim.Shadow.layer = go.layer;
		anim.Shadow.AddComponent<MeshRenderer>();
		anim.Shadow.AddComponent<MeshLayer>();
		anim.Shadow.AddComponent<FixRotation>();
		return boss;
	}

	/// <summary>A gaze target on its layer: T fires method on target after the look time; optionally highlighted.</summary>
	static T Gaze<T>(string name, Transform parent, Vector3 pos, float size, GameObject target, string method, bool highlight = false) where T : LookTimerCollisionItem
	{
		GameObject go = Cube(name, parent, pos, Vector3.one * size, true);
		go.layer = Layer("LookTimerCollisionObjects");
		T item = go.AddComponent<T>();
		Host.Set(item, "m_Target", target);
		Host.Set(item, "m_Method", method);
		if (highlight) Host.Set(item, "m_Highlighter", Host.Set(go.AddComponent<Highlighter>(), "m_materialType", MapEnums.eMaterialType.GENERIC));
		return item;
	}

	/// <summary>A gaze cursor in front of a camera.</summary>
	static Transform Cursor(string name, Transform cam)
	{
		MeshRenderer cursor = Host.Add<MeshRenderer>(name, cam);
		cursor.transform.localPosition = Vector3.forward;
		cursor.gameObject.AddComponent<MeshLayer>();
		return cursor.transform;
	}

	/// <summary>A cube part marked as an item's 3D object.</summary>
	static EnvironmentItem3D Model(string name, Transform parent, Vector3 pos, Vector3 scale, bool solid = false)
	{
		return Cube(name, parent, pos, scale, solid).AddComponent<EnvironmentItem3D>();
	}

	/// <summary>A textured cube; only solid ones keep their box collider.</summary>
	static GameObject Cube(string name, Transform parent, Vector3 pos, Vector3 scale, bool solid = false)
	{
		GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
		go.name = name;
		go.transform.SetParent(parent, false);
		go.transform.localPosition = pos;
		go.transform.localScale = scale;
		go.renderer.sharedMaterial = s_Mat;
		if (!solid) Object.DestroyImmediate(go.GetComponent<BoxCollider>());
		return go;
	}

	static Material Mat(string name) { return new Material { name = name, mainTexture = new Texture { name = name } }; }
	static int Layer(string name) { return LayerMask.NameToLayer(name); }
}
