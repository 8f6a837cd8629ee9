using UnityEngine;

public class MapEnums : MonoBehaviour {

	/// <summary>
	/// Same numbers as EnvironmentEnums.eItemType up to KEY: saved maps store the numbers and the
	/// game reads them back as EnvironmentEnums.
	/// </summary>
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
		KEY
	}

	public enum eGridSize {
		TEN,
		TWENTY,
		THIRTY
	}

	/// <summary>
	/// Same values as EnvironmentEnums.eMaterialType; like there, not to be cast to eItemType.
	/// </summary>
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

	/// <summary>
	/// Keys of MapPriceList: one per priced item, the grid-size surcharges and one boss ability bar.
	/// NONE always costs 0.
	/// </summary>
	public enum ePriceType {
		NONE,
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
		GRID_20x20,
		GRID_30x30,
		BOSS_ABILITY_BAR
	}

	public enum eMessageType {
		NOT_ENOUGH_COINS,
		DELETE_DEPENDANCY,
		BOSS_UPGRADE_REQUIRED
	}

	public enum eCameraView {
		SIDE,
		TOP
	}
}
