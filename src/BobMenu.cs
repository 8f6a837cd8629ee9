/*
 * Bobs the target with a small cosine sway set one unit lower than Bob's, and holds it at its
 * starting local position while Dead is set.
 */
using UnityEngine;

public class BobMenu : MonoBehaviour {

	public Transform target;

	Vector3 startPos;
	public bool Dead;
	// Use this for initialization
	void Start () {
		Dead = false;
		startPos = target.localPosition;
	}
	
	float swaySpeed = 1f;
	float baseSwayAmount = 0.0315f;
	

	void LateUpdate() {
		if (Dead) {
			target.localPosition = startPos;
			return;
		}

		var sway = Mathf.Cos(Time.time * swaySpeed);
		sway *=  baseSwayAmount;
		
		Vector3 pos = target.position;
		// World height is -0.937 + 0.0315·cos(t), a range of -0.9685 to -0.9055.
		pos.y = baseSwayAmount * 2f + sway - 1f;
		target.position = pos;
	}

	void OnDestroy() {
		target.position = startPos;
	}
}
