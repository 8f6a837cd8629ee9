/*
 * Empty marker whose transform BlinkEffect.Attack parents the boss's bob target to.
 */
using UnityEngine;

public class DeathTarget : MonoBehaviour {

}
