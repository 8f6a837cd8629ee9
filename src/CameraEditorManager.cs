/*
 * Runs the map editor's orthographic camera, driven by touch input on devices and by mouse input
 * when running in the editor. Each frame, Update picks one input path, and both paths write to
 * shared targets: zoomingSize, panningDeltaPosition and m_cameraRotationY. The camera is then
 * eased toward those targets. Quarter-turn rotations and view switches go through UpdateCameraView
 * and UpdateCameraRotation, which set viewTargetRotation; Update then lerps toward it for 0.7
 * seconds. Panning is held inside the grid by a raycast from the screen centre.
 * SetCameraForGridSize must run first, because until then the zoom ceiling is zero.
 */
using UnityEngine;

public class CameraEditorManager : Singleton<CameraEditorManager>
{
    [SerializeField]
    private float m_cameraZoomMin;
    /// <summary>
    /// Not serialized. SetCameraForGridSize copies it from one of the three per-grid values, and it
    /// is the upper clamp for zoomingSize.
    /// </summary>
    private float m_cameraZoomMax;
    [SerializeField]
    private float m_cameraZoomMax_10x10;
    [SerializeField]
    private float m_cameraZoomMax_20x20;
    [SerializeField]
    private float m_cameraZoomMax_30x30;

    [SerializeField]
    private LayerMask m_GridCollisionLayerMask;
    [SerializeField]
    private Camera camera;

    // Camera View
    private Vector3 viewEulerAngles;
    private Quaternion viewTargetRotation;

    /// <summary>
    /// Pitch in degrees for the angled view. The top view looks straight down at 90.
    /// </summary>
    private float viewSideAngle = 45f;
    private float viewTopAngle = 90f;



    [System.NonSerialized]
    public bool isPanning;

    private Vector2 panningStartPosition;
    private Vector2 panningDeltaPosition;

    /// <summary>
    /// Pixel deltas are scaled by this and by orthographicSize, so a drag moves the same share of
    /// the view at any zoom. For example, 10 px at size 10 moves 10 × 0.002 × 10 = 0.2 units.
    /// </summary>
    private float panSpeed = 0.002f;
    /// <summary>
    /// Fraction used each frame to decay the pan delta and to pull the camera back to
    /// lastCameraPosition.
    /// </summary>
    private float panEase = 0.1f;

    [System.NonSerialized]
    public bool isZooming;

    private float startZoomDistance;
    private float zoomDeltaDistance;
    private MapEnums.eGridSize gridSize;

    private float zoomSpeed = 0.1f;
    /// <summary>
    /// Target orthographic size. The camera approaches it by zoomSpeed (10%) of the remaining gap
    /// per frame.
    /// </summary>
    private float zoomingSize;

    [System.NonSerialized]
    public bool isRotating;

    private Vector2 rotatingStartPosition;
    private Vector2 rotatingCurrentPosition;
    private Vector2 rotatingDeltaPosition;

    /// <summary>
    /// Angle in degrees between the finger-to-finger vector at the baseline and now. Crossing 22
    /// degrees triggers a quarter turn.
    /// </summary>
    private float rotatingAngleOffset;
    private Vector3 rotatingDirection;

    private bool enableCameraPan;
    private bool allowPanning;
    private bool allowZooming;
    private bool allowRotation;

    private bool isCameraAnimating;
    /// <summary>
    /// Yaw steps of 90. Both input paths wrap it so it cycles through 0, 90, 180 and 270.
    /// </summary>
    private float m_cameraRotationY;

    /// <summary>
    /// Last position whose centre ray hit the grid. The camera eases back here when the ray misses.
    /// </summary>
    private Vector3 lastCameraPosition;
    private Vector3 screenMidPoint = Vector3.zero;

    private Vector3 camTranslateBy = Vector3.zero;
    /// <summary>
    /// While set, pan input is zeroed and the camera lerps back. A 0.3 s Invoke clears it.
    /// </summary>
    private bool movingCameraBackToActiveSpace;

