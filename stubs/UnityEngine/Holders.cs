// Plain stand-in for the Unity engine (not Unity itself): renderers, materials, meshes, text,
// lights, audio, animators and particles hold what the code sets and reads. Nothing is drawn
// or heard; missing art is a blank placeholder.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object { }

	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture : Object
	{
		public TextureWrapMode wrapMode = TextureWrapMode.Clamp;
	}

	public class RenderTexture : Texture { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Shader shader;
		readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

		public Material() { }
		public Material(Material source)
		{
			name = source.name; color = source.color; mainTexture = source.mainTexture; shader = source.shader;
			foreach (KeyValuePair<string, object> p in source.m_Properties) m_Properties[p.Key] = p.Value;
		}
		internal override Object CloneObject() { return new Material(this); }

		public void SetFloat(string property, float value) { m_Properties[property] = value; }
		public float GetFloat(string property) { object v; return m_Properties.TryGetValue(property, out v) ? (float)v : 0f; }
		public void SetTexture(string property, Texture value) { m_Properties[property] = value; }
		public Texture GetTexture(string property) { object v; return m_Properties.TryGetValue(property, out v) ? (Texture)v : null; }
	}

	/// <summary>A renderer's materials: material and materials give this renderer its own copies, as Unity does.</summary>
	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material[] m_Materials = { new Material() };
		bool m_Instanced;
		public int sortingOrder;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		/// <summary>
		/// Unity sets isVisible only when some camera renders the renderer, but this stub counts
		/// any enabled renderer on an active object as visible.
		/// </summary>
		public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }
		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
		}
		public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = (Material[])value.Clone(); m_Instanced = false; } }
		public Material material { get { return materials.Length > 0 ? m_Materials[0] : null; } set { sharedMaterial = value; } }
		public Material[] materials
		{
			get
			{
				if (!m_Instanced)
				{
					for (int i = 0; i < m_Materials.Length; i++) if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]);
					m_Instanced = true;
				}
				return (Material[])m_Materials.Clone();
			}
			set { m_Materials = (Material[])value.Clone(); }
		}
	}

	public class MeshRenderer : Renderer { }

	/// <summary>Only uvs are kept: nothing is drawn.</summary>
	public class Mesh : Object
	{
		Vector2[] m_Uv = new Vector2[0];
		static Mesh s_Cube;

		public Vector2[] uv { get { return (Vector2[])m_Uv.Clone(); } set { m_Uv = (Vector2[])value.Clone(); } }
		internal override Object CloneObject() { Mesh m = new Mesh(); m.m_Uv = (Vector2[])m_Uv.Clone(); return m; }

		/// <summary>The built-in cube: 24 vertices, four a face, each face's uvs spanning 0..1.</summary>
		internal static Mesh Cube()
		{
			if (s_Cube != null) return s_Cube;
			s_Cube = new Mesh { name = "Cube" };
			int[] faces = { 0, 1, 2, 3, 10, 11, 6, 7, 8, 9, 4, 5, 12, 14, 15, 13, 16, 18, 19, 17, 20, 22, 23, 21 };
			Vector2[] corners = { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
			Vector2[] uv = new Vector2[24];
			for (int i = 0; i < 24; i++) uv[faces[i]] = corners[i % 4];
			s_Cube.m_Uv = uv;
			return s_Cube;
		}
	}

	public class MeshFilter : Component
	{
		[SerializeField] Mesh m_Mesh;
		bool m_Instanced;

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; m_Instanced = false; } }
		/// <summary>This filter's own copy of the mesh, made on first use.</summary>
		public Mesh mesh
		{
			get
			{
				if (!m_Instanced && m_Mesh != null) { m_Mesh = (Mesh)m_Mesh.CloneObject(); m_Instanced = true; }
				return m_Mesh;
			}
			set { m_Mesh = value; m_Instanced = true; }
		}
	}

	public class TextMesh : Component { public string text = ""; }

	public class TextAsset : Object
	{
		[SerializeField] string m_Text = "";
		public TextAsset() { }
		public TextAsset(string text) { m_Text = text; }
		public string text { get { return m_Text; } }
		public override string ToString() { return m_Text; }
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public Color color = Color.white;
	}

	public class AudioClip : Object { }

	/// <summary>Plays nothing; remembers what it was told to play.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		/// <summary>What was last played, and when (scaled time).</summary>
		public AudioClip lastPlayed;
		public float lastPlayTime;

		public void Play() { Played(clip); }
		public void PlayOneShot(AudioClip c) { Played(c); }
		/// <summary>
		/// The volumeScale argument is ignored in this stub, whereas Unity scales the shot's volume
		/// by it.
		/// </summary>
		public void PlayOneShot(AudioClip c, float volumeScale) { Played(c); }
		void Played(AudioClip c) { lastPlayed = c; lastPlayTime = Time.time; }
	}

	public struct AnimatorStateInfo
	{
		internal string m_Name;
		public bool IsName(string name) { return m_Name == name; }
	}

	/// <summary>Remembers the state it was told to play or cross-fade to, and the triggers set.</summary>
	public class Animator : Behaviour
	{
		string m_State = "";
		public readonly List<string> Triggers = new List<string>();

		public string CurrentState { get { return m_State; } }
		public void Play(string state) { m_State = state; }
		public void Play(string state, int layer) { m_State = state; }
		public void Play(string state, int layer, float normalizedTime) { m_State = state; }
		/// <summary>
		/// The state changes at once here and transitionDuration is ignored, whereas Unity blends
		/// into the state over that time.
		/// </summary>
		public void CrossFade(string state, float transitionDuration) { m_State = state; }
		public void SetTrigger(string name) { Triggers.Add(name); }
		/// <summary>
		/// The layer is ignored in this stub. IsName matches only the exact name given to Play or
		/// CrossFade, not the layer-qualified path that Unity also accepts.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { m_Name = m_State }; }
	}

	public class ParticleEmitter : Component { }

	public class ParticleRenderer : Renderer { }

	public static class RenderSettings
	{
		public static bool fog;
		public static float fogDensity = 0.01f;
		public static Color fogColor = Color.gray;
	}
}
