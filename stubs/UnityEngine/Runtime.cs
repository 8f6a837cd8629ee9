// Plain stand-in for the Unity engine (not Unity itself): time, input, screen, application,
// player prefs, logging, layers and the WWW request. The host sets input through Input's Set*
// members, frame by frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		static double s_Time;
		public static float time { get { return (float)s_Time; } }
		public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			deltaTime = Engine.FrameTime * timeScale;
			s_Time += (double)Engine.FrameTime * timeScale;
			frameCount++;
		}
		internal static void Reset() { timeScale = 1f; deltaTime = 0f; s_Time = 0; frameCount = 0; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode { None, Escape, Space, Return, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

	/// <summary>Input as the host feeds it: what is held stays, what went down or up lasts a frame.</summary>
	public static class Input
	{
		static readonly bool[] s_Held = new bool[3], s_Down = new bool[3], s_Up = new bool[3];
		static readonly HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>(), s_Keys = new HashSet<KeyCode>();
		static readonly List<Touch> s_Touches = new List<Touch>();
		static float s_Scroll;

		public static Vector3 mousePosition;
		public static bool GetMouseButton(int b) { return s_Held[b]; }
		public static bool GetMouseButtonDown(int b) { return s_Down[b]; }
		public static bool GetMouseButtonUp(int b) { return s_Up[b]; }
		public static bool GetKeyUp(KeyCode k) { return s_KeysUp.Contains(k); }
		/// <summary>
		/// Any other axis name gives 0 here, while Unity throws an ArgumentException for an axis
		/// that its input manager does not define.
		/// </summary>
		public static float GetAxis(string axis) { return axis == "Mouse ScrollWheel" ? s_Scroll : 0f; }
		public static int touchCount { get { return s_Touches.Count; } }
		public static Touch GetTouch(int i) { return s_Touches[i]; }

		// ---- host side ----
		public static void SetMouseButton(int b, bool down)
		{
			if (down && !s_Held[b]) s_Down[b] = true;
			if (!down && s_Held[b]) s_Up[b] = true;
			s_Held[b] = down;
		}
		public static void SetKey(KeyCode k, bool down)
		{
			if (down) s_Keys.Add(k);
			else if (s_Keys.Remove(k)) s_KeysUp.Add(k);
		}
		public static void SetScroll(float delta) { s_Scroll = delta; }
		/// <summary>The touches of the coming frame.</summary>
		public static void SetTouches(params Touch[] touches) { s_Touches.Clear(); s_Touches.AddRange(touches); }

		internal static void EndFrame()
		{
			Array.Clear(s_Down, 0, 3); Array.Clear(s_Up, 0, 3);
			s_KeysUp.Clear(); s_Scroll = 0f; s_Touches.Clear();
		}
		internal static void Reset()
		{
			EndFrame(); Array.Clear(s_Held, 0, 3); s_Keys.Clear(); mousePosition = Vector3.zero;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// These are plain settable fields that start at 1280 by 720. In Unity, Screen.width and
		/// Screen.height are read-only and report the real screen or window.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Application
	{
		public static bool isEditor;
		public static int loadedLevel { get; internal set; }
		public static void LoadLevel(int level) { Engine.LoadLevel(level); }
	}

	/// <summary>Ints, floats and strings by key; Save writes them to the file the host names.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
		/// <summary>The file Save writes and Load reads; none: Save keeps the values in memory only.</summary>
		public static string FilePath;

		public static int GetInt(string key, int defaultValue = 0) { object v; return s_Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { object v; return s_Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return s_Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { s_Values[key] = value; }
		public static void SetFloat(string key, float value) { s_Values[key] = value; }
		public static void SetString(string key, string value) { s_Values[key] = value; }
		public static void DeleteAll() { s_Values.Clear(); }

		public static void Save()
		{
			// Unity's Save always writes to the platform's preferences store. Here nothing reaches
			// disk until the host names a file, for example through Load.
			if (FilePath == null) return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> p in s_Values)
			{
				string kind = p.Value is int ? "i" : p.Value is float ? "f" : "s";
				sb.Append(kind).Append('\t').Append(Escape(p.Key)).Append('\t')
					.Append(Escape(Convert.ToString(p.Value, CultureInfo.InvariantCulture))).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString());
		}

		/// <summary>Reads the values Save wrote to the file (host side).</summary>
		public static void Load(string path)
		{
			FilePath = path;
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]), value = Unescape(parts[2]);
				if (parts[0] == "i") s_Values[key] = int.Parse(value, CultureInfo.InvariantCulture);
				else if (parts[0] == "f") s_Values[key] = float.Parse(value, CultureInfo.InvariantCulture);
				else s_Values[key] = value;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length) { char c = s[++i]; sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c); }
				else sb.Append(s[i]);
			}
			return sb.ToString();
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
		public static void LogException(Exception e) { Console.Error.WriteLine(e); }
		/// <summary>Nothing is drawn.</summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		/// <summary>The layer's number from the host's layer table, -1 when unknown.</summary>
		public static int NameToLayer(string name) { int l; return Engine.Layers.TryGetValue(name, out l) ? l : -1; }
	}

	/// <summary>A web request: a real HTTP POST with the body and headers given; done when answered.</summary>
	public sealed class WWW
	{
		static readonly HttpClient s_Client = new HttpClient();
		readonly Task<string> m_Task;

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
			request.Content = new ByteArrayContent(postData);
			foreach (KeyValuePair<string, string> h in headers)
				if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value))
					request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
			m_Task = Send(request);
		}

		string m_Error;

		async Task<string> Send(HttpRequestMessage request)
		{
			HttpResponseMessage response = await s_Client.SendAsync(request).ConfigureAwait(false);
			if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
			return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
		}

		public bool isDone { get { return m_Task.IsCompleted; } }
		/// <summary>Null unless the request failed or the server answered an error status.</summary>
		public string error { get { return !m_Task.IsCompleted ? null : m_Task.IsFaulted ? m_Task.Exception.GetBaseException().Message : m_Error; } }
		public string text { get { return m_Task.Status == TaskStatus.RanToCompletion ? m_Task.Result : ""; } }
	}
}
