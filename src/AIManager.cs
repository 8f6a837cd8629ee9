/*
 * Drives the boss enemy's AI: a three-state machine (PONDER, LISTEN, HUNTKILL) picks where the
 * boss heads, and the boss's A* path follows the AI target transform. Each frame, Update pushes
 * the boss back if it is too close, runs the state timer in UpdateDecision, then measures distance
 * and view angles in UpdateTracking, and finally tells the player controller whether an attack is
 * possible. A one-second repeating call moves the target to a random open tile while pondering, or
 * to the tile the player faces while hunting. Noises reported through SetSound can pull the boss
 * into LISTEN at any time. The grid size and boss properties must be set by
 * UpdatePathfinderGridSize and ScanPathfinder before targets are picked.
 */
using System;
using Pathfinding;
using UnityEngine;

public class AIManager : Singleton<AIManager>
{

    public enum AI_STATE
    {
        HUNTKILL,
        PONDER,
        LISTEN,
    }

    /// <summary>
    /// A* graph that is resized and scanned once the level loads.
    /// </summary>
    [SerializeField] private AstarPath m_Pathfinder;
    /// <summary>
    /// Destination the boss's path follows; every Target* method moves it.
    /// </summary>
    [SerializeField] private Transform m_AITarget;
    [SerializeField] private Transform m_PlayerController;
    /// <summary>
    /// Replaces the player transform in Cardboard mode, so distances and angles are measured from
    /// the VR head.
    /// </summary>
    [SerializeField] private Transform m_Head;

    public bool HasReachedTarget;
    public bool CanAttack;
    public bool IsBlocked;
    public bool IsVisible;
    public AI_STATE State;
    private EnvironmentItemBoss m_Boss;
    private PlayerController m_PlayerController_pc;
    public Vector2 LastSoundTile;
    public float LastVolume;
    /// <summary>
    /// Grid dimensions stored by UpdatePathfinderGridSize, used as the exclusive upper bounds when
    /// picking random tiles.
    /// </summary>
    private int m_gridWidth;
    private int m_gridHeight;
    /// <summary>
    /// Seconds left in the current state; UpdateDecision counts it down and changes state once it
    /// is no longer above zero.
    /// </summary>
    public float m_StateTimer;


    /// <summary>
    /// Flat distance between boss and player, refreshed by UpdateTracking.
    /// </summary>
    public float mag1;
    private float angle1;
    private float angle2;
    private BlinkEffect blinkEffect;
    private float defTurningSpeed;
    private Vector3 BossLastGoodPosition;
    private int bossViewlayerMask;
    /// <summary>
    /// Filled in by ScanPathfinder; Start uses its stamina and noise values.
    /// </summary>
    private MapSerialisation.BossProperties bossProperties;


    /// <summary>
    /// Distance at which a noise fades to nothing; ScanPathfinder raises it with the boss's
    /// observation value.
    /// </summary>
    private float CanHearLimit = 21;
    public bool CanHear;

    public bool IsCanSeePlayer;

    private void Awake()
    {
        // Starts one second after load and repeats every second for the object's lifetime.
        InvokeRepeating("inv_RepositionAITarget", 1, 1);
    }

    private void Start()
    {
        // The boss ponders for its first five seconds.
        m_StateTimer = 5;
        State = AI_STATE.PONDER;
        m_Boss = FindObjectOfType<EnvironmentItemBoss>();
        m_PlayerController_pc = m_PlayerController.GetComponent<PlayerController>();
        blinkEffect = FindObjectOfType<BlinkEffect>();
        defTurningSpeed = m_Boss.GetAIPath().turningSpeed;
        // Every layer except Boss, so the sight raycast is not stopped by the boss's own
        // colliders.
        bossViewlayerMask = ~(1 << LayerMask.NameToLayer("Boss"));
        if (GameManager.Instance.CardboardMode)
        {
            m_PlayerController = m_Head;
        }

        Debug.Log(m_Boss);

        // Stamina scales speed from 1 to 5; a stamina of 4 gives Lerp(1, 5, 0.5) = 3. Higher noise
        // makes the boss's sound quieter.
        m_Boss.GetAIPath().speed = Mathf.Lerp(1, 5, bossProperties.stamina / 8f);
        m_Boss.GetAIPath().GetComponent<BossSoundController>().Volume = Mathf.Lerp(1, 0.01f, bossProperties.noise / 8f);

        SFX.I.Play2DFrom(SFX.I.UIPressPlay, .3f);

    }

