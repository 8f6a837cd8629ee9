/*
 * Sets the assigned ParticleRenderer's sortingOrder to layer once, at Start.
 */
using UnityEngine;

public class ParticleLayer : MonoBehaviour {
	public ParticleRenderer renderer;
	public int layer = 8;

	void Start () {
		renderer.sortingOrder = layer;
	}
}