    [System.NonSerialized]
    public MapEnums.eCameraView cameraView;
	
    void Awake()
    {
        viewEulerAngles = Vector3.zero;
        viewTargetRotation = Quaternion.identity;

        isPanning = false;
        isZooming = false;
        isRotating = false;

        allowPanning = true;
        allowZooming = true;
        allowRotation = true;

        isCameraAnimating = false;

        startZoomDistance = 0f;
        zoomDeltaDistance = 0f;
        zoomingSize = 5.5f;
        m_cameraRotationY = 0f;

        panningDeltaPosition = Vector2.zero;
        rotatingDeltaPosition = Vector2.zero;

        // Computed once from the screen size at Awake. Both raycasts use it as the screen centre.
        screenMidPoint = new Vector3( Screen.width * 0.5f , Screen.height * 0.5f );
    }

	void Update ()
    {
        // This return also skips the rotation lerp below, so a running view animation pauses while
        // interaction is disabled or a UI button is held.
        if (Singleton<MapEditorManager>.Instance.InteractionDisabled || Singleton<UIEditorManager>.Instance.UIButtonIsPressed)
            return;


        if (isCameraAnimating)
        {
            // t = deltaTime × 10 only during the 0.7 s window that inv_EndCameraAnimation closes.
            // After that, the rotation stays where the lerp left it.
            camera.transform.rotation = Quaternion.Lerp(camera.transform.rotation, viewTargetRotation, Time.deltaTime * 10f);
        }

        // Mouse controls in the editor, touch everywhere else.
        if(Application.isEditor)
        {
            UpdateCamera_Editor();
        }
        else
        {
            UpdateCamera();
        }
    }

    #region Camera Utils

    void UpdateCameraRotation()
    {
        viewEulerAngles = Vector3.zero;

        // The side view offsets yaw by -45, so m_cameraRotationY 90 gives eulerAngles (45, 45, 0),
        // looking diagonally across the grid.
        switch (Singleton<CameraEditorManager>.Instance.cameraView)
        {
            case MapEnums.eCameraView.SIDE:
                viewEulerAngles.x = viewSideAngle;
                viewEulerAngles.y = (m_cameraRotationY - 45f);
                break;
            case MapEnums.eCameraView.TOP:
                viewEulerAngles.x = viewTopAngle;
                viewEulerAngles.y = (m_cameraRotationY);
                break;
        }

        viewTargetRotation.eulerAngles = viewEulerAngles;
    }

    public void SetCameraForGridSize(MapEnums.eGridSize size)
    {
        gridSize = size;

        // Any other size keeps the previous m_cameraZoomMax.
        switch (gridSize)
        {
            case MapEnums.eGridSize.TEN:
                m_cameraZoomMax = m_cameraZoomMax_10x10;
                break;
            case MapEnums.eGridSize.TWENTY:
                m_cameraZoomMax = m_cameraZoomMax_20x20;
                break;
            case MapEnums.eGridSize.THIRTY:
                m_cameraZoomMax = m_cameraZoomMax_30x30;
                break;
        }

        // Sets both the camera and the target directly, so the fully zoomed-out view appears with
        // no easing.
        camera.orthographicSize = zoomingSize = m_cameraZoomMax;
    }

    public void SwitchCameraView()
    {
        if (Singleton<CameraEditorManager>.Instance.cameraView == MapEnums.eCameraView.SIDE)
        {
            SetCameraView(MapEnums.eCameraView.TOP);
        }
        else
        {
            SetCameraView(MapEnums.eCameraView.SIDE);
        }
    }

    public void SetCameraView(MapEnums.eCameraView m_cameraView, bool andReset = false)
    {
        Singleton<CameraEditorManager>.Instance.cameraView = m_cameraView;
        UpdateCameraView(andReset);
    }

