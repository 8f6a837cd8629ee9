/*
 * Each frame while a target is set, places this object at the target's world position plus a fixed
 * offset.
 */
using UnityEngine;

public class FollowObject : MonoBehaviour {
	
	public Transform toFollow;
	
	public Vector3 offset;
	
	void Update () {
	
		if(toFollow != null)
		{
		transform.position = new Vector3 (toFollow.position.x, 
		                                  toFollow.position.y,
		                                  toFollow.position.z);
		transform.position += offset;
		}
		}
	}