    private void ForceBossAwayFromPlayer()
    {
        // mag1 comes from the previous frame, since Update runs this before UpdateTracking. Inside
        // 3.5 units the boss is moved back along its forward by twice the distance: at 3 units it
        // goes back 6.
        if (mag1 < 3.5)
        {
            m_Boss.transform.position -= m_Boss.transform.forward * mag1 * 2;
        }
    }


    private void UpdateTracking()
    {
        var diff1 = m_Boss.transform.position - m_PlayerController.position;
        var p1 = m_Boss.transform.position;
        var f1 = m_Boss.transform.forward;
        var p2 = m_PlayerController.position;
        var f2 = m_PlayerController.forward;
        // Positions and directions are flattened to the ground plane, so height differences do not
        // change the angles.
        p1.y = p2.y = 1;
        diff1.y = f1.y = f2.y = 0;
        mag1 = diff1.magnitude;
        // 0 when the boss faces the player head on, because its forward then points opposite diff1
        // (boss minus player).
        angle1 = (180 - Vector3.Angle(diff1, f1));
        // 0 when the player looks straight at the boss.
        angle2 = Vector3.Angle(diff1, f2);
        Vector3 dir1 = f1;
        Vector3 dir2 = f2;


        Debug.DrawRay(p1, dir1 * 10, Color.red);
        Debug.DrawRay(p2, dir2 * 10, Color.blue);

        RaycastHit hit;
        // Starts one unit behind the boss so a collider right at its front still counts; the ray
        // reaches 10 units along its forward.
        IsBlocked = Physics.Raycast(p1 - dir1, dir1, out hit, 10, bossViewlayerMask);
        IsVisible = m_Boss.Object3D.GetComponentInChildren<Renderer>().isVisible;
        // Sight range is twice AttackDistance: 16 units at the default of 8.
        IsCanSeePlayer = angle1 > -10 && angle1 < Singleton<GameBalancing>.Instance.MaxViewAngle && mag1 < Singleton<GameBalancing>.Instance.AttackDistance * 2;

        m_PlayerController_pc.BossPosition = m_Boss.transform.position;
        // Requires the boss to face the player and the player to face the boss, each within
        // MaxViewAngle, inside AttackDistance, with no blocking collider, not during a blink, and
        // with the boss's renderer visible.
        CanAttack = angle1 > -10
            && !m_PlayerController_pc.IsDead && !IsBlocked && !blinkEffect.Blinking
            && angle1 < Singleton<GameBalancing>.Instance.MaxViewAngle
            && angle2 > -10
            && angle2 < Singleton<GameBalancing>.Instance.MaxViewAngle
            && mag1 < Singleton<GameBalancing>.Instance.AttackDistance
            && IsVisible;

        HasReachedTarget = m_Boss.GetAIPath().TargetReached;
    }

    private void BossAttack()
    {
        if (CanAttack)
        {
            // Adding deltaTime cancels UpdateDecision's countdown, so HUNTKILL does not run out
            // while an attack is possible.
            m_StateTimer += Time.deltaTime;
            
        }
        // Path turning is switched off while attacking or at the target, so the path does not undo
        // the manual turn below.
        m_Boss.GetAIPath().turningSpeed = CanAttack || m_Boss.GetAIPath().TargetReached ? 0 : defTurningSpeed;

        var rotationSpeed = 5;
        if (CanAttack || m_Boss.GetAIPath().TargetReached)
        {
            // Stop the boss and make it face the player.
            Vector3 target = m_PlayerController.position;
            target.y = 0;
            Quaternion lookRotation = Quaternion.LookRotation(target - m_Boss.transform.position);
            m_Boss.transform.rotation = Quaternion.Slerp(m_Boss.transform.rotation, lookRotation, rotationSpeed * Time.deltaTime);
        }
    }

