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

	/// <summary>A scene object holding a new component of T, woken as a scene wakes it.</summary>
	protected static T Make<T>(string name = null) where T : Component
	{
		return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
	}
}
