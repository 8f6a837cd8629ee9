/*
 * Reads the saved light level, view distance and Cardboard UI toggle from PlayerPrefs and pushes
 * them onto every Cardboard, Light and Camera in the scene; the button controllers save a
 * preference and then call Apply to rerun this.
 */
using UnityEngine;

public class ApplyVIsualSettings : MonoBehaviour {

    public bool ShowCBUI = false;

    [Range(0, 1)]
    public float level = 1f;
    [Range(0, 1)]
    public float Camlevel = 1f;
    /// <summary>
    /// Each pair is (value at level 0, value at level 1) for Mathf.Lerp; level 0.5 gives light
    /// intensity 0.75.
    /// </summary>
    Vector2 LightIntensity = new Vector2(0.5f, 1f);
    /// <summary>
    /// This pair falls, so a longer view distance thins the fog: Camlevel 0 gives 0.27 and Camlevel
    /// 1 gives 0.1.
    /// </summary>
    Vector2 FogIntensity = new Vector2(0.27f, 0.1f);
    Vector2 ClipIntensity = new Vector2(15f, 40f);

    public void Start()
    {
        // Saved values replace the Inspector values; with nothing saved, the lights, fog and far
        // clip plane all take their level-0 ends.
        level = PlayerPrefs.GetFloat("LightLevel", 0f);
        Camlevel = PlayerPrefs.GetFloat("ViewDistance", 0f);
        // Any nonzero stored value turns the markers on.
        ShowCBUI = !(PlayerPrefs.GetFloat("CardBoardUI", 0f) == 0f);
        UpdateNow();
    }

    public void Apply()
    {
        Start();
    }

    void UpdateNow()
    {
        Cardboard[] AllCBText = FindObjectsOfType<Cardboard>();
        foreach (Cardboard text in AllCBText)
        {
            text.EnableAlignmentMarker = ShowCBUI;
            text.EnableSettingsButton = ShowCBUI;
            text.BackButtonMode = Cardboard.BackButtonModes.Off;

        }

        Light[] AllLights = FindObjectsOfType<Light>();
        foreach(Light light in AllLights)
        {
            light.intensity = Mathf.Lerp(LightIntensity.x, LightIntensity.y, level);
        }

        RenderSettings.fogDensity = Mathf.Lerp(FogIntensity.x, FogIntensity.y, Camlevel);
        Camera[] AllCams = FindObjectsOfType<Camera>();

        foreach (Camera cam in AllCams)
        {
            cam.farClipPlane = Mathf.Lerp(ClipIntensity.x, ClipIntensity.y, Camlevel);
        }

            
    }



}
