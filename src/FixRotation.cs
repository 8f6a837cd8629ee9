/*
 * Reapplies, in every LateUpdate, the world rotation captured in Awake.
 */
using UnityEngine;

public class FixRotation : MonoBehaviour {

	private Quaternion  rotation;
	void Awake() {
		rotation = transform.rotation;
	}
	void LateUpdate() {
		transform.rotation =  rotation;
	}
}
