// Plain stand-in for the Unity engine (not Unity itself): the host side. It keeps the scene's
// objects, sends the lifecycle messages by name as Unity does, runs frames, Invoke timers and
// coroutines, loads the scenes the host registers, and deletes destroyed objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Seconds a frame lasts before Time.timeScale.</summary>
		public const float FrameTime = 1f / 30f;
		/// <summary>Called once a frame after Update and before LateUpdate (tweens hook in here).</summary>
		public static readonly List<Action> FrameCallbacks = new List<Action>();
		/// <summary>Exceptions thrown by scripts; logged and kept, as the engine goes on.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		/// <summary>The layer table: layer names to numbers.</summary>
		public static readonly Dictionary<string, int> Layers = new Dictionary<string, int>();

		static readonly Dictionary<int, Action> s_Scenes = new Dictionary<int, Action>();
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<Object> s_DestroyQueue = new List<Object>();
		static readonly Dictionary<string, MethodInfo[]> s_Methods = new Dictionary<string, MethodInfo[]>();
		static bool s_Building, s_InFrame;
		static int s_PendingLevel = -1;

		class InvokeEntry { public MonoBehaviour target; public string method; public float due, repeat; }

		/// <summary>Forgets every object, timer and setting: a fresh engine (for tests).</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_Objects)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components) c.m_Destroyed = true;
			}
			s_Objects.Clear(); s_Invokes.Clear(); s_Coroutines.Clear(); s_DestroyQueue.Clear();
			s_Scenes.Clear(); FrameCallbacks.Clear(); Errors.Clear(); Layers.Clear();
			s_Building = s_InFrame = false;
			s_PendingLevel = -1;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.DeleteAll();
			PlayerPrefs.FilePath = null;
			Application.loadedLevel = 0;
			Application.isEditor = false;
			Physics.Reset();
		}

		public static void RegisterScene(int level, Action builder) { s_Scenes[level] = builder; }

		/// <summary>
		/// Builds objects as a scene does: their Awake and OnEnable wait until the whole build is done.
		/// </summary>
		public static void Build(Action builder)
		{
			bool outer = !s_Building;
			s_Building = true;
			try { builder(); }
			finally { if (outer) s_Building = false; }
			if (outer)
				foreach (GameObject go in new List<GameObject>(LiveObjects()))
					if (go.activeInHierarchy) WakeObject(go);
		}

		/// <summary>Marks a hierarchy as an asset (a prefab): outside the scene, no messages, not found.</summary>
		public static T MarkAsset<T>(T obj) where T : Object
		{
			GameObject go = obj is Component ? (obj as Component).gameObject : obj as GameObject;
			go.m_Asset = true;
			foreach (Transform t in go.transform) MarkAsset(t.gameObject);
			return obj;
		}

		/// <summary>Runs n frames.</summary>
		public static void Frames(int n) { for (int i = 0; i < n; i++) Step(); }

		/// <summary>One frame: Start, Update, Invoke timers, coroutines, frame callbacks, LateUpdate,
		/// then the destroyed objects go and a level asked for is loaded.</summary>
		public static void Step()
		{
			s_InFrame = true;
			Time.Advance();
			List<MonoBehaviour> list = Behaviours();
			foreach (MonoBehaviour b in list)
				if (!b.m_Started && b.m_Awoken && b.isActiveAndEnabled && !b.m_Destroyed) { b.m_Started = true; Call(b, "Start", null); }
			foreach (MonoBehaviour b in list)
				if (b.m_Started && b.isActiveAndEnabled && !b.m_Destroyed) Call(b, "Update", null);
			RunInvokes();
			RunCoroutines();
			// Physics steps here after Update, the Invoke timers and the coroutines, once a frame,
			// whereas Unity runs its physics step and FixedUpdate before Update and at a fixed
			// rate.
			Physics.Step();
			foreach (Action a in FrameCallbacks.ToArray()) Guard(a);
			foreach (MonoBehaviour b in list)
				if (b.m_Started && b.isActiveAndEnabled && !b.m_Destroyed) Call(b, "LateUpdate", null);
			s_InFrame = false;
			EndOfFrame();
			Input.EndFrame();
		}

		static void EndOfFrame()
		{
			foreach (Object obj in s_DestroyQueue.ToArray())
			{
				s_DestroyQueue.Remove(obj);
				DestroyNow(obj);
			}
			if (s_PendingLevel >= 0)
			{
				int level = s_PendingLevel;
				s_PendingLevel = -1;
				DoLoadLevel(level);
			}
		}

		internal static void LoadLevel(int level)
		{
			if (s_InFrame) s_PendingLevel = level;
			else DoLoadLevel(level);
		}

		static void DoLoadLevel(int level)
		{
			Action builder;
			if (!s_Scenes.TryGetValue(level, out builder)) throw new ArgumentException("No scene " + level + " is registered");
			foreach (GameObject go in s_Objects.ToArray())
				if (go.transform.parent == null && !go.m_Kept && !go.m_Destroyed) DestroyNow(go);
			s_DestroyQueue.RemoveAll(o => !o);
			Application.loadedLevel = level;
			Build(builder);
			foreach (MonoBehaviour b in Behaviours()) Call(b, "OnLevelWasLoaded", level);
		}

		/// <summary>Every scene object, active or not (host side).</summary>
		public static IEnumerable<GameObject> SceneObjects() { return LiveObjects(); }

		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject go in s_Objects.ToArray()) if (!go.m_Asset && !go.m_Destroyed) yield return go;
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in LiveObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_Components) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			return list;
		}

		internal static List<Object> FindAll(Type type, bool includeInactive = false)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in LiveObjects())
				if (includeInactive || go.activeInHierarchy)
				{
					if (type.IsInstanceOfType(go)) list.Add(go);
					foreach (Component c in go.m_Components) if (type.IsInstanceOfType(c)) list.Add(c);
				}
			return list;
		}

		internal static IEnumerable<Collider> Colliders()
		{
			foreach (GameObject go in LiveObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_Components) if (c is Collider && ((Collider)c).enabled) yield return (Collider)c;
		}

		// ---- lifecycle ----

		internal static void Register(GameObject go) { s_Objects.Add(go); }

		internal static void Added(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && !s_Building && !c.gameObject.m_Asset && c.gameObject.activeInHierarchy) Wake(b);
		}

		internal static void Instantiated(GameObject root)
		{
			RegisterTree(root);
			if (!s_Building) WakeObject(root);
		}

		static void RegisterTree(GameObject go)
		{
			s_Objects.Add(go);
			foreach (Transform t in go.transform.m_Children) RegisterTree(t.gameObject);
		}

		static void WakeObject(GameObject go)
		{
			if (!go.activeInHierarchy || go.m_Asset || go.m_Destroyed) return;
			foreach (Component c in go.m_Components.ToArray()) if (c is MonoBehaviour) Wake((MonoBehaviour)c);
			foreach (Transform t in go.transform.m_Children.ToArray()) WakeObject(t.gameObject);
		}

		static void Wake(MonoBehaviour b)
		{
			if (b.m_Destroyed) return;
			if (!b.m_Awoken) { b.m_Awoken = true; Call(b, "Awake", null); }
			if (b.enabled && !b.m_OnEnableCalled && b.gameObject.activeInHierarchy) { b.m_OnEnableCalled = true; Call(b, "OnEnable", null); }
		}

		static void Sleep(MonoBehaviour b)
		{
			if (b.m_OnEnableCalled) { b.m_OnEnableCalled = false; Call(b, "OnDisable", null); }
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (go.m_Asset || go.m_Destroyed) return;
			if (active) { if (!s_Building) WakeObject(go); return; }
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour) { Sleep((MonoBehaviour)c); StopCoroutines((MonoBehaviour)c); }
			foreach (Transform t in go.transform.m_Children.ToArray())
				if (t.gameObject.activeSelf) ActiveChanged(t.gameObject, false);
		}

		internal static void EnabledChanged(Behaviour behaviour)
		{
			MonoBehaviour b = behaviour as MonoBehaviour;
			if (b == null || !b.m_Awoken || b.gameObject.m_Asset || !b.gameObject.activeInHierarchy) return;
			if (b.enabled) Wake(b);
			else Sleep(b);
		}

		internal static void QueueDestroy(Object obj)
		{
			s_DestroyQueue.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform t in go.transform.m_Children.ToArray()) DestroyNow(t.gameObject);
				foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
				if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
				go.m_Destroyed = true;
				s_Objects.Remove(go);
				return;
			}
			Component comp = obj as Component;
			if (comp != null) { DestroyComponent(comp); comp.gameObject.m_Components.Remove(comp); return; }
			obj.m_Destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				Sleep(b);
				if (b.m_Awoken) Call(b, "OnDestroy", null);
				s_Invokes.RemoveAll(e => e.target == b);
				StopCoroutines(b);
			}
			c.m_Destroyed = true;
		}

		// ---- messages by name ----

		internal static MethodInfo FindMethod(Type type, string name)
		{
			MethodInfo[] ms = Methods(type, name);
			return ms.Length > 0 ? ms[0] : null;
		}

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo[] found;
			if (s_Methods.TryGetValue(key, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
			return s_Methods[key] = list.ToArray();
		}

		/// <summary>
		/// Calls a method by name as Unity sends a message: with the argument when the method takes
		/// one, else with none. An exception is logged and kept, and the engine goes on.
		/// </summary>
		internal static bool Call(object target, string name, object arg)
		{
			MethodInfo[] ms = Methods(target.GetType(), name);
			if (ms.Length == 0) return false;
			MethodInfo m = Array.Find(ms, x => x.GetParameters().Length == (arg == null ? 0 : 1)) ?? ms[0];
			Guard(() =>
			{
				object[] args = null;
				if (m.GetParameters().Length == 1)
				{
					Type pt = m.GetParameters()[0].ParameterType;
					args = new object[] { arg == null || pt.IsInstanceOfType(arg) ? arg : Convert(arg, pt) };
				}
				m.Invoke(target, args);
			});
			return true;
		}

		static object Convert(object arg, Type type)
		{
			if (type.IsEnum) return arg is string ? Enum.Parse(type, (string)arg) : Enum.ToObject(type, arg);
			return System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
		}

		static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e)
			{
				Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				Errors.Add(inner);
				Debug.LogException(inner);
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour b, string method, float time, float repeat)
		{
			s_Invokes.Add(new InvokeEntry { target = b, method = method, due = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour b, string method)
		{
			s_Invokes.RemoveAll(e => e.target == b && (method == null || e.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (!s_Invokes.Contains(e) || e.due > Time.time + 1e-4f) continue;
				if (e.target == null) { s_Invokes.Remove(e); continue; }
				if (e.repeat > 0f) e.due += e.repeat;
				else s_Invokes.Remove(e);
				Call(e.target, e.method, null);
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = b };
			c.stack.Push(routine);
			s_Coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour b)
		{
			foreach (Coroutine c in s_Coroutines.FindAll(x => x.owner == b)) { c.done = true; s_Coroutines.Remove(c); }
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
				if (!c.done && c.frame != Time.frameCount) Advance(c);
		}

		/// <summary>Runs a coroutine to its next wait, unless what it waits on is not yet done.</summary>
		static void Advance(Coroutine c)
		{
			if (c.wait != null && !Ready(c.wait)) return;
			c.wait = null;
			while (c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool more = false;
				Guard(() => more = top.MoveNext());
				if (!more) { c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				c.wait = y;
				c.frame = Time.frameCount;
				return;
			}
			c.done = true;
			s_Coroutines.Remove(c);
		}

		static bool Ready(object wait)
		{
			if (wait is WWW) return ((WWW)wait).isDone;
			if (wait is Coroutine) return ((Coroutine)wait).done;
			// Any other yielded value, timed waits included, resumes the coroutine on the next
			// frame in this stub, whereas Unity holds a WaitForSeconds until its time has passed.
			return true;
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal bool done;
		internal int frame;
	}
}
