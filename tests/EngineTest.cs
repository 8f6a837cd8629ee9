using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a fresh engine: the engine's state is static.</summary>
public abstract class EngineTest
{
	protected EngineTest()
	{
		Host.Start(null);
		Random.InitState(1);
		Prime31.Billing.Reset();
		UnityEngine.Advertisements.Advertisement.Reset();
		ShareScoreController.HasIntent = false;
		AdLauncher.count = 0;
		UnityEngine.Analytics.Analytics.Events.Clear();
		UnityEngine.Cloud.Analytics.UnityAnalytics.Events.Clear();
		UnityEngine.Cloud.Analytics.UnityAnalytics.AppId = null;
	}

	/// <summary>Reads a field, public or private (for checks).</summary>
	protected static object Get(object target, string field)
	{
		return Host.Field(target, field).GetValue(target);
	}

	/// <summary>The screen pixel a camera shows a world point at (the inverse of ScreenPointToRay).</summary>
	protected static Vector3 ScreenPoint(Camera cam, Vector3 world)
	{
		Transform t = cam.transform;
		Vector3 d = world - t.position;
		float x = Vector3.Dot(d, t.right), y = Vector3.Dot(d, t.up), z = Vector3.Dot(d, t.forward);
		float w = cam.orthographic ? cam.orthographicSize : z * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
		return new Vector3((x / (w * cam.aspect) + 1f) * 0.5f * Screen.width, (y / w + 1f) * 0.5f * Screen.height, z);
	}

	/// <summary>A scene object holding a new component of T, woken as a scene wakes it.</summary>
	protected static T Make<T>(string name = null) where T : Component
	{
		return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
	}
}
