/*
 * Drives the menu (3), transition (4) and dungeon (2) scenes through Host commands, where "load N"
 * switches scene, "frames N" advances the engine and "send Name Message" calls a handler on a
 * named object. Results are read back from scene objects, PlayerPrefs, the recorded analytics
 * events and Engine.Errors. Every test relies on the fresh static state that the EngineTest
 * constructor sets up. The shortener test runs a separate UrlShortener process on a free loopback
 * port and steps the engine until each request reports completion.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using Object = UnityEngine.Object;
using Xunit;

/// <summary>The menu (3) and transition (4) scenes, ads and analytics, the small behaviours and the URL shortener.</summary>
public class MenuTests : EngineTest
{
	/// <summary>
	/// Reads the isEnabled flag of the UIButton on the named scene object; in each settings row the
	/// chosen option is the disabled one.
	/// </summary>
	static bool Enabled(string button) { return Host.Find(button).GetComponent<UIButton>().isEnabled; }

	[Fact]
	public void SettingsButtonsSaveApplyAndDisableTheChosenOne()
	{
		Host.Execute("load 3");
		// One frame after loading lets the scene's start-up code run, so the defaults below are
		// values it has applied.
		Host.Execute("frames 1");
		Light light = Host.Find("PointLight").GetComponent<Light>();
		Camera cam = Host.Find("MainCamera").GetComponent<Camera>();
		Cardboard cardboard = Object.FindObjectOfType<Cardboard>();
		Assert.Equal(0.5f, light.intensity);
		Assert.Equal(0.27f, RenderSettings.fogDensity);
		Assert.Equal(15f, cam.farClipPlane);
		Assert.False(cardboard.EnableAlignmentMarker);
		Assert.Equal(Cardboard.BackButtonModes.Off, cardboard.BackButtonMode);
		Assert.False(Enabled("LightLevelButton0"));
		Assert.True(Enabled("LightLevelButton1"));

		// Picks option 1 in all three settings rows; the frame that follows lets the changes take
		// effect before the checks.
		Host.Execute("send LightLevelButton1 OnPress");
		Host.Execute("send ViewDistanceButton1 OnPress");
		Host.Execute("send CardboardUIButton1 OnPress");
		Host.Execute("frames 1");

		// Light level 1 is saved as 0.5 but shown as intensity 0.75. Fog density drops from 0.27
		// to 0.185 and the far clip grows from 15 to 27.5 with view distance 1.
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("LightLevel"));
		Assert.Equal(0.75f, light.intensity);
		Assert.Equal(0.185f, RenderSettings.fogDensity, 4);
		Assert.Equal(27.5f, cam.farClipPlane);
		Assert.True(cardboard.EnableAlignmentMarker && cardboard.EnableSettingsButton);
		// Picking a new option re-enables the old one and disables the one just pressed.
		Assert.True(Enabled("LightLevelButton0"));
		Assert.False(Enabled("LightLevelButton1"));
		Assert.False(Enabled("ViewDistanceButton1"));
		Assert.False(Enabled("CardboardUIButton1"));
		Assert.True(Enabled("CardboardUIButton0"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TransitionInEditorModeCountsDownThenGoesBackToTheEditor()
	{
		// Editor mode is set before loading, so the transition scene takes its countdown path.
		GameManager.Instance.inEditorMode = true;
		Host.Execute("load 4");
		Host.Execute("frames 1");
		UILabel countdown = Host.Find("Countdown").GetComponent<UILabel>();
		Assert.Equal("5", countdown.text);
		Assert.Equal("Remove Headset", Host.Find("Title").GetComponent<UILabel>().text);
		Assert.Equal(Color.black, Host.Find("CameraLeft").GetComponent<Camera>().backgroundColor);
		// Thirty frames take one off the count. After 120 more the count reads zero while scene 4
		// is still loaded, and the switch to scene 1 comes 32 frames later.
		Host.Execute("frames 30");
		Assert.Equal("4", countdown.text);
		Host.Execute("frames 120");
		Assert.Equal("0", countdown.text);
		Assert.Equal(4, Application.loadedLevel);
		Host.Execute("frames 32");
		Assert.Equal(1, Application.loadedLevel);
	}

	/// <summary>
	/// Editor mode always exits to scene 1. Otherwise a win exits to 5 and no win to 3, and
	/// HasIntent is cleared outside editor mode.
	/// </summary>
	[Theory]
	[InlineData(false, false, 3)]
	[InlineData(true, false, 5)]
	[InlineData(false, true, 1)]
	[InlineData(true, true, 1)]
	public void ExitSceneFollowsWinAndEditorMode(bool won, bool editor, int scene)
	{
		GameManager.Instance.hasJustWon = won;
		GameManager.Instance.inEditorMode = editor;
		ShareScoreController.HasIntent = true;
		Assert.Equal(scene, TransitionController.CalculateExitScene());
		Assert.Equal(editor, ShareScoreController.HasIntent);
	}

	[Fact]
	public void TransitionOutsideEditorModeLeavesAtOnce()
	{
		// With a win and no editor mode, scene 5 is reached within two frames and no countdown
		// runs.
		GameManager.Instance.hasJustWon = true;
		Host.Execute("load 4");
		Host.Execute("frames 2");
		Assert.Equal(5, Application.loadedLevel);
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData(ShowResult.Finished, false, 50, "StartAd WatchedAd")]
	[InlineData(ShowResult.Failed, false, 0, "StartAd")]
	[InlineData(ShowResult.Finished, true, 0, "")]
	public void EveryThirdMenuStartShowsAnAdAndAFinishedOnePays(ShowResult result, bool cardboard, int coins, string events)
	{
		GameManager.Instance.CardboardMode = cardboard;
		Advertisement.MakeReady(result);
		// The base constructor resets AdLauncher.count to 0, so the first two loads show no ad and
		// the third one triggers it.
		for (int i = 0; i < 2; i++) { Host.Execute("load 3"); Host.Execute("frames 1"); }
		Assert.Empty(Analytics.Events);
		Host.Execute("load 3");
		Host.Execute("frames 1");

		// A finished ad pays 50 coins and logs StartAd then WatchedAd. A failed ad logs only
		// StartAd, and Cardboard mode shows nothing.
		Assert.Equal(coins, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(events, string.Join(" ", Analytics.Events.ConvertAll(e => e.Key)));
		// The ad is still ready only in Cardboard mode, where none was shown.
		Assert.Equal(cardboard, Advertisement.IsReady());
		Assert.Equal("YOUR_UNITY_ANALYTICS_APP_ID", UnityEngine.Cloud.Analytics.UnityAnalytics.AppId);
	}

	[Fact]
	public void CloneAddPutsTheCopyAtTheOriginalsLocalPoseUnderTheNewParent()
	{
		DeathTarget original = Make<DeathTarget>();
		// The original sits at local position (1,2,3), turned 90° under its own parent. The new
		// parent is moved and turned 45°, so only a copy that keeps the local values passes.
		original.transform.SetParent(new GameObject().transform, false);
		original.transform.localPosition = new Vector3(1f, 2f, 3f);
		original.transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
		Transform parent = new GameObject().transform;
		parent.position = new Vector3(5f, 0f, 0f);
		parent.Rotate(0f, 45f, 0f);
		var list = new System.Collections.Generic.List<DeathTarget>();

		CloneTool.CloneAdd(original, parent, list);

		Transform copy = list[0].transform;
		Assert.NotSame(original, list[0]);
		Assert.Same(parent, copy.parent);
		Assert.Equal(original.transform.localPosition, copy.localPosition);
		// Rotations are compared by the angle between them, because equal rotations can differ in
		// their quaternion components.
		Assert.Equal(0f, Quaternion.Angle(original.transform.localRotation, copy.localRotation), 2);
	}

	[Fact]
	public void MenuViewSwaysAndShowsTheVersion()
	{
		Host.Execute("load 3");
		Host.Execute("frames 30");
		Transform view = Object.FindObjectOfType<Cardboard>().transform;
		// The world y of the view follows 0.063 + 0.0315·cos(Time.time) − 1; at Time.time = 1 that
		// is about −0.920.
		Assert.Equal(0.063f + 0.0315f * Mathf.Cos(Time.time) - 1f, view.position.y, 4);
		Assert.Equal("Version 1.0", Host.Find("SetVersionTo3DText").GetComponent<TextMesh>().text);

		// Once Dead is set, the sway stops and local y returns to 0 within one frame. The scene
		// change that follows must log no errors.
		Object.FindObjectOfType<BobMenu>().Dead = true;
		Host.Execute("frames 1");
		Assert.Equal(0f, view.localPosition.y);
		Host.Execute("load 4");
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DungeonBehavioursSwayFollowKeepLayersAndTile()
	{
		Host.Execute("load 2");
		Host.Execute("frames 60");
		Bob bob = Object.FindObjectOfType<Bob>();
		// The dungeon sway is ten times the menu's: 0.63 + 0.315·cos(Time.time).
		Assert.Equal(0.63f + 0.315f * Mathf.Cos(Time.time), bob.target.position.y, 4);
		Transform shadow = bob.transform.Find("Shadow"), player = Object.FindObjectOfType<PlayerController>().transform;
		Quaternion turn = shadow.rotation;
		// The shadow keeps its world rotation while Bob turns 90°. The main light follows the
		// player 4 units up, so (3,1,2) gives (3,5,2).
		bob.transform.Rotate(0f, 90f, 0f);
		player.position = new Vector3(3f, 1f, 2f);
		Host.Execute("frames 1");
		Assert.Equal(0f, Quaternion.Angle(turn, shadow.rotation), 2);
		Assert.Equal(10, shadow.GetComponent<MeshRenderer>().sortingOrder);
		Assert.Equal(8, Object.FindObjectOfType<ParticleRenderer>().sortingOrder);
		Assert.Equal(new Vector3(3f, 5f, 2f), Host.Find("MainLight").transform.position);
		Host.Find("MainLight").GetComponent<FollowObject>().toFollow = null;
		Host.Execute("frames 2");
		Assert.Equal(new Vector3(3f, 5f, 2f), Host.Find("MainLight").transform.position);	// stays put without a target

		// The stretched wall is the one with a y scale above 1. Its uv[3] carries the tiling (1,
		// 5/3), and at unit scale it gets back the primitive cube's shared mesh.
		ReCalcCubeTexture wall = System.Array.Find(Object.FindObjectsOfType<ReCalcCubeTexture>(), r => r.transform.localScale.y > 1f);
		Assert.Equal(new Vector2(1f, 5f / 3f), wall.GetComponent<MeshFilter>().sharedMesh.uv[3]);
		wall.transform.localScale = Vector3.one;
		wall.reCalcCubeTexture();
		Assert.Equal(GameObject.CreatePrimitive(PrimitiveType.Cube).GetComponent<MeshFilter>().sharedMesh, wall.GetComponent<MeshFilter>().sharedMesh);
		bob.Dead = true;
		Host.Execute("frames 1");
		Assert.Equal(0.3f, bob.target.localPosition.y, 4);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ShortenerGetsTheShortUrlFromTheReplacementServer()
	{
		// Binding port 0 gets a free port from the OS; the probe is stopped so the server can take
		// that port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		// DOTNET_HOST_PATH is used when it is set, otherwise "dotnet" from the path. The server
		// gets the dll path and the port as arguments.
		ProcessStartInfo start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet",
			Path.Combine(AppContext.BaseDirectory, "UrlShortener.dll") + " " + port) { RedirectStandardOutput = true };
		using (Process server = Process.Start(start))
		{
			try
			{
				// The server's first output line is taken as its ready signal, with a 10 s limit.
				var ready = server.StandardOutput.ReadLineAsync();
				Assert.True(SpinWait.SpinUntil(() => ready.IsCompleted, 10000));
				URLShortner shortener = Make<URLShortner>();
				shortener.Endpoint = "http://127.0.0.1:" + port + "/";
				bool done = false;
				shortener.Shorten("https://example.org/a/long/path").OnComplete = () => done = true;
				// Steps the engine until OnComplete fires, at most 500 steps 10 ms apart, about 5
				// s.
				for (int i = 0; i < 500 && !done; i++) { Engine.Step(); Thread.Sleep(10); }
				Assert.True(done);
				Assert.Equal("http://127.0.0.1:" + port + "/1", shortener.ShortURL);

				// Once the server is killed, a new request must still complete, and ShortURL must
				// end null rather than keep the first result.
				server.Kill();
				server.WaitForExit(5000);
				done = false;
				shortener.Shorten("https://example.org/another").OnComplete = () => done = true;	// the server is gone
				for (int i = 0; i < 500 && !done; i++) { Engine.Step(); Thread.Sleep(10); }
				Assert.True(done);
				Assert.Null(shortener.ShortURL);
			}
			finally { server.Kill(); server.WaitForExit(5000); }
		}
	}
}
