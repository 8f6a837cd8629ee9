using UnityEngine;

/// <summary>The menu (3), the transition (4) and the scene after a win (5).</summary>
public static class MenuScenes
{
	/// <summary>The menu: settings buttons applied by ApplyVIsualSettings to its lights, fog, camera and Cardboard; sway, version, ads, analytics.</summary>
	public static void BuildMenu()
	{
		RenderSettings.fog = true;
		RenderSettings.fogColor = Color.black;
		Host.Add<Light>("DirectionalLight");
		Host.Add<Light>("PointLight").transform.localPosition = new Vector3(0f, 2f, 0f);
		Cardboard cardboard = Host.Add<Cardboard>("Cardboard");
		Transform head = Host.Add<CardboardHead>("CardboardHead", cardboard.transform).transform;
		Host.Add<Camera>("MainCamera", head);
		Host.Add<BobMenu>("BobMenu").target = cardboard.transform;
		Host.Add<ApplyVIsualSettings>("ApplyVIsualSettings");

		Transform ui = Host.Child("UIRoot", null).transform;
		Camera uiCam = Host.Add<Camera>("UICamera", ui);
		uiCam.orthographic = true;
		uiCam.clearFlags = CameraClearFlags.Depth;
		uiCam.gameObject.AddComponent<UICamera>();
		Buttons<LightLevelButtonController>("LightLevelButton", ui, 0f, 0.5f, 1f);
		Buttons<ViewDistanceButtonController>("ViewDistanceButton", ui, 0f, 0.5f, 1f);
		Buttons<CardboardUIButtonController>("CardboardUIButton", ui, 0f, 1f);

		SetVersionTo3DText version = Host.Add<SetVersionTo3DText>("SetVersionTo3DText");
		version.Text3D = version.gameObject.AddComponent<TextMesh>();
		Host.Add<AdLauncher>("AdLauncher");
		Host.Add<UnityAnalyticsIntegration>("UnityAnalyticsIntegration");
	}

	/// <summary>One NGUI button a value, named name + index, each holding a T with that value.</summary>
	static void Buttons<T>(string name, Transform parent, params float[] values) where T : MonoBehaviour
	{
		for (int i = 0; i < values.Length; i++)
		{
			T b = Host.Add<T>(name + i, parent);
			b.gameObject.AddComponent<BoxCollider>();
			b.gameObject.AddComponent<UIButton>();
			Host.Set(b, "value", values[i]);
		}
	}

	/// <summary>The transition: title and countdown labels, two eye cameras, the normal and after-win colour schemes.</summary>
	public static void BuildTransition()
	{
		TransitionController tc = Host.Add<TransitionController>("TransitionController");
		tc.cam = Host.Add<Camera>("CameraLeft", tc.transform);
		tc.cam2 = Host.Add<Camera>("CameraRight", tc.transform);
		tc.cam.clearFlags = tc.cam2.clearFlags = CameraClearFlags.SolidColor;
		tc.title = Host.Add<UILabel>("Title", tc.transform);
		tc.countdown = Host.Add<UILabel>("Countdown", tc.transform);
		tc.TextCol = new Color32[] { Color.white, Color.black };
		tc.BackgroundCol = new Color32[] { Color.black, Color.white };
	}

	/// <summary>After a win only the kept objects live there.</summary>
	public static void BuildAfterWin() { }
}
