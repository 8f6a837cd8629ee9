using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a fresh engine: the engine's state is static.</summary>
public abstract class EngineTest
{
	protected EngineTest()
	{
		Host.Start(null);
		Prime31.Billing.Reset();
		UnityEngine.Advertisements.Advertisement.Reset();
		ShareScoreController.HasIntent = false;
		AdLauncher.count = 0;
		UnityEngine.Analytics.Analytics.Events.Clear();
		UnityEngine.Cloud.Analytics.UnityAnalytics.Events.Clear();
		UnityEngine.Cloud.Analytics.UnityAnalytics.AppId = null;
	}

	/// <summary>A scene object holding a new component of T, woken as a scene wakes it.</summary>
	protected static T Make<T>(string name = null) where T : Component
	{
		return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
	}

	/// <summary>Sets a serialized field as a scene's saved value would.</summary>
	protected static void Set(object target, string field, object value)
	{
		for (System.Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) { f.SetValue(target, value); return; }
		}
		throw new System.MissingFieldException(target.GetType().Name, field);
	}
}
