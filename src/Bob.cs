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

	/// <summary>
	/// World height swings between 0.315 and 0.945 (0.63 ± 0.315) on a 2π-second cycle; Dead
	/// restores the starting local position.
	/// </summary>
	void LateUpdate() {
		if (Dead) {
			target.localPosition = startPos;
			return;
		}

		var angle = Mathf.Cos(Time.time * swaySpeed);
		angle *=  baseSwayAmount;
		
		Vector3 rot = target.position;
		rot.y = baseSwayAmount * 2f + angle;
		target.position = rot;


	}

	void OnDestroy() {
		target.position = startPos;
	}
}
