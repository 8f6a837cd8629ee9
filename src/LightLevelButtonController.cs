/*
 * Keeps its UIButton disabled while the saved light level matches this button's value, so the
 * chosen option shows as inactive, and pressing saves the value and reapplies the settings.
 */
using UnityEngine;

public class LightLevelButtonController : MonoBehaviour {

    public float value = 0f;
    /// <summary>
    /// Starts unequal to any real preference so the first Update runs.
    /// </summary>
    float lastValue = -999f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        float curVal = PlayerPrefs.GetFloat("LightLevel", 0f);

        if(curVal!=lastValue)
        {
            lastValue = curVal;
            GetComponent<UIButton>().isEnabled = !(lastValue == value);
        }
	}

    void OnPress()
    {
        PlayerPrefs.SetFloat("LightLevel", value);

        ApplyVIsualSettings visset = FindObjectOfType<ApplyVIsualSettings>();

        if (visset == null)
            return;

        visset.Apply();
    }

}
