/*
 * Greys out its UIButton while the saved Cardboard UI preference equals this button's value, and
 * on press saves that value and reapplies the visual settings if an ApplyVIsualSettings exists.
 */
using UnityEngine;

public class CardboardUIButtonController : MonoBehaviour {

    public float value = 0f;
    /// <summary>
    /// The -999 sentinel makes the first Update always set the button state.
    /// </summary>
    float lastValue = -999f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        float curVal = PlayerPrefs.GetFloat("CardBoardUI", 0f);

        if(curVal!=lastValue)
        {
            lastValue = curVal;
            GetComponent<UIButton>().isEnabled = !(lastValue == value);
        }
	}

    void OnPress()
    {

        PlayerPrefs.SetFloat("CardBoardUI", value);

        ApplyVIsualSettings visset = FindObjectOfType<ApplyVIsualSettings>();

        if (visset == null)
            return;

        FindObjectOfType<ApplyVIsualSettings>().Apply();
    }

}
