/*
 * Holds inspector-tuned values for projectiles, spikes, pendulums and the boss, grouped under
 * headers.
 */
using UnityEngine;

public class GameBalancing : Singleton<GameBalancing>
{

    [Header("Projectile")]
    public float ProjectileSpeed = 5;
    public float ProjectileFrequencyMin = 2;
    public float ProjectileFrequencyMax = 4;

    [Header("Spikes")]
    public float SpikesMoveDownSpeed = 10;
    public float SpikesMoveUpSpeed = 0.5f;

    [Header("Timed Spikes")]
    public float SpikesFallFrequencyMin = 3;
    public float SpikesFallFrequencyMax = 6;
    public float SpikesWaitMin = 3;
    public float SpikesWaitMax = 6;

    [Header("Pendulum")]
    public float PendulumMoveSpeed = 5;
    public float PendulumFallFrequencyMin = 3;
    public float PendulumFallFrequencyMax = 6;
    public float PendulumWaitMin = 3;
    public float PendulumWaitMax = 6;



    [Header("Boss")]
    public float MaxViewAngle = 35;
    public float MaxViewDistance = 10;
    /// <summary>
    /// AIManager allows attacks within this range and sight within twice it.
    /// </summary>
    public float AttackDistance = 8;

}
