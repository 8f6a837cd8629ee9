/*
 * Reports a pendulum death for every physics step a Player-layer object stays touching this head.
 */
using UnityEngine;

public class EnvironmentItemPendulumHead : MonoBehaviour 
{
	private void Start()
	{
	}
	
	private void OnCollisionStay(Collision collision)
	{
		if( collision.gameObject.layer == LayerMask.NameToLayer("Player") )
		{
			Singleton<DeathManager>.Instance.DeathByPendulum();
		}
	}
}
