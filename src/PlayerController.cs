using UnityEngine;

/// <summary>
/// On the player: where it starts, which tile it stands on and faces, walking a tile per tap,
/// walking onto traps and the exit, turning to the attacking boss and dying.
/// </summary>
public class PlayerController : MonoBehaviour
{
	/// <summary>
	/// Set by AIManager every frame from the boss's position.
	/// </summary>
	public Vector3 BossPosition;

	public bool IsDead { get; private set; }

	/// <summary>
	/// How loud a step is to the boss (AIManager.SetSound).
	/// </summary>
	[SerializeField] private float m_StepVolume = 1f;

	private EnvironmentTile m_StartTile;
	private bool m_IsFacingBoss;

	/// <summary>
	/// Records the tile the game starts on and turns the player to the given yaw in degrees; the
	/// player waits one tile behind it, outside the entrance, at its own height.
	/// </summary>
	public void SetStartPosition(EnvironmentTile tile, float yaw)
	{
		m_StartTile = tile;
		transform.rotation = Quaternion.Euler(0, yaw, 0);
		Vector3 outside = tile.transform.position - transform.forward * EnvironmentGenerator.Instance.TileScaler;
		outside.y = transform.position.y;
		transform.position = outside;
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
	/// The view's facing: the head in cardboard mode, the player otherwise.
	/// </summary>
	private Transform View
	{
		get { return GameManager.Instance.CardboardMode ? Cardboard.SDK.GetComponentInChildren<CardboardHead>().transform : transform; }
	}

	/// <summary>
	/// A tap (mouse button 0) once the game has started walks the player to the tile it faces, under
	/// a blink; not while dead, blinking or in a menu, nor off the grid or through a solid collider.
	/// </summary>
	private void Update()
	{
		if (!GameManager.Instance.hasGameStarted || IsDead || !Input.GetMouseButtonDown(0))
			return;
		BlinkEffect blink = FindObjectOfType<BlinkEffect>();
		if (blink.Blinking || Time.timeScale == 0 || UIMainGameManager.Instance.isMenuVROpen)
			return;

		int x, y;
		GetGridIndsFaceDir(out x, out y);
		EnvironmentTile tile = EnvironmentGenerator.Instance.GetTileAt(x, y);
		if (tile == null)
			return;

		Vector3 target = tile.transform.position;
		target.y = transform.position.y;
		Vector3 step = target - transform.position;
		// Walls, border walls and door panels block; triggers, the gaze layer and the player don't.
		int mask = ~(1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("LookTimerCollisionObjects"));
		foreach (RaycastHit hit in Physics.RaycastAll(transform.position + Vector3.up, step, step.magnitude, mask))
			if (!hit.collider.isTrigger)
				return;

		blink.Blink();
		// The blink covers the view fully at one second, half way through this move.
		LeanTween.move(gameObject, target, 1.0f).setDelay(0.5f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(Stepped);
	}

	/// <summary>
	/// After a step the boss's graph is marked around the player and the boss may hear it.
	/// </summary>
	private void Stepped()
	{
		AIManager.Instance.UpdatePlayerPosition();
		AIManager.Instance.SetSound(m_StepVolume);
	}

	/// <summary>
	/// Walking into an item's trigger: traps kill, the exit wins.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		foreach (EnvironmentItem item in FindObjectsOfType<EnvironmentItem>())
		{
			if (item.Trigger != other.gameObject)
				continue;

			switch (item.Type)
			{
				case EnvironmentEnums.eItemType.SPIKES:
				case EnvironmentEnums.eItemType.SPIKES_TIMED:
					DeathManager.Instance.DeathBySpikes();
					break;
				case EnvironmentEnums.eItemType.TRAP_DOOR:
					DeathManager.Instance.DeathByTrapDoor(item.transform);
					break;
				case EnvironmentEnums.eItemType.PROJECTILE:
					DeathManager.Instance.DeathByFireball();
					break;
				case EnvironmentEnums.eItemType.EXIT:
					DeathManager.Instance.Win(item.transform);
					break;
			}
		}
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
	/// The cell next to the current tile along the world axis nearest the view's forward; it can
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
		Vector3 forward = View.forward;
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
