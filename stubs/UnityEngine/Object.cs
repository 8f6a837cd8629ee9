// Plain stand-in for the Unity engine (not Unity itself): objects, game objects, components and
// the copy that Instantiate makes. The host side (frames, scenes, input) is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[SerializeField] string m_Name = "";
		internal bool m_Destroyed;

		/// <summary>A component's name is its game object's.</summary>
		public string name
		{
			get { Component c = this as Component; return c != null && (object)c.m_GameObject != null ? c.m_GameObject.name : m_Name; }
			set { Component c = this as Component; if (c != null && (object)c.m_GameObject != null) c.m_GameObject.name = value; else m_Name = value; }
		}

		public static implicit operator bool(Object o) { return !IsNull(o); }
		static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// This gives the short type name, as in "Cube (GameObject)", where Unity prints the
		/// namespace-qualified name, as in "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		internal virtual Object CloneObject() { return Cloner.CopyPlain(this); }

		public static Object Instantiate(Object original) { return Cloner.Clone(original); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original); }

		/// <summary>Destroyed at the end of the frame, as Unity does.</summary>
		public static void Destroy(Object obj) { if (obj) Engine.QueueDestroy(obj); }
		public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
			if (go != null) go.transform.root.gameObject.m_Kept = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Engine.FindAll(type)) return o;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type) { return Engine.FindAll(type).ToArray(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindAll(typeof(T)).ConvertAll(o => (T)o).ToArray(); }
	}

	public static class Resources
	{
		/// <summary>Every scene object of the type, active or not.</summary>
		public static T[] FindObjectsOfTypeAll<T>() where T : Object { return Engine.FindAll(typeof(T), true).ConvertAll(o => (T)o).ToArray(); }
	}

	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		[SerializeField] bool m_IsActive = true;
		[SerializeField] int m_Layer;
		[SerializeField] string m_Tag = "Untagged";
		internal bool m_Kept, m_Asset;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			AddInternal(new Transform());
			Engine.Register(this);
		}
		internal GameObject(string name, bool bare) { this.name = name; }

		public Transform transform { get { return (Transform)m_Components[0]; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get { return m_Layer; } set { m_Layer = value; } }
		/// <summary>
		/// The setter accepts any string here, while Unity throws a UnityException when the tag is
		/// not defined in its tag list.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		public bool activeSelf { get { return m_IsActive; } }
		public bool activeInHierarchy
		{
			get { return m_IsActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public void SetActive(bool value)
		{
			if (value == m_IsActive) return;
			bool wasActive = activeInHierarchy;
			m_IsActive = value;
			if (wasActive != activeInHierarchy) Engine.ActiveChanged(this, activeInHierarchy);
		}

		internal void AddInternal(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			AddInternal(c);
			Engine.Added(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return m_Components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray(); }
		public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return transform.GetComponentsInChildren<T>(includeInactive); }

		/// <summary>Calls the method on every behaviour of this object, with the argument or with none.</summary>
		public void SendMessage(string method, object value = null)
		{
			bool found = false;
			foreach (Component c in m_Components.ToArray())
				if (c is MonoBehaviour) found |= Engine.Call(c, method, value);
			if (!found)
				Debug.LogError("SendMessage " + method + " has no receiver on " + name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag no live object carries gives null in this stub, and any tag is accepted; Unity
			// throws a UnityException when the tag is not defined in its tag list.
			foreach (GameObject go in Engine.LiveObjects()) if (go.m_Tag == tag && go.activeInHierarchy) return go;
			return null;
		}

		/// <summary>A unit cube with Unity's 24 vertices and uvs, a renderer and a box collider.</summary>
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			// The type is used only for the object's name: every primitive gets the cube mesh and
			// a BoxCollider here, whereas Unity gives each PrimitiveType its own mesh and a
			// matching collider (a SphereCollider for Sphere, a CapsuleCollider for Capsule and
			// Cylinder, a MeshCollider for Plane and Quad).
			go.AddComponent<MeshFilter>().sharedMesh = Mesh.Cube();
			go.AddComponent<MeshRenderer>();
			go.AddComponent<BoxCollider>();
			return go;
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return transform.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string method, object value = null) { m_GameObject.SendMessage(method, value); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (value == m_Enabled) return;
				m_Enabled = value;
				Engine.EnabledChanged(this);
			}
		}
		public bool isActiveAndEnabled { get { return m_Enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started, m_OnEnableCalled;

		public void Invoke(string method, float time) { Engine.AddInvoke(this, method, time, -1f); }
		public void InvokeRepeating(string method, float time, float repeatRate) { Engine.AddInvoke(this, method, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string method) { Engine.CancelInvoke(this, method); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string method)
		{
			MethodInfo m = Engine.FindMethod(GetType(), method);
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { null }));
		}

		public static void print(object message) { Debug.Log(message); }
	}

	/// <summary>Position, rotation and scale in a parent-child hierarchy.</summary>
	public class Transform : Component, IEnumerable
	{
		[SerializeField] Vector3 m_LocalPosition;
		[SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField] Vector3 m_LocalScale = Vector3.one;
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

		public Vector3 lossyScale
		{
			get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}
		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		/// <summary>Moves in local space (the object's own axes).</summary>
		public void Translate(Vector3 v) { position += rotation * v; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 euler) { m_LocalRotation = m_LocalRotation * Quaternion.Euler(euler); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			m_Parent = p;
			if (p != null) p.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				m_LocalScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
			}
			if (wasActive != gameObject.activeInHierarchy) Engine.ActiveChanged(gameObject, !wasActive);
		}
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.m_Children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

		public new T GetComponentInChildren<T>()
		{
			if (!gameObject.activeInHierarchy) return default(T);
			T found = gameObject.GetComponent<T>();
			if (found != null) return found;
			foreach (Transform c in m_Children)
			{
				found = c.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}
		public new T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}
		void Collect<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !gameObject.activeInHierarchy) return;
			list.AddRange(gameObject.GetComponents<T>());
			foreach (Transform c in m_Children) c.Collect(list, includeInactive);
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }

	/// <summary>
	/// Instantiate's copy: the hierarchy of game objects with their components; serialized fields
	/// (public ones not [NonSerialized], and [SerializeField] private ones) are copied, with
	/// references into the copied hierarchy re-pointed to the copies, lists and arrays too.
	/// </summary>
	static class Cloner
	{
		static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

		internal static Object Clone(Object original)
		{
			if (original is GameObject || original is Component)
			{
				GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
				Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
				GameObject copy = CopyObjects(source, null, map);
				copy.name = source.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
				Engine.Instantiated(copy);
				return original is Component ? map[original] : copy;
			}
			Object clone = original.CloneObject();
			clone.name = original.name + "(Clone)";
			return clone;
		}

		static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name, true);
			map[source] = go;
			CopyFields(source, go, null);
			foreach (Component c in source.m_Components)
			{
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				go.AddInternal(nc);
				map[c] = nc;
			}
			go.transform.m_Parent = parent;
			if (parent != null) parent.m_Children.Add(go.transform);
			foreach (Transform child in source.transform.m_Children) CopyObjects(child.gameObject, go.transform, map);
			return go;
		}

		internal static Object CopyPlain(Object original)
		{
			Object clone = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, clone, null);
			return clone;
		}

		internal static List<FieldInfo> Fields(Type type)
		{
			List<FieldInfo> list;
			if (s_Fields.TryGetValue(type, out list)) return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || !Serializable(f.FieldType)) continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) list.Add(f);
				}
			s_Fields[type] = list;
			return list;
		}

		/// <summary>The kinds of field the engine serializes; others keep their initialisers.</summary>
		static bool Serializable(Type t)
		{
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| ((t.IsValueType || t.IsSerializable) && !(t.Namespace ?? "").StartsWith("System") && !typeof(Delegate).IsAssignableFrom(t));
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			Object o = v as Object;
			if (o != null) { Object mapped; return map != null && map.TryGetValue(o, out mapped) ? mapped : o; }
			Type type = v.GetType();
			if (type.IsArray)
			{
				Array a = (Array)v, copy = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)v) list.Add(CopyValue(item, map));
				return list;
			}
			if (type.IsValueType && type.Assembly == typeof(Object).Assembly) return v;
			if (type.IsValueType || type.IsSerializable)
			{
				object copy = type.IsValueType ? v : Activator.CreateInstance(type, true);
				CopyFields(v, copy, map);
				return copy;
			}
			return v;
		}
	}
}