    void UpdateCameraView(bool andReset = false)
    {
        if (andReset)
        {
            // A reset clears the yaw and snaps position and rotation at once, with no animation.
            m_cameraRotationY = 0f;
            UpdateCameraRotation();

            camera.transform.position = Vector3.zero;
            camera.transform.rotation = viewTargetRotation;
        }
        else
        {
            UpdateCameraRotation();
            isCameraAnimating = true;

            // Cancelling first restarts the 0.7 s window on each new turn. Invoke looks up methods
            // by these string names, so renaming them breaks the timers.
            CancelInvoke("inv_EndCameraAnimation");
            Invoke("inv_EndCameraAnimation", 0.7f);
        }
    }

    void inv_EndCameraAnimation()
    {
        isCameraAnimating = false;
    }

    public void ResetCameraView()
    {
        SetCameraView(Singleton<CameraEditorManager>.Instance.cameraView, true);
    }

    #endregion

    void UpdateCamera()
    {
        // Two fingers mean pinch, which handles zoom, rotation and pan together, and blocks
        // single-finger panning.
        if (Input.touchCount == 2 && allowZooming)
        {
            isZooming = true;
            isPanning = false;

            // Resets the baseline distance and angle when a finger lands or both fingers are
            // still, so the next movement is measured from here.
            if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began || (Input.GetTouch(0).phase == TouchPhase.Stationary && Input.GetTouch(1).phase == TouchPhase.Stationary))
            {
                startZoomDistance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
                zoomDeltaDistance = 0f;

                rotatingStartPosition = Input.GetTouch(1).position - Input.GetTouch(0).position;
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
            {
                // The baseline is kept while fingers move, so this delta is cumulative and added
                // again each frame. Going from 300 to 200 px apart at size 10 adds 100 × 0.0005 ×
                // 10 × 0.25 = 0.125 per frame; pinching in zooms out.
                zoomDeltaDistance = startZoomDistance - Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
                zoomingSize += zoomDeltaDistance * 0.0005f * camera.orthographicSize * 0.25f;

                if (zoomingSize < m_cameraZoomMin)
                {
                    zoomingSize = m_cameraZoomMin;
                }
                else if (zoomingSize > m_cameraZoomMax)
                {
                    zoomingSize = m_cameraZoomMax;
                }

                // Rotation
                rotatingCurrentPosition = Input.GetTouch(1).position - Input.GetTouch(0).position;
                rotatingAngleOffset = Vector2.Angle(rotatingStartPosition, rotatingCurrentPosition);

                // Twists are ignored while a previous turn is still animating.
                if (!isCameraAnimating)
                {
                    if (rotatingAngleOffset > 22f)
                    {
                        // Both vectors have z = 0, so only the z of the cross product is non-zero.
                        // Its sign gives the twist direction: negative turns by -90, positive by
                        // +90.
                        rotatingDirection = Vector3.Cross(rotatingStartPosition, rotatingCurrentPosition);
                        // Re-baselining means each further quarter turn needs another 22 degrees
                        // of twist.
                        rotatingStartPosition = Input.GetTouch(1).position - Input.GetTouch(0).position;

                        if (rotatingDirection.z < 0f)
                        {
                            m_cameraRotationY -= 90f;

                            if (m_cameraRotationY < 0f)
                            {
                                m_cameraRotationY = 270f;
                            }

                            UpdateCameraView();
                        }
                        else if (rotatingDirection.z > 0f)
                        {
                            m_cameraRotationY += 90f;

                            if (m_cameraRotationY > 270f)
                            {
                                m_cameraRotationY = 0f;
                            }

                            UpdateCameraView();
                        }
                    }
                }
            }

            if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
            {
                // Two-finger panning follows the midpoint between the fingers, using the same
                // previous-minus-current delta as one finger.
                Vector2 panPosition = new Vector2((Input.GetTouch(0).position.x + Input.GetTouch(1).position.x) * 0.5f, (Input.GetTouch(0).position.y + Input.GetTouch(1).position.y) * 0.5f);
                panningStartPosition = panPosition;
                panningDeltaPosition = Vector2.zero;
            }
            else if ( Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
            {
                Vector2 panPosition = new Vector2((Input.GetTouch(0).position.x + Input.GetTouch(1).position.x) * 0.5f, (Input.GetTouch(0).position.y + Input.GetTouch(1).position.y) * 0.5f);
                panningDeltaPosition = panningStartPosition - panPosition;
                panningStartPosition = panPosition;
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                // The pinch state clears only when both fingers end in the same frame. Otherwise,
                // it clears once no touches remain.
                if (Input.GetTouch(1).phase == TouchPhase.Ended)
                {
                    isZooming = false;
                    isPanning = false;
                }
            }

        }
        else if (Input.touchCount == 1 && allowPanning)
        {
            // After a pinch, isZooming stays true until touches drop to zero, so the finger left
            // behind does not pan.
            if (!isZooming)
            {
                isZooming = false;

                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    panningStartPosition = Input.GetTouch(0).position;
                    panningDeltaPosition = Vector2.zero;

                    // Panning is enabled only 0.08 s after touch-down, so quick taps do not move
                    // the camera.
                    CancelInvoke("inv_EnableCameraPan");
                    enableCameraPan = false;
                    Invoke("inv_EnableCameraPan", 0.08f);
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    if (enableCameraPan)
                    {
                        // Previous minus current: dragging 10 px right gives x = -10, which
                        // translates the camera left so the grid follows the finger.
                        panningDeltaPosition = panningStartPosition - Input.GetTouch(0).position;
                        panningStartPosition = Input.GetTouch(0).position;
                    }
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    CancelInvoke("inv_EnableCameraPan");

                    enableCameraPan = false;
                    isZooming = false;
                    isPanning = false;
                }
            }
        }
        else
        {
            isZooming = false;
        }

        camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, zoomingSize, zoomSpeed);

