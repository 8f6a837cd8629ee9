/*
 * Bobs the target up and down each LateUpdate using a cosine of time; while Dead is set, it holds
 * the target at its starting local position instead.
 */
using UnityEngine;

public class Bob : MonoBehaviour {

	public Transform target;

	Vector3 startPos;
	public bool Dead;

	// Use this for initialization
	void Start () {
		Dead = false;
		startPos = target.localPosition;
	}
	
	float swaySpeed = 1f;
	float baseSwayAmount = 0.315f;

	void LateUpdate() {
		if (Dead) {
			target.localPosition = startPos;
			return;
		}

		var sway = Mathf.Cos(Time.time * swaySpeed);
		sway *=  baseSwayAmount;
		
		Vector3 pos = target.position;
		// World height is set outright as 0.63 + 0.315·cos(t), so it swings between 0.315 and
		// 0.945.
		pos.y = baseSwayAmount * 2f + sway;
		target.position = pos;


	}

	void OnDestroy() {
		target.position = startPos;
	}
}
