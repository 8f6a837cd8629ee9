// Plain stand-in for the Unity engine (not Unity itself): box colliders, raycasts, trigger and
// contact messages for the moving bodies (character controllers), and cameras' rays.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool isTrigger;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		protected virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		protected virtual Vector3 LocalSize { get { return Vector3.one; } }

		/// <summary>The world box around the collider's box as placed by its transform.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 c = LocalCenter, e = LocalSize * 0.5f;
				Bounds b = new Bounds(transform.TransformPoint(c), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
				return b;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		protected override Vector3 LocalCenter { get { return center; } }
		protected override Vector3 LocalSize { get { return size; } }
	}

	/// <summary>A moving body: an upright box of its radius and height.</summary>
	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		protected override Vector3 LocalCenter { get { return center; } }
		protected override Vector3 LocalSize { get { return new Vector3(radius * 2f, height, radius * 2f); } }
		public void Move(Vector3 motion) { transform.position += motion; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		static readonly HashSet<KeyValuePair<Collider, Collider>> s_Touching = new HashSet<KeyValuePair<Collider, Collider>>();

		/// <summary>Nothing to do: bodies here do not push each other.</summary>
		public static void IgnoreLayerCollision(int a, int b, bool ignore = true) { }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
		}

		/// <summary>The nearest of RaycastAll's hits.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			foreach (RaycastHit h in RaycastAll(ray.origin, ray.direction, maxDistance, layerMask))
				if (hit.collider == null || h.distance <= hit.distance) hit = h;
			return hit.collider != null;
		}

		/// <summary>Every enabled collider of an active object in the mask along the ray; boxes the ray starts inside are not hit.</summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			Ray ray = new Ray(origin, direction);
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Engine.Colliders())
			{
				Bounds b = c.bounds;
				float d;
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && !b.Contains(origin) && b.IntersectRay(ray, out d) && d <= maxDistance)
					hits.Add(new RaycastHit { collider = c, point = ray.GetPoint(d), distance = d });
			}
			return hits.ToArray();
		}

		/// <summary>
		/// Each frame: a character controller overlapping a trigger sends OnTriggerEnter / Exit to
		/// both objects, and one overlapping a solid collider sends OnCollisionStay to both.
		/// </summary>
		internal static void Step()
		{
			List<Collider> all = new List<Collider>(Engine.Colliders());
			if (!all.Exists(c => c is CharacterController) && s_Touching.Count == 0) return;
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			foreach (Collider body in all)
			{
				if (!(body is CharacterController)) continue;
				Bounds bb = body.bounds;
				foreach (Collider other in all)
				{
					if (other == body || other.gameObject == body.gameObject || !bb.Intersects(other.bounds)) continue;
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(body, other);
					if (other.isTrigger || body.isTrigger)
					{
						now.Add(pair);
						if (!s_Touching.Contains(pair)) Send(body, other, "OnTriggerEnter", false);
					}
					else Send(body, other, "OnCollisionStay", true);
				}
			}
			foreach (KeyValuePair<Collider, Collider> pair in s_Touching)
				if (!now.Contains(pair) && pair.Key && pair.Value) Send(pair.Key, pair.Value, "OnTriggerExit", false);
			s_Touching.Clear();
			s_Touching.UnionWith(now);
		}

		static void Send(Collider a, Collider b, string message, bool collision)
		{
			foreach (Component c in a.gameObject.m_Components.ToArray())
				if (c is MonoBehaviour) Engine.Call(c, message, collision ? (object)new Collision { collider = b } : b);
			foreach (Component c in b.gameObject.m_Components.ToArray())
				if (c is MonoBehaviour) Engine.Call(c, message, collision ? (object)new Collision { collider = a } : a);
		}

		internal static void Reset() { s_Touching.Clear(); }
	}

	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public Color backgroundColor = Color.black;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public RenderTexture targetTexture;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>The ray through a screen pixel (origin bottom left), orthographic or perspective.</summary>
		public Ray ScreenPointToRay(Vector3 p)
		{
			float x = p.x / Screen.width * 2f - 1f, y = p.y / Screen.height * 2f - 1f;
			Transform t = transform;
			if (orthographic)
				return new Ray(t.position + t.forward * nearClipPlane + t.right * (x * orthographicSize * aspect) + t.up * (y * orthographicSize), t.forward);
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Ray(t.position, t.forward + t.right * (x * h * aspect) + t.up * (y * h));
		}
	}
}
