/*
 * Two enums, one for the item kinds a tile can hold and one for material kinds. Their orders
 * differ, so equal names have different integer values, e.g. FLOOR is 18 as an item but 0 as a
 * material.
 */
using UnityEngine;

public class EnvironmentEnums : MonoBehaviour {

	public enum eItemType {
		NONE,
		TREASURE,
		BOSS,
		ENTRANCE,
		EXIT,
		WALL,
		DOOR,
		TRAP_DOOR,
		SPIKES,
		SPIKES_TIMED,
		PENDULUM,
		ARCH,
		WATER,
		PROJECTILE,
		CHAINS,
		VOID,
		DOOR_LOCKED,
		KEY,
		FLOOR,
		CEALING
	}

	public enum eMaterialType {
		FLOOR,
		TREASURE,
		BOSS,
		ENTRANCE,
		EXIT,
		WALL,
		DOOR,
		TRAP_DOOR,
		SPIKES,
		PENDULUM,
		WATER,
		CHAINS,
		VOID,
		KEY,
		GENERIC,
		PROJECTILE_TURRET,
		CEALING,
		SHADOW_RECT,
		EXTRA_WALL,
		ARCH
	}
}
