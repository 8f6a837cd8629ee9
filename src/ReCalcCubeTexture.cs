/*
 * Makes a cube's texture tile in proportion to the object's scale instead of stretching. Start
 * seeds currentScale with one, so only a non-unit scale triggers work. reCalcCubeTexture does
 * nothing while the scale is unchanged, restores the built-in cube mesh at unit scale, and
 * otherwise rewrites the UVs of the faces selected by the serialized flags.
 */
using UnityEngine;

public class ReCalcCubeTexture : MonoBehaviour {
	
	[SerializeField] bool m_front = false;
	[SerializeField] bool m_back = false;
	[SerializeField] bool m_left = false;
	[SerializeField] bool m_right = false;
	[SerializeField] bool m_top = false;
	[SerializeField] bool m_bottom = false;
	
	Vector3 currentScale = new Vector3();
	
	void Start () {
		currentScale = Vector3.one;
		reCalcCubeTexture();
	}
	
	public void reCalcCubeTexture () {
		if (currentScale != transform.localScale) {
			currentScale = transform.localScale;
			if (currentScale == Vector3.one) 
			{
				// Copies a temporary primitive's shared cube mesh back in, discarding earlier UV
				// edits.
				GameObject temp = GameObject.CreatePrimitive (PrimitiveType.Cube);
				DestroyImmediate (GetComponent<MeshFilter>());
				gameObject.AddComponent <MeshFilter>();
				GetComponent<MeshFilter>().sharedMesh = temp.GetComponent<MeshFilter>().sharedMesh;
				DestroyImmediate (temp);
			
			} 
			else 
			{
				float xS = currentScale.x;
				float zS = currentScale.z;
				float yS = currentScale.y;
				float xO = 0f;
				float zO = 0f;
				float yO = 0f;
				
				// Reading mesh gives this object its own mesh instance, so UV edits leave other
				// cubes untouched.
				Mesh m = GetComponent<MeshFilter>().mesh;
				Vector2[] uv = m.uv;
				
				// Each face gets a rectangle in scale units, so scale (3,2,1) gives front UVs
				// (0,0) to (3,2): three repeats across, two up.
				if (m_front) {
					uv[2] = new Vector2 (xO, yS + yO);
					uv[3] = new Vector2 (xS + xO, yS + yO);
					uv[0] = new Vector2 (xO, yO);
					uv[1] = new Vector2 (xS + xO, yO);
				}
				
				if (m_back) {
					uv[6] = new Vector2 (xO, yS + yO);
					uv[7] = new Vector2 (xS + xO, yS + yO);
					uv[10] = new Vector2 (xO, yO);
					uv[11] = new Vector2 (xS + xO, yO);
				} 
				
				if (m_left) {
					uv[19] = new Vector2 (zO, yS + yO);
					uv[17] = new Vector2 (zS + zO, yS + yO);
					uv[16] = new Vector2 (zO, yO);
					uv[18] = new Vector2 (zS + zO, yO);                
				}
				
				if (m_right) {
					uv[23] = new Vector2 (zO, yS + yO);
					uv[21] = new Vector2 (zS + zO, yS + yO);
					uv[20] = new Vector2 (zO, yO);
					uv[22] = new Vector2 (zS + zO, yO);                
				}  
				
				if (m_top) {
					uv[4] = new Vector2 (xO, zS + zO);
					uv[5] = new Vector2 (xS + xO, zS + zO);
					uv[8] = new Vector2 (xO, zO);
					uv[9] =  new Vector2 (xS + xO, zO); 
				} 
				
				if (m_bottom) {
					uv[15] = new Vector2 (xO, zS + zO);
					uv[13] = new Vector2 (xS + xO, zS + zO); 
					uv[12] = new Vector2 (xO, zO);
					uv[14] = new Vector2 (xS + xO, zO);
				}
				
				m.uv = uv;
				m.name = "Cube Instance";
				
				//checking tex wrapType
				if (renderer.sharedMaterial.mainTexture.wrapMode != TextureWrapMode.Repeat) {
					// UVs beyond 1 only tile with Repeat; this changes the shared texture itself.
					renderer.sharedMaterial.mainTexture.wrapMode = TextureWrapMode.Repeat;
				}
			}
		}
	}
}