        if (enableCameraPan)
        {
            // The 3 px threshold separates a pan from a tap for code reading isPanning. It stays
            // true until release.
            if (Vector2.Distance(panningDeltaPosition, Vector2.zero) > 3f)
            {
                isPanning = true;
            }
        }

        // Decays the delta by 10% per frame, giving the pan inertia after the finger stops.
        panningDeltaPosition = Vector2.Lerp(panningDeltaPosition, Vector3.zero, panEase);

        if (movingCameraBackToActiveSpace)
        {
            panningDeltaPosition = Vector2.zero;
            camera.transform.position = Vector3.Lerp(camera.transform.position, lastCameraPosition, panEase);
        }
        else
        {
            // A ray through the screen centre must hit the grid layer. If it does, the current
            // position is stored as safe and the pan is applied.
            Ray ray = camera.ScreenPointToRay(screenMidPoint);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, Mathf.Infinity, m_GridCollisionLayerMask))
            {
                lastCameraPosition = camera.transform.position;
                panningDeltaPosition = Vector2.Lerp(panningDeltaPosition, Vector3.zero, panEase);

                // Translate uses the camera's local axes, so screen x and y map to the camera's
                // right and up at any yaw or pitch.
                camTranslateBy.x = panningDeltaPosition.x * panSpeed * camera.orthographicSize;
                camTranslateBy.y = panningDeltaPosition.y * panSpeed * camera.orthographicSize;
                camTranslateBy.z = 0f;

                camera.transform.Translate(camTranslateBy);
            }
            else
            {
                // When the centre leaves the grid, panning stops and the camera eases back toward
                // the last safe position for 0.3 s.
                movingCameraBackToActiveSpace = true;

                CancelInvoke("inv_CameraHasMovedBackToActiveSpace");
                Invoke("inv_CameraHasMovedBackToActiveSpace", 0.3f);
            }
        }
    }
    

    void inv_EnableCameraPan()
    {
        enableCameraPan = true;
    }
   
    void inv_CameraHasMovedBackToActiveSpace()
    {
        movingCameraBackToActiveSpace = false;
    }

    #region Update Camera for Editor

    void UpdateCamera_Editor()
    {
        if (allowZooming)
        {
            // Scrolling forward gives a positive axis value and shrinks the size, which zooms in.
            // A step of 0.1 at size 10 lowers the target by 1.
            zoomingSize -= Input.GetAxis("Mouse ScrollWheel") * camera.orthographicSize;

            if (zoomingSize < m_cameraZoomMin)
            {
                zoomingSize = m_cameraZoomMin;
            }
            else if (zoomingSize > m_cameraZoomMax)
            {
                zoomingSize = m_cameraZoomMax;
            }
        }

        if (allowPanning)
        {
            if (Input.GetMouseButtonDown(0))
            {
                panningStartPosition = Input.mousePosition;
                panningDeltaPosition = Vector2.zero;

                CancelInvoke("inv_EnableCameraPan");
                // Unlike touch-down, enableCameraPan is not cleared here. It is cleared on
                // mouse-up.
                Invoke("inv_EnableCameraPan", 0.08f);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                CancelInvoke("inv_EnableCameraPan");

                isPanning = false;
                enableCameraPan = false;
            }
            else if (Input.GetMouseButton(0) && enableCameraPan)
            {
                Vector2 mousePosition = Input.mousePosition;

                panningDeltaPosition = panningStartPosition - mousePosition;
                panningStartPosition = mousePosition;
            }
        }

        if (!isCameraAnimating)
        {
            if (Input.GetMouseButtonDown(2))
            {
                rotatingStartPosition = Input.mousePosition;
                rotatingDeltaPosition = Vector2.zero;
            }

            if (Input.GetMouseButton(2))
            {
                Vector2 mousePosition = Input.mousePosition;

                // The start is re-based every frame, so this is per-frame movement. A turn needs
                // more than 40 px of horizontal motion in one frame.
                rotatingDeltaPosition = rotatingStartPosition - mousePosition;
                rotatingStartPosition = mousePosition;
                isRotating = true;
            }
            else
            {
                isRotating = false;
            }
        }


        
        if (isRotating)
        {
            // Dragging right (delta below -40) turns +90, and dragging left turns -90, wrapping
            // the same way as the touch path.
            if (rotatingDeltaPosition.x < -40f)
            {
                rotatingStartPosition = Input.mousePosition;
                rotatingDeltaPosition = Vector2.zero;

                m_cameraRotationY += 90f;

                if (m_cameraRotationY > 270f)
                {
                    m_cameraRotationY = 0f;
                }

                UpdateCameraView();
            }
            else if (rotatingDeltaPosition.x > 40f)
            {
                rotatingStartPosition = Input.mousePosition;
                rotatingDeltaPosition = Vector2.zero;

                m_cameraRotationY -= 90f;

                if (m_cameraRotationY < 0f)
                {
                    m_cameraRotationY = 270f;
                }

                UpdateCameraView();
            }
        }

        camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, zoomingSize, zoomSpeed);

        if (enableCameraPan)
        {
            // The mouse threshold is 0.3 px, far lower than the 3 px used for touch.
            if (Vector2.Distance(panningDeltaPosition, Vector2.zero) > 0.3f)
            {
                isPanning = true;
            }
        }

        if (movingCameraBackToActiveSpace)
        {
            panningDeltaPosition = Vector2.zero;
            camera.transform.position = Vector3.Lerp(camera.transform.position, lastCameraPosition, panEase);
        }
        else
        {
            Ray ray = camera.ScreenPointToRay(screenMidPoint);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, Mathf.Infinity, m_GridCollisionLayerMask))
            {
                lastCameraPosition = camera.transform.position;
                panningDeltaPosition = Vector2.Lerp(panningDeltaPosition, Vector3.zero, panEase);

                camTranslateBy.x = panningDeltaPosition.x * panSpeed * camera.orthographicSize;
                camTranslateBy.y = panningDeltaPosition.y * panSpeed * camera.orthographicSize;
                camTranslateBy.z = 0f;

                camera.transform.Translate(camTranslateBy);
            }
            else
            {
                movingCameraBackToActiveSpace = true;

                CancelInvoke("inv_CameraHasMovedBackToActiveSpace");
                Invoke("inv_CameraHasMovedBackToActiveSpace", 0.3f);
            }
        }
    }

    #endregion
}
