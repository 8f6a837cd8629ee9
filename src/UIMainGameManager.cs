/*
 * Drives the in-game UI in one of two modes chosen by GameManager.CardboardMode: a touch and mouse
 * overlay with a normal pause panel, or a VR HUD drawn into a render texture. In VR, opening or
 * closing the menu tilts the HUD container and tweens it over 1.5 seconds. Delayed Invoke
 * callbacks then finish each transition: on open they lock the view and pause the game, and on
 * close they reset the look timers and hide the panels. _isAnimating stays true from the start of
 * a transition until its callback runs, and isMenuVROpen stops repeated opens or closes.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMainGameManager: Singleton<UIMainGameManager> {
    [SerializeField] private RenderTexture m_UIRenderTexture;
    [SerializeField] private Camera m_camera;
    [SerializeField] private GameObject m_PausePanelNormal;
    [SerializeField] private GameObject m_PausePanelVR;
    [SerializeField] private GameObject m_UIButtons;
    [SerializeField] private GameObject m_VRHUDContainer;
    [SerializeField] private GameObject m_VRHUDContent;
    [SerializeField] private Animator m_VRHUDAnimator;
    [SerializeField] private List<SpriteLookTimer> m_VRLookTimers;

    [SerializeField] private GameObject m_PaperPause;
    [SerializeField] private GameObject m_PaperDead;

    [SerializeField] private UIWidget[] m_DeadTintObjects;

    public bool isMenuVROpen = false;
    private bool _colset = false;

    [SerializeField] private bool m_SetRenderTextureOnInit = true;
    Color ClearColour = Color.white;

    bool _isAnimating = false;

    /// <summary>
    /// Every panel starts hidden, so nothing shows until SetRenderTexture or a menu call picks what
    /// to display.
    /// </summary>
    void Awake() {
        m_VRHUDContainer.SetActive(false);
        m_PausePanelNormal.SetActive(false);
        m_PausePanelVR.SetActive(false);
        m_UIButtons.SetActive(false);
    }

    // Use this for initialization
    void Start () {
        if (m_SetRenderTextureOnInit) 
            SetRenderTexture();
    }

    public void Die () {
        m_UIButtons.SetActive(false);  
    }

    // Update is called once per frame
    void Update () {
        if (Input.GetKeyUp(KeyCode.P)) 
            ShowMenuVR ();

        if (Input.GetKeyUp(KeyCode.O)) 
            HideMenuVR ();
    }

    public bool IsAnimating() {
        return _isAnimating;
    }

    public void SetClearColour(Color clearColour) {
        // Alpha is forced to 0 so that undrawn parts of the UI render texture stay transparent,
        // and _colset stops SetRenderTexture from replacing this colour with white.
        m_camera.backgroundColor = new Color(clearColour.r,clearColour.g,clearColour.b,0);
        _colset = true;
    }

    public void SetRenderTexture () {
        if (!GameManager.Instance.CardboardMode) {
            // Clearing only depth lets the UI draw over the image already on screen, and touch and
            // mouse input are turned on for the UICamera.
            m_camera.clearFlags = CameraClearFlags.Depth;
            UICamera uiCamera = m_camera.GetComponent<UICamera>();
            uiCamera.useTouch = true;
            uiCamera.useMouse = true;
            m_UIButtons.SetActive (true);
        } else {
            // In Cardboard mode the camera renders into m_UIRenderTexture instead of the screen.
            m_camera.clearFlags = CameraClearFlags.Color;
            if (!_colset) {
                m_camera.backgroundColor = new Color(ClearColour.r,ClearColour.g,ClearColour.b,0);
            }
            m_camera.targetTexture = m_UIRenderTexture;
        }
    }

    public void ShowMenu () {
        if (GameManager.Instance.CardboardMode) 
            ShowMenuVR ();
        else
            ShowMenuNormal ();
    }

    public void ShowMenuNormal () {
        // The player's IsDead state decides whether the pause paper or the death paper is shown.
        m_PaperPause.SetActive (!FindObjectOfType<PlayerController>().IsDead);
        m_PaperDead.SetActive (FindObjectOfType<PlayerController>().IsDead);
        m_PausePanelNormal.SetActive (true);
        GameManager.Instance.Pause (); 
    }

    public void HideMenuNormal () {
        m_PausePanelNormal.SetActive (false);
        GameManager.Instance.Unpause ();
    }

    public void ShowMenuVR () {
        if (isMenuVROpen)
            return;
                
        // FindObjectsOfTypeAll also returns inactive objects, so DeadRemover objects that are
        // currently hidden are switched back on as well.
        foreach (var deadObj in Resources.FindObjectsOfTypeAll<DeadRemover>())
            deadObj.gameObject.SetActive(true);
                
        _isAnimating = true;
		isMenuVROpen = true;
		// The game is unpaused while the tween runs, and inv_ShowMenuVR pauses it again once the
		// 1.5 second tween ends.
		GameManager.Instance.Unpause ();

		// The container starts at the head's rotation, tipped 30 degrees if the player is dead or
		// 90 degrees if alive, then tweens its local rotation back to zero.
		m_VRHUDContainer.transform.rotation =  Cardboard.SDK.GetComponentInChildren<CardboardHead>().transform.rotation;

        if (FindObjectOfType<PlayerController>().IsDead)
            m_VRHUDContainer.transform.Rotate (30f, 0f, 0f);
        else
            m_VRHUDContainer.transform.Rotate (90f, 0f, 0f);

		Vector3 newrot = new Vector3 (0f, 0f, 0f);
        LeanTween.rotateLocal (m_VRHUDContainer, newrot, 1.5f).setEase (LeanTweenType.easeOutQuad);

		// Cancelling both pending callbacks stops a close that began just before this open from
		// hiding the HUD after it appears.
		CancelInvoke ("inv_ShowMenuVR");
		CancelInvoke ("inv_HideMenuVR");
		m_VRHUDContainer.SetActive (true);
        m_PausePanelVR.SetActive (true);

        // The content appears 0.3 seconds after the container does.
        Invoke ("HackFrame", 0.3f);

		Invoke ("inv_ShowMenuVR", 1.5f);
	}

    void HackFrame() {
        m_VRHUDContent.SetActive (true);
    }

	void inv_ShowMenuVR() {
        FindObjectOfType<LockView>().LockNow();
        GameManager.Instance.Pause();  
        _isAnimating = false;
	}

	public void HideMenuVR () {
        if (!isMenuVROpen)
            return;

		_isAnimating = true;
		isMenuVROpen = false;
        // The game is unpaused so the closing tween can play, and the look timers are disabled so
        // no selection fires while the menu closes.
        GameManager.Instance.Unpause ();

		for (int i = 0; i < m_VRLookTimers.Count; i++) 
			m_VRLookTimers [i].SetEnabled (false);

		Vector3 newrot = new Vector3 (90f, 0f, 0f);
		// The HUD tweens back to the 90 degree tilt, which is the offset ShowMenuVR starts from
		// for a living player.
		LeanTween.rotateLocal (m_VRHUDContainer, newrot, 1.5f).setEase (LeanTweenType.easeInQuad);
        FindObjectOfType<LockView>().UnLockNow();
        CancelInvoke ("inv_ShowMenuVR");
		CancelInvoke ("inv_HideMenuVR");
		Invoke ("inv_HideMenuVR", 1.5f);
	}

	void inv_HideMenuVR() {
		for (int i = 0; i < m_VRLookTimers.Count; i++) 
			m_VRLookTimers [i].Reset ();

		m_PausePanelVR.SetActive (false);
        m_VRHUDContainer.SetActive (false);
        _isAnimating = false;
	}

    public void ExitSelected() {
        Debug.Log("ExitSelected" + GameManager.Instance.CardboardMode);

        GameManager.Instance.Unpause();

		// In Cardboard mode exit always goes to scene index 4; otherwise TransitionController
		// works out the exit scene.
		if (GameManager.Instance.CardboardMode) 
            GameManager.Instance.GotoScene (4, 0f);
        else
            GameManager.Instance.GotoScene (TransitionController.CalculateExitScene (), 0f);
    }

    public void RestartSelected() {
        Debug.Log ("Restart");

        // The game is unpaused before the scene reloads, so the reloaded scene does not begin
        // paused.
        GameManager.Instance.Unpause();

       	GameManager.Instance.ReloadScene ();
    }
}
