using UnityEngine;

/// <summary>
/// On the player: where it starts, which tile it stands on and faces, turning to the attacking
/// boss and dying.
/// </summary>
public class PlayerController : MonoBehaviour
{
	/// <summary>
	/// Set by AIManager every frame from the boss's position.
	/// </summary>
	public Vector3 BossPosition;

	public bool IsDead { get; private set; }

	private EnvironmentTile m_StartTile;
	private bool m_IsFacingBoss;

	/// <summary>
	/// Records the tile the game starts on and turns the player to the given yaw in degrees.
	/// </summary>
	public void SetStartPosition(EnvironmentTile tile, float yaw)
	{
		m_StartTile = tile;
		transform.rotation = Quaternion.Euler(0, yaw, 0);
	}

	/// <summary>
	/// Walks the player onto the start tile over one second, keeping its height; the game counts as
	/// started from this call, so a second call does nothing.
	/// </summary>
	public void MoveToStartingPosition()
	{
		if (GameManager.Instance.hasGameStarted)
			return;

		GameManager.Instance.hasGameStarted = true;
		Vector3 target = m_StartTile.transform.position;
		target.y = transform.position.y;
		LeanTween.move(gameObject, target, 1.0f).setEase(LeanTweenType.easeInOutQuad);
	}

	/// <summary>
	/// The play tile nearest the player, found from tile (0,0)'s position and the tile step (+x per
	/// column, -z per row); outside the grid the nearest edge tile. Null before the grid exists.
	/// </summary>
	public EnvironmentTile GetCurrentTile()
	{
		EnvironmentGenerator generator = EnvironmentGenerator.Instance;
		EnvironmentTile origin = generator.GetTileAt(0, 0);
		if (origin == null)
			return null;

		Vector3 offset = transform.position - origin.transform.position;
		int last = generator.GetGridSize() - 1;
		int x = Mathf.Clamp(Mathf.RoundToInt(offset.x / generator.TileScaler), 0, last);
		int y = Mathf.Clamp(Mathf.RoundToInt(-offset.z / generator.TileScaler), 0, last);
		return generator.GetTileAt(x, y);
	}

	/// <summary>
	/// The cell next to the current tile along the world axis nearest the player's forward; it can
	/// fall outside the grid. (-1, -1) when there is no current tile.
	/// </summary>
	public void GetGridIndsFaceDir(out int x, out int y)
	{
		EnvironmentTile tile = GetCurrentTile();
		if (tile == null)
		{
			x = y = -1;
			return;
		}

		x = (int)tile.TileRef.x;
		y = (int)tile.TileRef.y;
		Vector3 forward = transform.forward;
		if (Mathf.Abs(forward.x) >= Mathf.Abs(forward.z))
			x += forward.x >= 0 ? 1 : -1;
		else
			y += forward.z >= 0 ? -1 : 1;	// rows run toward -z
	}

	/// <summary>
	/// When the boss starts being able to attack, the player turns to face it over half a second.
	/// </summary>
	public void Attack(bool canAttack)
	{
		if (!canAttack)
		{
			m_IsFacingBoss = false;
			return;
		}
		if (m_IsFacingBoss || IsDead)
			return;

		m_IsFacingBoss = true;
		Quaternion from = transform.rotation;
		LeanTween.value(gameObject, 0f, 1f, 0.5f).setOnUpdate((float val) => {
			Vector3 toBoss = BossPosition - transform.position;
			toBoss.y = 0;
			if (toBoss.sqrMagnitude > 0)
				transform.rotation = Quaternion.Slerp(from, Quaternion.LookRotation(toBoss), val);
		}).setEase(LeanTweenType.easeOutQuad);
	}

	public void Die()
	{
		IsDead = true;
		UIMainGameManager.Instance.ShowMenu();
	}
}
