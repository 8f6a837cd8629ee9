/*
 * Copies layer into the MeshRenderer's sortingOrder every frame, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MeshLayer : MonoBehaviour {
	MeshRenderer renderer;
	public int layer = 10;

	void Awake () {
		renderer = GetComponent<MeshRenderer>();
	}


	void Update() {
		renderer.sortingOrder = layer;
	}
}
