/*
 * Empty behaviour; EnvironmentItem holds instances of it and recolours their renderer.
 */
using UnityEngine;

public class EnvironmentItem3D : MonoBehaviour
{

	public void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
}
