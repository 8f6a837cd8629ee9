using UnityEngine;

/// <summary>
/// Marker only; BlinkEffect finds it at Start.
/// </summary>
public class SpiralParticleEffect : MonoBehaviour {

}