    private void UpdateDecision()
    {

        m_StateTimer -= Time.deltaTime;
        if (m_StateTimer > 0)
        {
            return;
        }

        // When the timer runs out, PONDER moves to LISTEN at the last sound, LISTEN returns to
        // PONDER with a quarter turning speed, and HUNTKILL drops to LISTEN with normal turning,
        // each for three seconds.
        switch (State)
        {
            case AI_STATE.LISTEN:
                m_Boss.GetAIPath().turningSpeed = defTurningSpeed / 4;
                State = AI_STATE.PONDER;
                m_StateTimer = 3;
                break;
            case AI_STATE.HUNTKILL:
                State = AI_STATE.LISTEN;
                m_Boss.GetAIPath().turningSpeed = defTurningSpeed;
                m_StateTimer = 3;

                break;
            case AI_STATE.PONDER:
                TargetLastSound();
                State = AI_STATE.LISTEN;
                m_StateTimer = 3;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }


    private void Update()
    {
        ForceBossAwayFromPlayer();

        UpdateDecision();
        UpdateTracking();
        switch (State)
        {
            case AI_STATE.LISTEN:
                // Only LISTEN can enter HUNTKILL, which starts with seven seconds.
                if (IsCanSeePlayer)
                {
                    State = AI_STATE.HUNTKILL;
                    m_StateTimer = 7;
                }
                break;
            case AI_STATE.HUNTKILL:
                BossAttack();
                break;
            case AI_STATE.PONDER:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }


        m_PlayerController_pc.Attack(CanAttack);
    }

    private void inv_RepositionAITarget()
    {
        switch (State)
        {
            case AI_STATE.LISTEN:
                // LISTEN keeps the target that TargetLastSound placed.
                break;
            case AI_STATE.HUNTKILL:
                TargetPlayerGaze();
                break;
            case AI_STATE.PONDER:
                TargetRandomTile();
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
	

	public void UpdatePlayerPosition()
	{
		// Puts tag 1 back on the area last tagged, then tags a BoundsSize box around the player
		// with 2.
		UpdateGraphs(1, bounds);

		bounds = new Bounds(m_PlayerController.position, BoundsSize);
		UpdateGraphs(2, bounds);
	}
    public Vector3 BoundsSize = new Vector3(7, 7, 7);
    private Bounds bounds;

	public void UpdateGraphs(int tag, Bounds b)
	{
		GraphUpdateObject guo = new GraphUpdateObject(b);
		guo.modifyTag = true;
		guo.setTag = tag;
		// Only node tags change; the graph is not rescanned for obstacles.
		guo.updatePhysics = false;
		AstarPath.active.UpdateGraphs(guo);
	}


	public void UpdatePathfinderGridSize(int x, int y, float size)
	{
		m_gridWidth = x;
		m_gridHeight = y;
		GridGraph gg = m_Pathfinder.graphs[0] as GridGraph;
		gg.width = x;
		gg.depth = y;
		gg.nodeSize = size;
		// Recomputes the graph's extent from the new width, depth and node size; must run before
		// ScanPathfinder.
		gg.UpdateSizeFromWidthDepth();
	}

	public void ScanPathfinder()
	{
	    bossProperties = EnvironmentGenerator.Instance.GetBossProperties();

	    // Observation from 0 to 8 sets the hearing limit from 21 to 70; a value of 4 gives 45.5.
	    CanHearLimit = Mathf.Lerp(21, 70, bossProperties.observation / 8f);
	    Debug.Log("Can Hear limit :: " + CanHearLimit);

        m_Pathfinder.Scan();
		// Entrances and locked doors are marked blocked for the AI after the scan.
		foreach (EnvironmentItem item in FindObjectsOfType<EnvironmentItem>())
		{
			switch (item.Type)
			{
				case EnvironmentEnums.eItemType.ENTRANCE:
				case EnvironmentEnums.eItemType.DOOR_LOCKED:
                    item.SetAIBlocked(true);
					break;
			}
		}


	}

	public Transform GetAITarget()
	{
		return m_AITarget;
	}




    private void TargetPlayerGaze()
    {
        int x = (int)EnvironmentGenerator.Instance.GetPlayerTile().TileRef.x;
        int y = (int)EnvironmentGenerator.Instance.GetPlayerTile().TileRef.y;

		m_PlayerController_pc.GetGridIndsFaceDir(out x, out y);



        EnvironmentTile tile = EnvironmentGenerator.Instance.GetTileAt(x, y);
        // With no tile in that direction, a random open tile is used.
        if (tile == null)
        {
            tile = TargetRandomTile();
        }

        m_AITarget.position = tile.transform.position;
    }

    /// <summary>
    /// The player has made a noise, the boss will use this to randomly target an
    /// adjacent tile near the player.
    /// </summary>
    public void SetSound(float volume )
    {

		// Refreshes mag1, since noises can arrive outside Update.
		UpdateTracking();
		// Volume falls linearly with distance. At 7 units with a limit of 21, cf is 0.667, so a
		// noise at volume 0.6 is heard at 0.4; at or beyond the limit it is 0 and ignored.
		var cf = 1f - (mag1 / CanHearLimit);

		cf = Mathf.Clamp01(cf);

		var finalVolume = cf * volume;


        Debug.Log("Sound volume::" + volume + " distance cf  " + cf +" final:: " + finalVolume);


        if (finalVolume > 0)
	    {
		    CanHear = true;


            Debug.Log("Heard Player!!");

	        LastVolume = finalVolume;

            LastSoundTile = EnvironmentGenerator.Instance.GetPlayerTile().TileRef;
            TargetLastSound();
            State = AI_STATE.LISTEN;
            // Listening to a fresh sound lasts ten seconds.
            m_StateTimer = 10;
        }
    }

    private EnvironmentTile TargetLastSound()
    {
        EnvironmentTile tile = null;


        // Louder sounds give a tighter search: volume 0 allows 3 tiles around, 0.5 gives 1.5 (cast
        // to 1), and 1 gives the exact tile.
        float adjacent =  Mathf.Lerp(3, 0, LastVolume);



        // Retries until the random pick lands on an existing tile.
        while (tile == null)
        {
            var x = (int)LastSoundTile.x;
            var y = (int)LastSoundTile.y;
            tile = EnvironmentGenerator.Instance.GetRandomTileAround(x , y, (int) adjacent);
        }

        m_AITarget.position = tile.transform.position;

        return tile;
    }



    /// <summary>
    /// Just grabs a tile and travels to that one
    /// </summary>
    private EnvironmentTile TargetRandomTile()
    {
        EnvironmentTile tile = null;
        // Redraws until it gets a tile that has no wall, void or projectile item and is not the
        // player's tile.
        while (tile == null
               || tile.GetItemOfType(EnvironmentEnums.eItemType.WALL)
               || tile.GetItemOfType(EnvironmentEnums.eItemType.VOID)
               || tile.GetItemOfType(EnvironmentEnums.eItemType.PROJECTILE)
               || tile == EnvironmentGenerator.Instance.GetPlayerTile())
        {
            int x = UnityEngine.Random.Range(0, m_gridWidth);
            int y = UnityEngine.Random.Range(0, m_gridHeight);
            tile = EnvironmentGenerator.Instance.GetTileAt(x, y);
        }

        m_AITarget.position = tile.transform.position;

        return tile;
    }
}
