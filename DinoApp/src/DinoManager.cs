/*
 * Runs an augmented reality placement screen on a Tango device. It requests Android permissions,
 * draws an IMGUI side panel listing 3D models (Dino wrappers built from m_Dinos) and illustrations
 * (m_painting), and routes single touches to panel selection, rotation handles or a registered
 * action script. Choosing an entry and pressing OK or the centre target starts
 * _WaitForDepthAndFindPlane, which turns the depth camera on, waits for OnTangoDepthAvailable or a
 * 3-second timer, fits a plane from the point cloud, and then instantiates or moves the object
 * there, or falls back to a fixed spot in front of the camera. m_selectedDinoIndex and
 * m_waitingPlacementObjectIndex are shared by OnGUI, the touch handlers and that coroutine, and
 * they index m_DinoList or m_painting depending on mode. One shared scale value, changed from the
 * panel, is pushed to placed models in Update, while photo and video capture, previews and
 * analytics events hang off the same GUI.
 */
using System;
using System.Collections;
using Tango;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System.Linq;
using UnityEngine.UI;
using SmartLocalization;

/// <summary>
/// Receives Tango depth and lifecycle callbacks only after Awake registers it with the scene's
/// TangoApplication. The depth camera rate stays disabled except while a placement coroutine is
/// waiting for a depth frame.
/// </summary>
public class DinoManager : MonoBehaviour, ITangoDepth, ITangoLifecycle
{
    /// <summary>
    /// Size of the open and close toggle buttons that OnGUI places at y 82 on the panel edge.
    /// </summary>
    public const float UI_TOGGLE_PANEL_WIDTH = 75;
    public const float UI_TOGGLE_PANEL_HEIGHT = 114;
    public const int UI_DINO_THUMB_MARGIN = 0;
    public const float UI_LOGO_HEIGHT = 78;
    public const float UI_LOGO_WIDTH = 204;
    public const float UI_TOGGLE_BUTTON_HEIGHT = 46;
    /// <summary>
    /// Width of the right-hand panel. The input handlers subtract Screen.width minus this value to
    /// turn screen x into panel-local x.
    /// </summary>
    public const float UI_PANEL_WIDTH = 512;
    public const float UI_DEFAULT_MARGIN = 30;
    /// <summary>
    /// Height of one list row. Row i starts at 216 * i in the scroll content, and the content
    /// height is this value times the entry count.
    /// </summary>
    public const float UI_DINO_PANEL_HEIGHT = 216;
    public const float UI_LAYER_SIZE_Y = 200;
    /// <summary>
    /// Besides padding, this also multiplies scroll input: a finger drag of 3 pixels moves the list
    /// by 30.
    /// </summary>
    public const float UI_LAYER_PADDING = 10;
    public const float UI_BUTTON_SIZE_X = 100;
    public const float UI_BUTTON_SIZE_Y = 40;
    public const float UI_PANEL_BUTTON_SIZE_X = 300;
    public const float UI_PANEL_BUTTON_SIZE_Y = 170;
    public const float UI_PANEL_BUTTON_MARGIN = 50;
    /// <summary>
    /// Rich-text size prefix. Each use closes it with "&lt;/size&gt;".
    /// </summary>
    public const string UI_BUTTON_TEXT_SIZE = "<size=26>";
    const int UI_DINO_START_X = 350;
    private Rect m_TappedGuiRect = new Rect(0, 0, 185, 150);
    /// <summary>
    /// Inspector-editable entry for one illustration. The internal fields are not serialized by
    /// Unity and hold only runtime state.
    /// </summary>
    [Serializable]
    public class Painting
    {
        public string name;
        public GameObject m_object;
        public Texture2D m_thumbnail;
        internal bool isPlaced;
        internal GameObject m_placedObject;
        /// <summary>
        /// Screen-space hit rectangle written by OnGUI on each pass and tested by the input
        /// handlers against scroll-adjusted positions.
        /// </summary>
        internal Rect GUIRect;
    }

    /// <summary>
    /// Decides whether the capture button drawn while the menu is closed takes a photo or records a
    /// video.
    /// </summary>
    private enum RecordingMode
    {
        Photo,
        Video
    }

    /// <summary>
    /// Shared scale factor for all placed models. The panel buttons keep it between 0.05 and 1,
    /// PlaceObject clamps it to the model's m_initScale entry, and ResetScale returns it to 1 once
    /// no model is active.
    /// </summary>
    private double scale = 1;
    /// <summary>
    /// -1 means nothing is selected. Otherwise it indexes m_DinoList in "3d" mode or m_painting in
    /// "illu" mode, so it must be cleared whenever the tab changes.
    /// </summary>
    private int m_selectedDinoIndex = -1;
    private bool autoScale = true;
    /// <summary>
    /// Update compares autoScale against this copy and reapplies scales only on a change.
    /// </summary>
    private bool lastAutoScaleUpdate = true;
    private RecordingMode recordingMode = RecordingMode.Photo;

    Rect windowRect = new Rect((Screen.width - 200) / 2, (Screen.height - 300) / 2, 200, 300);
    /// <summary>
    /// Either "3d" or "illu". SetMode is the only method that changes it.
    /// </summary>
    string mode = "3d";
    /// <summary>
    /// These initial values are replaced on every OnGUI pass.
    /// </summary>
    private Rect openButtonRect = new Rect(Screen.width - 40, 30, 40, 97);
    private Rect closeButtonRect = new Rect(Screen.width - 340, 30, 40, 97);
    /// <summary>
    /// Panel-local rectangle of the scrolling list below the tabs and scale bar. OnGUI sets it and
    /// the input handlers read it.
    /// </summary>
    private Rect _dinoPanelRect;

    // Tango Application and Point to Plane :
    private TangoApplication m_tangoApplication;
    /// <summary>
    /// Set to true by the placement coroutine and cleared by OnTangoDepthAvailable. The coroutine
    /// polls it once per frame.
    /// </summary>
    private bool m_findPlaneWaitingForDepth = false;
    private GameObject m_gameObject;
    /// <summary>
    /// Prefabs for the 3D list. Their order must match m_thumbs and m_initScale, which are read by
    /// Dino.Index.
    /// </summary>
    public GameObject[] m_Dinos;
    public RadialProgressScript m_VideoProgressBar;
    /// <summary>
    /// Runtime wrapper that pairs a prefab with its placed instance. Index is the prefab's position
    /// in m_Dinos.
    /// </summary>
    class Dino
    {
        public int Index;
        public GameObject originalObject;
        public GameObject instantiateObject;
        public bool IsPlaced;
        /// <summary>
        /// Read from the prefab at construction, then replaced by the instance's component in
        /// SetInstantiateObject.
        /// </summary>
        private IDinoAnimationScript _script;
        public Rect GUIRect;

        public Dino(int index, GameObject original)
        {
            Index = index;
            originalObject = original;
            _script = originalObject.GetComponent<IDinoAnimationScript>();
        }

        /// <summary>
        /// An exception thrown by the animation script is reported as not playing.
        /// </summary>
        public bool IsPlaying
        {
            get
            {
                try
                {
                    return _script != null && _script.IsPlaying();
                }
                catch
                {
                    return false;
                }
            }
        }

        public IDinoAnimationScript Script
        {
            get { return _script; }
        }

        /// <summary>
        /// Looked up on every read, using the placed instance when there is one and the prefab
        /// otherwise.
        /// </summary>
        public IDinoActionScript ActionScript
        {
            get
            {
                return (instantiateObject ?? originalObject).GetComponent<IDinoActionScript>();
            }
        }
        public bool IsPlayable
        {
            get { return _script != null; }
        }
        /// <summary>
        /// Rebinding _script here makes Script.Stop and IsPlaying act on the placed copy rather
        /// than the prefab.
        /// </summary>
        public void SetInstantiateObject(GameObject obj)
        {
            instantiateObject = obj;
            _script = obj.GetComponent<IDinoAnimationScript>();
        }
    }

    /// <summary>
    /// Screen area that captures input: the whole panel when the menu is open, and only the open
    /// button when it is closed. OnGUI reassigns it on every pass.
    /// </summary>
    Rect m_GuiRect;
    public TangoPointCloud m_pointCloud;

    bool isScaled = false;
    /// <summary>
    /// Starting at 0 while scale starts at 1 makes the first Update see a difference, so the scale
    /// is applied once at startup.
    /// </summary>
    double lastScale = 0d;

    /// <summary>
    /// Skin whose named styles are fetched with FindStyle for every panel element.
    /// </summary>
    public GUISkin ActiveButton;
    GameObject tapped;
    IDinoAnimationScript tappedScript;
    /// <summary>
    /// Can be absent from the scene, which is why Update checks it for null.
    /// </summary>
    HeightScaler m_HeightScaler;
    public Texture2D[] m_thumbs;
    /// <summary>
    /// Largest scale for each model by index. With a shared scale of 1 and an entry of 0.4,
    /// PlaceObject sets the scale to 0.4.
    /// </summary>
    public float[] m_initScale;
    [SerializeField]
    private Dino[] m_DinoList;
    /// <summary>
    /// Scroll offset of the list. The input handlers add it to touch positions so rows can be
    /// hit-tested in content coordinates.
    /// </summary>
    private Vector2 scrollGui;
    private bool m_IsLearnMode = false;
    /// <summary>
    /// Last learn-mode value pushed out. Update propagates m_IsLearnMode only when the two differ.
    /// </summary>
    private bool _lastLearnMode;
    /// <summary>
    /// True from a touch that begins on a rotation handle until that touch ends. While true,
    /// HandleTouch passes Moved phases on to HandleTouchMoved.
    /// </summary>
    private bool m_inRotation = false;
    private bool m_isScrolling = false;
    /// <summary>
    /// Kept after the touch ends. It only receives Rotate calls while m_inRotation is set.
    /// </summary>
    private RotationHandleScript currentRotationScript;
    public Texture2D m_logoImage;
    public Texture2D m_clientImage;
    public Painting[] m_painting;
    public GameObject AboutDialog;
    /// <summary>
    /// Drawn at the bottom of the screen when not empty. HideMessage clears it after a delay.
    /// </summary>
    string m_MessageToShow;
    private LearnMoreManager m_learnMoreManager;
    /// <summary>
    /// Starts open, so the panel is shown and captures input on the first frame.
    /// </summary>
    private bool m_IsMenuOpen = true;
    bool show = false;
    public Capture capture;
    public GoogleAnalyticsV4 googleAnalytics;
    SmartLocalization.LanguageManager languageManagerInstance;

    /// <summary>
    /// Both permission flags are set to true by the callbacks and are never set back to false in
    /// this class.
    /// </summary>
    bool hasWritePermission = false;
    bool hasMicPermission = false;
    /// <summary>
    /// Record whether the system answered NEVER_ASK. The values are passed to AndroidHelper when
    /// the user taps a capture button without the permission.
    /// </summary>
    bool neverAskWrite = false;
    bool neverAskRecord = false;
    AndroidRuntimePermissions.AndroidPermissionId m_requestingPermission;
    /// <summary>
    /// Index of the entry whose placement coroutine is pending, or -1 if none. OnGUI shows a
    /// disabled wait label on that row.
    /// </summary>
    private int m_waitingPlacementObjectIndex = -1;
    /// <summary>
    /// Input.GetKey stays true on every frame while Escape is held, so OnBack ignores repeats until
    /// CancelBackPressed runs one second later.
    /// </summary>
    private bool isBackPressed = false;
    private bool isRecordingVideo = false;
    /// <summary>
    /// Time.time at which the current recording stops on its own.
    /// </summary>
    private float endVideoTime;

    // Use this for initialization
    void Start()
    {
        // The handler is subscribed before the requests are sent so that no result is missed.
        // Results are told apart by permission id, not by the order of the calls.
        AndroidRuntimePermissions.s_permissionRequestCallback += OnPermissionRequestComplete;
        AndroidRuntimePermissions.RequestPermission(AndroidRuntimePermissions.AndroidPermissionId.RECORD_AUDIO);
        AndroidRuntimePermissions.RequestPermission(AndroidRuntimePermissions.AndroidPermissionId.WRITE_EXTERNAL_STORAGE);
        AndroidRuntimePermissions.RequestPermission(AndroidRuntimePermissions.AndroidPermissionId.CAMERA);
    }

    /// <summary>
    /// Camera results that are UNKNOWN or NEVER_ASK go to AndroidHelper.ForceCameraPermission, with
    /// force set only for NEVER_ASK. Write and record results set a granted flag on GRANTED or
    /// ALREADY_RESOLVED, and otherwise keep the never-ask state for a later forced request.
    /// </summary>
    void OnPermissionRequestComplete(AndroidRuntimePermissions.PermissionRequestResultData result)
    {
        if (result.m_permissionId == AndroidRuntimePermissions.AndroidPermissionId.CAMERA)
        {
            if (result.m_permissionResultId == AndroidRuntimePermissions.AndroidPermissionResultId.UNKNOWN || result.m_permissionResultId == AndroidRuntimePermissions.AndroidPermissionResultId.NEVER_ASK)
            {
                // Forcing by duplicating permission ! 
                bool force = result.m_permissionResultId == AndroidRuntimePermissions.AndroidPermissionResultId.NEVER_ASK;
                AndroidHelper.ForceCameraPermission(force);
            }
        }

        if (result.m_permissionId == AndroidRuntimePermissions.AndroidPermissionId.WRITE_EXTERNAL_STORAGE)
        {
            if (result.m_permissionResultId == AndroidRuntimePermissions.AndroidPermissionResultId.GRANTED || result.m_permissionResultId == AndroidRuntimePermissions.AndroidPermissionResultId.ALREADY_RESOLVED)
            {
                hasWritePermission = true;
            }
            else
            {
                neverAskWrite = result.m_permissionResultId == AndroidRuntimePermissions.AndroidPermissionResultId.NEVER_ASK;
                Debug.Log("No write permission : never is " + neverAskWrite);
            }
        }

        if (result.m_permissionId == AndroidRuntimePermissions.AndroidPermissionId.RECORD_AUDIO)
        {
            if (result.m_permissionResultId == AndroidRuntimePermissions.AndroidPermissionResultId.GRANTED || result.m_permissionResultId == AndroidRuntimePermissions.AndroidPermissionResultId.ALREADY_RESOLVED)
            {
                hasMicPermission = true;
            }
            else
            {
                neverAskRecord = result.m_permissionResultId == AndroidRuntimePermissions.AndroidPermissionResultId.NEVER_ASK;
                Debug.Log("No record permission : never is " + neverAskRecord);
            }
        }
    }

    /// <summary>
    /// Parses a JSON message such as {"permissionId":1}. Id 1 marks write access as granted, and
    /// any other id marks the microphone as granted.
    /// </summary>
    public void OnForcePermissionFinished(string message) {
        var obj = JsonUtility.FromJson<ForcePermissionResult>(message);
        if (obj.permissionId == 1)
        {
            hasWritePermission = true;
        }
        else
        {
            hasMicPermission = true;
        }
    }

    /// <summary>
    /// JsonUtility fills only public fields of a Serializable class, so the field name must match
    /// the JSON key.
    /// </summary>
    [Serializable]
    public class ForcePermissionResult
    {
        public int permissionId;
    }

    void Awake()
    {
        // Keeps the screen awake while the device is being used for AR.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        languageManagerInstance = LanguageManager.Instance;

        // A TangoApplication must exist in the scene, because Register is called on the result
        // right away.
        m_tangoApplication = FindObjectOfType<TangoApplication>();
        m_tangoApplication.Register(this);

        m_HeightScaler = FindObjectOfType<HeightScaler>();
        m_learnMoreManager = FindObjectOfType<LearnMoreManager>();
        // The true argument also finds the RawImage while the preview container is inactive.
        m_previewImage = m_previewContainer.GetComponentInChildren<RawImage>(true);
        InstantiateList();

        // The analytics session is opened here and closed in Destroy, and LogEvent reports into
        // it.
        googleAnalytics.StartSession();
    }

    void StartVideo() {
        AndroidHelper.ShowVideo();
        LogEvent(new EventHitBuilder()
           .SetEventCategory("Video")
           .SetEventAction("Start")
       );
    }

    /// <summary>
    /// Undoes the Tango registration made in Awake and closes the analytics session.
    /// </summary>
    void Destroy()
    {
        m_tangoApplication.Unregister(this);
        googleAnalytics.StopSession();
    }

    void InstantiateList()
    {
        // Each Dino gets its array position as Index, which later drives row layout, thumbnails
        // and per-model scale limits.
        m_DinoList = new Dino[m_Dinos.Length];

        for (int i = 0; i < m_Dinos.Length; i++)
        {
            m_DinoList[i] = new Dino(i, m_Dinos[i]);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Moves the progress bar forward while recording. With m_TotalSec 10 and a start at t=100,
        // endVideoTime is 110; at t=104, remain is 6 and elapsedSec is 4; from t=110 on, recording
        // stops.
        if (isRecordingVideo) {
            float remain = endVideoTime - Time.time;
            if (remain > 0)
            {
                m_VideoProgressBar.elapsedSec = m_VideoProgressBar.m_TotalSec - remain;
            }
            else
            {
                StopVideoRecord();
            }
        }

        if (m_HeightScaler != null)
        {
            // Pushed on every frame, whether or not the value changed.
            m_HeightScaler.SetAutoScale(autoScale);
        }

        // Rescales placed models only when the scale or autoScale changed since the last frame.
        // Because ReduceSize and the panel buttons change scale, the new value reaches every
        // active model on the next frame.
        if (lastAutoScaleUpdate != autoScale || lastScale != scale)
        {
            UpdateObjectScale();
            lastScale = scale;
            lastAutoScaleUpdate = autoScale;

            //force reset to update colliders scale
            if (autoScale)
            {
                foreach (Dino dino in m_DinoList)
                {
                    if (dino.instantiateObject != null && dino.instantiateObject.activeInHierarchy)
                    {
                        dino.instantiateObject.SetActive(false);
                        dino.instantiateObject.SetActive(true);
                    }
                }
            }
        }

        // Pushes a learn-mode change to each active model's LearnMoreScript and to the
        // LearnMoreManager once, then records the value so it is not sent again.
        if (_lastLearnMode != m_IsLearnMode)
        {
            foreach (Dino dino in m_DinoList)
            {
                if (dino.instantiateObject != null && dino.instantiateObject.activeInHierarchy)
                {
                    LearnMoreScript script = dino.instantiateObject.GetComponent<LearnMoreScript>();
                    if (script != null)
                    {
                        script.switchLearnMode(m_IsLearnMode);
                    }
                }
            }

            m_learnMoreManager.setLearnMode(m_IsLearnMode);
            _lastLearnMode = m_IsLearnMode;
        }
        // A touch that was consumed ends the frame's input, so Escape is not checked on that
        // frame.
        if (HandleTouch())
            return;
        if (Input.GetKey(KeyCode.Escape))
        {
            OnBack();
        }
    }

    /// <summary>
    /// Each press does exactly one thing, in this order: close the menu, stop a recording, hide the
    /// About dialog, or quit the app.
    /// </summary>
    void OnBack()
    {
        if (isBackPressed)
        {
            return;
        }
        isBackPressed = true;
        if (m_IsMenuOpen)
        {
            m_IsMenuOpen = false;
        }
        else if (isRecordingVideo)
        {
            StopVideoRecord();
        }
        else if (AboutDialog.activeInHierarchy)
        {
            AboutDialog.SetActive(false);
        }
        else
        {
            AndroidHelper.AndroidQuit();
        }
        // Allows the next back press after one second. See isBackPressed.
        Invoke("CancelBackPressed", 1f);
    }

    void CancelBackPressed()
    {
        isBackPressed = false;
    }

    /// <summary>
    /// Mouse version of HandleTouch. Returns true when the click was consumed by a rotation handle
    /// or by the panel.
    /// </summary>
    bool HandleMouse()
    {
        if (Input.GetMouseButtonDown(0) || (m_isScrolling && (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))))
        {
            // Flips y because Input.mousePosition starts at the bottom left while GUI rects start
            // at the top left. With a screen height of 1080, a mouse y of 1000 becomes GUI y 80.
            Vector2 position = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // World hits come first. With an action script registered, a new empty GameObject at
            // the hit point is handed to the controller as the move target.
            if (Physics.Raycast(ray, out hit))
            {
                if (m_currentActionScript != null)
                {
                    var obj = new GameObject();
                    obj.transform.position = hit.point;
                    (m_currentActionScript as IDinoController).Move(obj.transform);
                }
                else
                {
                    GameObject target = hit.collider.gameObject;
                    // Finds the rotation handle on the hit collider's object or on one of its
                    // ancestors, so hitting a child collider of a placed model still rotates the
                    // model.
                    RotationHandleScript script = target.GetComponent<RotationHandleScript>() ?? target.GetComponentInParent<RotationHandleScript>();

                    if (script != null)
                    {
                        m_inRotation = true;
                        currentRotationScript = script;
                        currentRotationScript.StartRotation(Input.mousePosition);
                        return true;
                    }

                }
            }

            if (m_IsMenuOpen)
            {
                if (m_GuiRect.Contains(position) || m_isScrolling)
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        // Adds the scroll offset to the point so it can be compared with each
                        // row's GUIRect, whose y is measured in scroll content.
                        Vector2 realpos = new Vector2(position.x + scrollGui.x, position.y + scrollGui.y);
                        if (mode == "3d")
                        {
                            // Shifts the point into panel-local coordinates before testing the
                            // list area. On a 1920-wide screen, x 1500 becomes 92.
                            if (_dinoPanelRect.Contains(position - new Vector2(Screen.width - UI_PANEL_WIDTH, 0)))
                            {
                                foreach (Dino dino in m_DinoList)
                                {
                                    if (dino.IsPlaced)
                                    {
                                        continue;
                                    }
                                    if (dino.GUIRect.Contains(realpos))
                                    {
                                        Debug.Log("click " + dino.Index);
                                        if (m_selectedDinoIndex == dino.Index)
                                        {
                                            // Cancel selection touch 
                                            if (!EventSystem.current.IsPointerOverGameObject() && UnityEngine.GUIUtility.hotControl == 0)
                                            {
                                                m_selectedDinoIndex = -1;
                                            }
                                        }
                                        else
                                        {
                                            m_selectedDinoIndex = dino.Index;
                                        }
                                        return true;
                                    }
                                }
                            }
                            // A click inside the panel that hits no unplaced row clears the
                            // selection.
                            m_selectedDinoIndex = -1;
                        }
                        else
                        {
                            if (_dinoPanelRect.Contains(position - new Vector2(Screen.width - UI_PANEL_WIDTH, 0)))
                            {
                                int index = 0;
                                foreach (var painting in m_painting)
                                {
                                    if (painting.isPlaced)
                                    {
                                        index++;
                                        continue;
                                    }
                                    if (painting.GUIRect.Contains(realpos))
                                    {
                                        Debug.Log("click " + index);
                                        if (m_selectedDinoIndex == index)
                                        {
                                        }
                                        else
                                        {
                                            m_selectedDinoIndex = index;
                                        }
                                        return true;
                                    }
                                    index++;
                                }
                            }
                            m_selectedDinoIndex = -1;
                        }
                    }
                    else if (Input.GetMouseButtonUp(0))
                    {
                        if (m_isScrolling)
                        {
                            m_isScrolling = false;
                            return true;
                        }
                    }
                    else if (Input.GetMouseButton(0))
                    {
                        // The mouse wheel scrolls the list by ten times its delta, and the
                        // selection is dropped while scrolling.
                        scrollGui = new Vector2(scrollGui.x, scrollGui.y - Input.mouseScrollDelta.y * UI_LAYER_PADDING);
                        m_selectedDinoIndex = -1;
                        m_isScrolling = true;
                    }
                    // Any mouse interaction inside the panel or during a scroll is consumed.
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Reacts only to single-finger input. Any other finger count returns false, so Update goes on
    /// to check the back key.
    /// </summary>
    bool HandleTouch()
    {
        if (Input.touchCount == 1)
        {
            Touch t = Input.GetTouch(0);
            Vector2 position = new Vector2(t.position.x, Screen.height - t.position.y);
            // While an action script is registered, a Began touch that is not over a uGUI object
            // or an active IMGUI control starts a depth-based placement that moves the controller
            // to the tapped plane. Every path that does not return early returns false at the end
            // of the method.
            if (m_currentActionScript != null)
            {
                if (t.phase == TouchPhase.Began)
                {
                    if (EventSystem.current.IsPointerOverGameObject(0))
                    {
                        return true;
                    }
                    else
                    {
                        if (UnityEngine.GUIUtility.hotControl != 0)
                        {
                            return true;
                        }
                    }

                    // Passes the raw touch position in screen coordinates, which the point cloud's
                    // FindPlane uses with the camera.
                    StartCoroutine(_WaitForDepthAndFindPlane(t.position));
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if (m_IsMenuOpen)
                {
                    // m_isScrolling keeps a drag that started in the panel captured even after the
                    // finger leaves the panel area.
                    if (m_GuiRect.Contains(position) || m_isScrolling)
                    {
                        if (t.phase == TouchPhase.Began)
                        {
                            // List hit test, mapped to content space. For example, with the list
                            // top at 164, row 2 spans 596 to 812; a touch at GUI y 300 with a
                            // scroll of 400 gives 700, which selects row 2.
                            Vector2 realpos = new Vector2(position.x + scrollGui.x, position.y + scrollGui.y);
                            if (_dinoPanelRect.Contains(position - new Vector2(Screen.width - UI_PANEL_WIDTH, 0)))
                            {
                                if (mode == "3d")
                                {
                                    foreach (Dino dino in m_DinoList)
                                    {
                                        if (dino.IsPlaced)
                                        {
                                            continue;
                                        }
                                        if (dino.GUIRect.Contains(realpos))
                                        {
                                            // Tapping the already-selected row clears the
                                            // selection, but only when neither a uGUI object nor
                                            // an IMGUI control holds the pointer.
                                            if (m_selectedDinoIndex == dino.Index)
                                            {
                                                // Cancel selection touch 
                                                if (!EventSystem.current.IsPointerOverGameObject(t.fingerId) && UnityEngine.GUIUtility.hotControl == 0)
                                                {
                                                    m_selectedDinoIndex = -1;
                                                }
                                            }
                                            else
                                            {
                                                m_selectedDinoIndex = dino.Index;
                                            }
                                            return true;
                                        }
                                    }
                                }
                                else
                                {
                                    // index counts every illustration, placed ones included, so it
                                    // stays equal to the position in m_painting.
                                    int index = 0;
                                    foreach (var painting in m_painting)
                                    {
                                        if (painting.isPlaced)
                                        {
                                            index++;
                                            continue;
                                        }
                                        if (painting.GUIRect.Contains(realpos))
                                        {
                                            Debug.Log("click " + index);
                                            if (m_selectedDinoIndex == index)
                                            {
                                                // Cancel selection touch 
                                                if (!EventSystem.current.IsPointerOverGameObject(t.fingerId) && UnityEngine.GUIUtility.hotControl == 0)
                                                {
                                                    m_selectedDinoIndex = -1;
                                                }
                                            }
                                            else
                                            {
                                                m_selectedDinoIndex = index;
                                            }
                                            return true;
                                        }
                                        index++;
                                    }
                                }
                            }
                        }
                        if (t.phase == TouchPhase.Moved)
                        {
                            // A drag moves the list by ten times the finger delta. Dragging up by
                            // 5 pixels adds 50 to the scroll offset.
                            scrollGui = new Vector2(scrollGui.x, scrollGui.y + t.deltaPosition.y * UI_LAYER_PADDING);
                            m_isScrolling = true;
                        }
                        if (t.phase == TouchPhase.Ended && m_isScrolling)
                        {
                            m_isScrolling = false;
                            return true;
                        }
                        // Every touch inside the panel area is consumed, even when it hits no row.
                        return true;
                    }
                }
                // Outside the panel and with no rotation in progress, only the Began phase goes on
                // to the raycast. All other phases are consumed here.
                if (!m_inRotation)
                {
                    if (Input.GetTouch(0).phase != TouchPhase.Began)
                    {
                        return true;
                    }
                }

                // Stationary and Canceled phases during a rotation match no case and fall through
                // to return false.
                switch (t.phase)
                {
                    case TouchPhase.Began:
                        return HandleTouchBegan(t);

                    case TouchPhase.Moved:
                        return HandleTouchMoved(t);

                    case TouchPhase.Ended:
                        m_inRotation = false;
                        return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Hands the current screen point to the rotation handle chosen in HandleTouchBegan. The touch
    /// is consumed even when no handle is set.
    /// </summary>
    bool HandleTouchMoved(Touch t)
    {
        if (currentRotationScript != null)
        {
            currentRotationScript.Rotate(t.position);
        }
        return true;
    }

    /// <summary>
    /// A touch inside m_GuiRect is consumed without a raycast. When the menu is closed, that
    /// rectangle is only the open button.
    /// </summary>
    bool HandleTouchBegan(Touch t)
    {
        Vector2 position = new Vector2(t.position.x, Screen.height - t.position.y);
        Camera cam = Camera.main;
        if (m_GuiRect.Contains(position))
        {
            return true;
        }

        RaycastHit hit;
        if (Physics.Raycast(cam.ScreenPointToRay(t.position), out hit))
        {
            GameObject target = hit.collider.gameObject;
            RotationHandleScript script = target.GetComponent<RotationHandleScript>() ?? target.GetComponentInParent<RotationHandleScript>();
            if (script != null)
            {
                m_inRotation = true;
                currentRotationScript = script;
                currentRotationScript.StartRotation(t.position);

                return true;
            }
        }

        // Returns false when no rotation handle was hit, which leaves the frame's input free for
        // the back-key check.
        return false;
    }

    /// <summary>
    /// IMGUI calls this several times per frame (layout, repaint, input), so every rectangle and
    /// hit rect is rebuilt on each call.
    /// </summary>
    void OnGUI()
    {
        openButtonRect = new Rect(Screen.width - UI_TOGGLE_PANEL_WIDTH, 82, UI_TOGGLE_PANEL_WIDTH, UI_TOGGLE_PANEL_HEIGHT);
        // The close button sits just left of the open panel, and the open button sits at the right
        // edge of the screen.
        closeButtonRect = new Rect(Screen.width - (UI_PANEL_WIDTH + UI_TOGGLE_PANEL_WIDTH), 82, UI_TOGGLE_PANEL_WIDTH, UI_TOGGLE_PANEL_HEIGHT);
        m_GuiRect = new Rect(Screen.width - UI_PANEL_WIDTH, 0, UI_PANEL_WIDTH, Screen.height);

        GUI.skin = ActiveButton;
        // Builds the list if it is still missing, so the loops below have entries to draw.
        if (m_DinoList == null)
        {
            InstantiateList();
        }

        // While recording, none of the panel, capture or About controls are drawn. Only the
        // message box below still appears.
        if (isRecordingVideo)
        {
        }
        else
        {
            int btnSize = 113;
            // The About button closes the menu, drops the selection and closes any open info
            // hotspot before showing the dialog.
            if (GUI.Button(new Rect(UI_BUTTON_SIZE_Y, UI_DEFAULT_MARGIN, btnSize, btnSize), string.Empty, GUI.skin.FindStyle("AboutButton")))
            {
                m_IsMenuOpen = false;
                m_selectedDinoIndex = -1;
                AboutDialog.SetActive(true);
                if (m_currentInfoScript != null)
                {
                    m_currentInfoScript.SwitchLearnMore();
                    m_currentInfoScript = null;
                    InfoBehaviorHelper.m_currentHotSpot = null;
                }
            }

            if (GUI.Button(new Rect(UI_BUTTON_SIZE_Y, 178, btnSize, btnSize), string.Empty, GUI.skin.FindStyle("VideoButton")))
            {
                m_selectedDinoIndex = -1;
                StartVideo();
            }

            if (!m_IsMenuOpen)
            {
                if (GUI.Button(openButtonRect, string.Empty, GUI.skin.FindStyle("OpenButtonStyle")))
                {
                    // Opening the menu unregisters the action script, so touches go back to the
                    // panel instead of moving a controller.
                    m_IsMenuOpen = true;
                    UnregisterActionScript();
                    if (m_currentInfoScript != null)
                    {
                        m_currentInfoScript.SwitchLearnMore();
                        m_currentInfoScript = null;
                        InfoBehaviorHelper.m_currentHotSpot = null;
                    }
                }

                if (recordingMode == RecordingMode.Photo)
                {
                    if (GUI.Button(new Rect(Screen.width - 156, Screen.height - 156, 139, 139), string.Empty, GUI.skin.FindStyle("PhotoButton")))
                    {
                        // Without write permission, the tap asks AndroidHelper to request it again
                        // instead of taking the photo.
                        if (hasWritePermission)
                        {
                            TakePicture();
                        }
                        else
                        {
                            AndroidHelper.ForceWritePermission(neverAskWrite);
                        }
                    }

                    if (GUI.Button(new Rect(Screen.width - 286, Screen.height - 156, 139, 139), string.Empty, GUI.skin.FindStyle("CameraSwitch")))
                    {
                        recordingMode = RecordingMode.Video;
                    }
                }
                else
                {
                    if (GUI.Button(new Rect(Screen.width - 156, Screen.height - 156, 139, 139), string.Empty, GUI.skin.FindStyle("CameraButton")))
                    {
                        // Recording needs both permissions. endVideoTime is the current time plus
                        // the bar's total seconds, and Update stops the recording when that time
                        // is reached.
                        if (hasMicPermission && hasWritePermission)
                        {
                            endVideoTime = Time.time + m_VideoProgressBar.m_TotalSec;
                            isRecordingVideo = true;
                            capture.StartCapturing();
                            m_VideoProgressBar.gameObject.SetActive(true);

                            var placedDinos = GetPlacedDino();
                            var placedPaintings = GetPlacedPaintings();

                            // Label built from the placed names, for example "Dinos : A,B
                            // Illustrations : C". Each part is left out when its list is empty.
                            LogEvent(new EventHitBuilder()
                               .SetEventCategory("Video")
                               .SetEventAction("Take")
                               .SetEventLabel((!string.IsNullOrEmpty(placedDinos) ? "Dinos : " + placedDinos + " " : string.Empty) + (!string.IsNullOrEmpty(placedPaintings) ? "Illustrations : " + placedPaintings : string.Empty))
                           );
                        }
                        else
                        {
                            // Each missing permission is requested separately, so both requests
                            // can go out from one tap.
                            if (!hasWritePermission)
                            {
                                AndroidHelper.ForceWritePermission(neverAskWrite);

                            }
                            if (!hasMicPermission)
                            {
                                AndroidHelper.ForceRecordPermission(neverAskRecord);
                            }
                        }
                    }

                    if (GUI.Button(new Rect(Screen.width - 286, Screen.height - 156, 139, 139), string.Empty, GUI.skin.FindStyle("PhotoSwitch")))
                    {
                        recordingMode = RecordingMode.Photo;
                    }
                }

                // While the menu is closed, only the open button area captures touches. The rest
                // of the screen reaches the raycast logic.
                m_GuiRect = openButtonRect;
            }
            else
            {
                m_GuiRect = new Rect(Screen.width - UI_PANEL_WIDTH, 0, UI_PANEL_WIDTH, Screen.height);
                int shadowWidth = 75;
                float y = 0f;
                // The shadow box reaches 75 pixels left of the panel so it frames the panel's
                // edge.
                GUI.Box(new Rect(m_GuiRect.x - shadowWidth, 0, m_GuiRect.width + shadowWidth, m_GuiRect.height), string.Empty, ActiveButton.FindStyle("ShadowPanel"));
                if (GUI.Button(closeButtonRect, string.Empty, GUI.skin.FindStyle("CloseButtonStyle")))
                {
                    m_IsMenuOpen = false;
                    m_selectedDinoIndex = -1;
                }

                // Everything inside this group is placed relative to the panel's top-left corner,
                // not the screen.
                GUI.BeginGroup(m_GuiRect);
                GUI.Box(new Rect(0, 0, m_GuiRect.width, m_GuiRect.height), string.Empty, ActiveButton.FindStyle("MainPanel"));

                if (GUI.Button(new Rect(0, 0, 256, 82), languageManagerInstance.GetTextValue("tab_3d_models"), GUI.skin.FindStyle(mode == "3d" ? "TabButtonSelected" : "TabButton")))
                {
                    if (mode != "3d")
                        SetMode("3d");
                }
                if (GUI.Button(new Rect(256, 0, 256, 82), languageManagerInstance.GetTextValue("tab_illustrations"), GUI.skin.FindStyle(mode == "illu" ? "TabButtonSelected" : "TabButton")))
                {
                    if (mode != "illu")
                        SetMode("illu");
                }
                // y tracks the panel layout: 82 after the tabs, then 164 after the scale bar,
                // where the list begins.
                y += 82;

                if (mode == "3d")
                {
                    // Percentage shown on the label. A scale of 0.35 gives 35. The minus button is
                    // disabled at 5% or below, or when no model is active.
                    int scalePercent = Mathf.RoundToInt((float)scale * 100);
                    GUI.Box(new Rect(0, y, UI_PANEL_WIDTH, 82), string.Empty, GUI.skin.FindStyle("ScalePanel"));
                    GUI.enabled = HasDinoInScene() && scalePercent > 5;
                    // RepeatButton fires every frame while held; scaleStepLocked with UnlockScaleStep
                    // limits changes to one 0.05 step per 0.2 seconds.
                    if (GUI.RepeatButton(new Rect(0, y, 161, 82), string.Empty, GUI.skin.FindStyle("ScaleMinusButton")) && !scaleStepLocked)
                    {
                        // Steps down by 0.05 and then clamps at 0.05, so the scale cannot go below
                        // the smallest step.
                        if (scale > 0.05)
                        {
                            scale -= 0.05f;
                        }
                        scaleStepLocked = true;
                        StartCoroutine("UnlockScaleStep");
                        scale = Math.Max(scale, 0.05f);
                    }
                    GUI.enabled = true;
                    GUI.Label(new Rect(162, y, 188, 82), string.Format("{0}%", scalePercent), GUI.skin.FindStyle("ScaleLabel"));
                    GUI.enabled = HasDinoInScene() && scalePercent < 100;
                    // Enabled only below 100%. A step from 0.95 lands at about 1.0 and is clamped
                    // to exactly 1.
                    if (GUI.RepeatButton(new Rect(351, y, 161, 82), string.Empty, GUI.skin.FindStyle("ScalePlusButton")) && !scaleStepLocked)
                    {
                        if (scale < 1)
                        {
                            scale += 0.05f;
                        }
                        scale = Math.Min(scale, 1.0f);
                        scaleStepLocked = true;
                        StartCoroutine("UnlockScaleStep");
                    }
                    GUI.enabled = true;

                    y += 82f;
                    // The list fills the panel from y 164 to the bottom of the screen, in
                    // panel-local coordinates.
                    _dinoPanelRect = new Rect(0, y, UI_PANEL_WIDTH, Screen.height - y);
                    GUI.BeginGroup(_dinoPanelRect);
                    GUI.Box(new Rect(0, 0, _dinoPanelRect.width, _dinoPanelRect.height), string.Empty, GUI.skin.FindStyle("ScrollPanel"));
                    // The scroll content is 216 pixels per model and 20 pixels narrower than the
                    // view, leaving room for the scrollbar.
                    scrollGui = GUI.BeginScrollView(new Rect(0, 0, _dinoPanelRect.width, _dinoPanelRect.height), scrollGui, new Rect(0, 0, _dinoPanelRect.width - 20, UI_DINO_PANEL_HEIGHT * m_DinoList.Length));
                    foreach (Dino dino in m_DinoList)
                    {
                        // The hit rect takes its x from the screen and its y from the list top
                        // plus the row offset, which is the space HandleTouch builds realpos in.
                        dino.GUIRect = new Rect(m_GuiRect.x, y + UI_DINO_PANEL_HEIGHT * dino.Index, UI_PANEL_WIDTH, UI_DINO_PANEL_HEIGHT);
                        // Each card is inset 7 pixels inside its 216-pixel row.
                        GUI.BeginGroup(new Rect(7, 7 + UI_DINO_PANEL_HEIGHT * dino.Index, 505, 202));
                        GUI.Box(new Rect(0, 0, 505, 202), new GUIContent(dino.originalObject.name), m_selectedDinoIndex == dino.Index ? GUI.skin.FindStyle("SelectedObjectPanel") : GUI.skin.FindStyle("ObjectPanel"));
                        GUI.DrawTexture(new Rect(0, 0, 202, 202), m_thumbs[dino.Index]);
                        // A row shows one of four states: a disabled wait label while its
                        // placement is pending, an OK button when selected, action and remove
                        // buttons when placed, or a hint otherwise.
                        if (m_waitingPlacementObjectIndex == dino.Index)
                        {
                            GUI.enabled = false;
                            GUI.Label(new Rect(213, 126, 176, 48), UI_BUTTON_TEXT_SIZE + languageManagerInstance.GetTextValue("wait_label") + "</size>", GUI.skin.FindStyle("PlaceButton"));
                            GUI.enabled = true;
                        }
                        else if (m_selectedDinoIndex == dino.Index)
                        {
                            if (GUI.Button(new Rect(213, 126, 176, 48), UI_BUTTON_TEXT_SIZE + languageManagerInstance.GetTextValue("ok_label") + "</size>", GUI.skin.FindStyle("PlaceButton")))
                            {
                                // OK places the model from the screen centre. The selection is
                                // cleared because the pending index now tracks this row.
                                m_waitingPlacementObjectIndex = m_selectedDinoIndex;
                                StartCoroutine(_WaitForDepthAndFindPlane(new Vector2(Screen.width / 2, Screen.height / 2)));
                                m_selectedDinoIndex = -1;
                            }
                        }
                        else if (dino.IsPlaced)
                        {
                            int x = 213;
                            IDinoActionScript script = dino.ActionScript;
                            if (script != null)
                            {
                                // Action buttons are laid out from x 213 in steps of 95, and
                                // REMOVE follows the last one. With two actions, they sit at 213
                                // and 308, and REMOVE sits at 403.
                                var actionButtons = script.getButtons();
                                if (actionButtons != null && actionButtons.Length > 0)
                                {
                                    for (int index = 0; index < actionButtons.Length; index++)
                                    {
                                        var button = actionButtons[index];
                                        if (GUI.Button(new Rect(x, 103, 60, 60), button.Text, button.Style))
                                        {
                                            LogEvent(new EventHitBuilder()
                                               .SetEventCategory("Dino")
                                               .SetEventAction(button.ToString())
                                               .SetEventLabel(dino.originalObject.name)
                                           );

                                            // Runs the action and then closes the menu.
                                            button.onAction();
                                            m_IsMenuOpen = false;
                                        }
                                        x += 95;
                                    }
                                }
                            }

                            if (GUI.Button(new Rect(x, 103, 60, 60), UI_BUTTON_TEXT_SIZE + "REMOVE</size>", GUI.skin.FindStyle("RemoveObjButton")))
                            {
                                // Stops the instance's animation before destroying it. ResetScale
                                // then returns the scale to 1 only if no other model is still
                                // active.
                                if (dino.Script != null)
                                {
                                    dino.Script.Stop();
                                }
                                Destroy(dino.instantiateObject);
                                dino.instantiateObject = null;
                                dino.IsPlaced = false;
                                ResetScale();
                                LogEvent(new EventHitBuilder()
                                   .SetEventCategory("Dino")
                                   .SetEventAction("Remove")
                                   .SetEventLabel(dino.originalObject.name)
                               );
                            }
                        }
                        else
                        {
                            GUI.Label(new Rect(213, 126, 176, 48), languageManagerInstance.GetTextValue("tap_to_position"), GUI.skin.FindStyle("PositionLabel"));
                        }

                        GUI.EndGroup();
                        // Two-pixel separator at the bottom of each row.
                        GUI.Box(new Rect(0, UI_DINO_PANEL_HEIGHT * (dino.Index + 1) - 2, UI_PANEL_WIDTH, 2), string.Empty, GUI.skin.FindStyle("BlackSeparator"));
                    }
                    GUI.EndScrollView();
                    GUI.EndGroup();
                }
                else
                {
                    // The illustration tab uses the same layout, with rows indexed by a local
                    // counter that matches positions in m_painting.
                    _dinoPanelRect = new Rect(0, y, UI_PANEL_WIDTH, Screen.height - y);
                    GUI.BeginGroup(_dinoPanelRect);
                    GUI.Box(new Rect(0, 0, _dinoPanelRect.width, _dinoPanelRect.height), string.Empty, GUI.skin.FindStyle("ScrollPanel"));
                    scrollGui = GUI.BeginScrollView(new Rect(0, 0, _dinoPanelRect.width, _dinoPanelRect.height), scrollGui, new Rect(0, 0, _dinoPanelRect.width - 20, UI_DINO_PANEL_HEIGHT * m_painting.Length));
                    // Draw Illu
                    int index = 0;
                    foreach (var ill in m_painting)
                    {
                        ill.GUIRect = new Rect(m_GuiRect.x, y + UI_DINO_PANEL_HEIGHT * index, UI_PANEL_WIDTH, UI_DINO_PANEL_HEIGHT);
                        GUI.BeginGroup(new Rect(7, 7 + UI_DINO_PANEL_HEIGHT * index, 505, 202));
                        // Illustration rows show the thumbnail as the box content and the name as
                        // a label beside it.
                        GUI.Box(new Rect(0, 1, 210, UI_LAYER_SIZE_Y), new GUIContent(ill.m_thumbnail), m_selectedDinoIndex == index ? GUI.skin.FindStyle("SelectedIlluPanel") : GUI.skin.FindStyle("IlluPanel"));
                        GUI.Label(new Rect(213, 5, 505, UI_PANEL_BUTTON_MARGIN), ill.name, GUI.skin.FindStyle("IllustrationPanel"));

                        if (m_waitingPlacementObjectIndex == index)
                        {
                            GUI.enabled = false;
                            GUI.Label(new Rect(213, 126, 176, 48), UI_BUTTON_TEXT_SIZE + languageManagerInstance.GetTextValue("wait_label") + "</size>", GUI.skin.FindStyle("PlaceButton"));
                            GUI.enabled = true;
                        }
                        else if (m_selectedDinoIndex == index)
                        {
                            if (GUI.Button(new Rect(213, 126, 176, 48), UI_BUTTON_TEXT_SIZE + languageManagerInstance.GetTextValue("ok_label") + "</size>", GUI.skin.FindStyle("PlaceButton")))
                            {
                                m_waitingPlacementObjectIndex = m_selectedDinoIndex;
                                StartCoroutine(_WaitForDepthAndFindPlane(new Vector2(Screen.width / 2, Screen.height / 2)));
                                m_selectedDinoIndex = -1;
                            }
                        }
                        else if (ill.isPlaced)
                        {
                            if (GUI.Button(new Rect(213, 103, 60, 60), UI_BUTTON_TEXT_SIZE + "REMOVE</size>", GUI.skin.FindStyle("RemoveObjButton")))
                            {
                                // Removing an illustration destroys its placed object but leaves
                                // the shared scale unchanged.
                                Destroy(ill.m_placedObject);
                                ill.m_placedObject = null;
                                ill.isPlaced = false;
                                m_selectedDinoIndex = -1;
                                LogEvent(new EventHitBuilder()
                                   .SetEventCategory("Illustration")
                                   .SetEventAction("Remove")
                                   .SetEventLabel(ill.name)
                               );
                            }
                        }
                        else
                        {
                            GUI.Label(new Rect(213, 126, 176, 48), languageManagerInstance.GetTextValue("tap_to_hang"), GUI.skin.FindStyle("PositionLabel"));
                        }
                        GUI.EndGroup();
                        GUI.Box(new Rect(0, UI_DINO_PANEL_HEIGHT * (index + 1) - 2, UI_PANEL_WIDTH, 2), string.Empty, GUI.skin.FindStyle("BlackSeparator"));
                        index++;
                    }
                    GUI.EndScrollView();
                    GUI.EndGroup();
                }
                GUI.EndGroup();
            }
            // Client image pinned to the bottom-left margin.
            GUI.DrawTexture(new Rect(UI_BUTTON_SIZE_Y, Screen.height - (m_clientImage.height + UI_DEFAULT_MARGIN), m_clientImage.width, m_clientImage.height), m_clientImage);

            // While something is selected, a centre target button is drawn in either menu state.
            // Tapping it starts the same placement as OK.
            if (m_selectedDinoIndex != -1)
            {
                int targetSize = 124;
                if (GUI.Button(new Rect((Screen.width - targetSize) / 2, (Screen.height - targetSize) / 2, targetSize, targetSize), string.Empty, GUI.skin.FindStyle("TargetButton")))
                {
                    m_waitingPlacementObjectIndex = m_selectedDinoIndex;
                    StartCoroutine(_WaitForDepthAndFindPlane(new Vector2(Screen.width / 2, Screen.height / 2)));
                    m_selectedDinoIndex = -1;
                }
            }
        }

        // The message box is drawn even while recording, so the video-saved message can appear.
        if (!String.IsNullOrEmpty(m_MessageToShow))
        {
            float msgWidth = 600;
            GUI.Box(new Rect((Screen.width - msgWidth) / 2, Screen.height - 120, msgWidth, 70), m_MessageToShow, GUI.skin.FindStyle("BoxInfoMessage"));
        }
    }

    private void TakePicture()
    {
        // Requires a HiResScreenShots component on the same GameObject.
        GetComponent<HiResScreenShots>().TakeHiResShot();
        var placedDinos = GetPlacedDino();
        var placedPaintings = GetPlacedPaintings();

        LogEvent(new EventHitBuilder()
           .SetEventCategory("Photo")
           .SetEventAction("Take")
           .SetEventLabel((!string.IsNullOrEmpty(placedDinos) ? "Dinos : " + placedDinos + " " : string.Empty) + (!string.IsNullOrEmpty(placedPaintings) ? "Illustrations : " + placedPaintings : string.Empty))
       );
    }

    private void LogEvent(EventHitBuilder eventHitBuilder)
    {
        // The coroutine logs on its first step and ends right away. It skips the call when no
        // analytics component is assigned.
        StartCoroutine(LogEventAsync(eventHitBuilder));
    }

    IEnumerator LogEventAsync(EventHitBuilder eventHitBuilder)
    {

        if (googleAnalytics != null)
        {
            googleAnalytics.LogEvent(eventHitBuilder);
        }

        yield break;
    }

    /// <summary>
    /// Selection and pending indices point into whichever list the tab shows, so they are reset
    /// along with the scroll offset.
    /// </summary>
    void SetMode(string mode)
    {
        this.mode = mode;
        scrollGui = new Vector2(0, 0);
        m_selectedDinoIndex = -1;
        m_waitingPlacementObjectIndex = -1;
    }

    bool scaleStepLocked = false;
    IEnumerator UnlockScaleStep()
    {
        yield return new WaitForSeconds(0.2f);
        scaleStepLocked = false;
    }

    /// <summary>
    /// Counts only active placed instances. Removed models are destroyed, so they do not count.
    /// </summary>
    bool HasDinoInScene()
    {
        foreach (Dino dino in m_DinoList)
        {
            if (dino.instantiateObject != null && dino.instantiateObject.activeInHierarchy)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the scale to 1 only when no model remains active, for example after the last one is
    /// removed.
    /// </summary>
    void ResetScale()
    {
        foreach (Dino dino in m_DinoList)
        {
            if (dino.instantiateObject != null && dino.instantiateObject.activeInHierarchy)
            {
                return;
            }
        }
        scale = 1.0d;
        return;
    }

    void HideMessage()
    {
        m_MessageToShow = string.Empty;
    }

    /// <summary>
    /// This is called when the permissions update happens.
    /// </summary>
    /// <param name="permissionsGranted">
    /// If set to <c>true</c>, permissions were granted.
    /// </param>
    public void OnTangoPermissions(bool permissionsGranted)
    {
    }

    /// <summary>
    /// Connection callback.
    /// </summary>
    public void OnTangoServiceConnected()
    {
        // Depth is turned off as soon as the service connects. The placement coroutine turns it up
        // only for the length of each wait.
        m_tangoApplication.SetDepthCameraRate(Tango.TangoEnums.TangoDepthCameraRate.DISABLED);
    }

    /// <summary>
    /// Disconnection callback.
    /// </summary>
    public void OnTangoServiceDisconnected()
    {
    }

    /// <summary>
    /// Depth available callback.
    ///
    /// Note that this callback happens in the Unity thread, so it is safe to
    /// interact with Unity objects in this function, unlike other Project
    /// Tango callback functions where you should use thread safe calls to
    /// modify Unity objects.
    ///
    /// See https://developers.google.com/project-tango/unity/concepts#callbacks
    /// for more details on Project Tango callbacks.
    /// </summary>
    /// <param name="tangoDepth">Tango depth.</param>
    public void OnTangoDepthAvailable(TangoUnityDepth tangoDepth)
    {
        // Any depth frame ends the wait loop in _WaitForDepthAndFindPlane.
        m_findPlaneWaitingForDepth = false;
    }

    /// <summary>
    /// Wait for our next depth update, then finds the clicked plane.
    /// </summary>
    /// <returns>The for depth update and find plane.</returns>
    /// <param name="touchPosition">Touch position.</param>
    private IEnumerator _WaitForDepthAndFindPlane(Vector2 touchPosition)
    {
        // Placement races the depth callback against a 3-second timer; if no depth arrives first,
        // 3D models fall back to a fixed spot in front of the camera, while illustrations keep
        // waiting because the outdoor branch is limited to "3d" mode.
        // A tab switch or a newer placement changes the waiting index; this wait then places nothing.
        int index = m_waitingPlacementObjectIndex;
        // Resets the shared timeout flag before arming a new 3-second OutdoorTimeout.
        isOutdoor = false;
        Invoke("OutdoorTimeout", 3);
        m_findPlaneWaitingForDepth = true;
        m_tangoApplication.SetDepthCameraRate(Tango.TangoEnums.TangoDepthCameraRate.MAXIMUM);
        while (m_findPlaneWaitingForDepth)
        {
            // With an action script registered, the timeout is ignored and the loop keeps waiting
            // for depth.
            if (m_currentActionScript == null)
            {
                if (mode == "3d" && isOutdoor)
                {
                    if (m_waitingPlacementObjectIndex == index)
                        OutdoorPlacement();
                    yield break;
                }
            }
            yield return null;
        }

        // Depth arrived: the pending timeout is cancelled and the depth camera is turned back off.
        CancelInvoke("OutdoorTimeout");
        m_tangoApplication.SetDepthCameraRate(Tango.TangoEnums.TangoDepthCameraRate.DISABLED);
        if (m_waitingPlacementObjectIndex != index)
            yield break;
        Camera cam = Camera.main;
        Vector3 planeCenter;
        Plane plane;
        // If no plane is found at the touch point, models fall back to outdoor placement,
        // illustrations show the error, and controller moves are dropped.
        if (!m_pointCloud.FindPlane(cam, touchPosition, out planeCenter, out plane))
        {
            if (m_currentActionScript == null)
            {
                if (mode == "3d")
                {
                    // Fallback to outdoor mode
                    OutdoorPlacement();
                }
                else
                {
                    OnErrorDepth();
                }
            }

            yield break;
        }

        Vector3 up = plane.normal;
        Vector3 forward;
        // Projects the camera's forward direction onto the plane. For a floor normal (0,1,0) and a
        // camera looking along (0,0,1), right is (1,0,0) and forward comes out as (0,0,1).
        if (Vector3.Angle(plane.normal, cam.transform.forward) < 175)
        {
            Vector3 right = Vector3.Cross(up, cam.transform.forward).normalized;
            forward = Vector3.Cross(right, up).normalized;
        }
        else
        {
            // Normal is nearly parallel to camera look direction, the cross product would have too much
            // floating point error in it.
            forward = Vector3.Cross(up, cam.transform.right);
        }
        if (m_currentActionScript == null)
        {
            if (mode == "3d")
            {
                // Models need a roughly horizontal plane, meaning an absolute normal y of at least
                // 0.6, which is within about 53 degrees of vertical. A wall normal such as (1,0,0)
                // has y 0 and is rejected.
                if (up.y < 0.6 && up.y > -0.6)
                {
                    OnErrorDepth();
                    yield break;
                }
                // The check after the wait loop guarantees this index still equals the one
                // captured at the start.
                var dino = m_DinoList[m_waitingPlacementObjectIndex];
                PlaceObject(dino, planeCenter, Quaternion.LookRotation(forward, up));
            }
            else
            {

                // Illustrations accept any plane orientation, walls included.
                var paint = m_painting[m_waitingPlacementObjectIndex];
                Quaternion orientation = Quaternion.LookRotation(forward, up);
                PlacePainting(paint, planeCenter, orientation);
            }
            m_waitingPlacementObjectIndex = -1;
            m_selectedDinoIndex = -1;
        }
        else
        {
            // A controller's target keeps world up, so only its heading follows the plane.
            GameObject target = new GameObject();
            target.transform.position = planeCenter;
            target.transform.rotation = Quaternion.LookRotation(forward, Vector3.up);
            (m_currentActionScript as IDinoController).Move(target.transform);
        }
    }

    /// <summary>
    /// Puts the model 1.3 units below the camera and 1.25 units ahead along the horizontal forward
    /// direction, with no rotation. A camera at (0,1.5,0) facing +z gives (0,0.2,1.25).
    /// </summary>
    void OutdoorPlacement()
    {
        Vector3 cameraPosition = Camera.main.transform.position;
        Vector3 projectForward = new Vector3(Camera.main.transform.forward.x, 0, Camera.main.transform.forward.z);
        Vector3 target = new Vector3(cameraPosition.x, cameraPosition.y - 1.3f, cameraPosition.z) + projectForward.normalized * 1.25f;
        PlaceObject(m_DinoList[m_waitingPlacementObjectIndex], target, Quaternion.Euler(0f, 0f, 0f));
        m_waitingPlacementObjectIndex = -1;
        m_selectedDinoIndex = -1;
    }

    /// <summary>
    /// Shows the error for 2 seconds and reselects the entry that was waiting, so OK or the target
    /// can be tapped again.
    /// </summary>
    void OnErrorDepth()
    {
        m_MessageToShow = languageManagerInstance.GetTextValue("invalid_position_message");
        Invoke("HideMessage", 2f);
        m_selectedDinoIndex = m_waitingPlacementObjectIndex;
        m_waitingPlacementObjectIndex = -1;
    }

    private void PlacePainting(Painting paint, Vector3 position, Quaternion orientation)
    {
        LogEvent(new EventHitBuilder()
           .SetEventCategory("Illustration")
           .SetEventAction("Place")
           .SetEventLabel(paint.name)
       );

        // Each placement instantiates a fresh copy, then tilts it 90 degrees about its local x
        // axis after aligning it with the plane.
        paint.m_placedObject = (GameObject)GameObject.Instantiate(paint.m_object, position, orientation);
        paint.isPlaced = true;
        paint.m_placedObject.transform.Rotate(Vector3.right, 90);
    }

    /// <summary>
    /// Sets the flag that the placement coroutine polls on each frame.
    /// </summary>
    void OutdoorTimeout()
    {
        isOutdoor = true;
    }

    private void PlaceObject(Dino dino, Vector3 position, Quaternion orientation)
    {
        LogEvent(new EventHitBuilder()
          .SetEventCategory("Dino")
          .SetEventAction("Place")
          .SetEventLabel(dino.originalObject.name)
        );

        if (dino.instantiateObject == null)
        {
            // A first placement adds a 20-degree turn to the plane orientation, attaches a
            // rotation handle, and adds a gravity-free, fully frozen Rigidbody when the prefab has
            // none.
            GameObject gameObject = (GameObject)GameObject.Instantiate(dino.originalObject, position, orientation * Quaternion.Euler(new Vector3(0, 20, 0)));
            gameObject.AddComponent<RotationHandleScript>();
            if (gameObject.GetComponent<Rigidbody>() == null) {
                var rigidbody = gameObject.AddComponent<Rigidbody>();
                rigidbody.useGravity = false;
                rigidbody.constraints = RigidbodyConstraints.FreezeAll;
            }

            // Enables the collider on the root or on the first child that has one, so raycasts can
            // find the placed model.
            Collider col = gameObject.GetComponent<Collider>();
            if (col == null)
            {
                col = gameObject.GetComponentInChildren<Collider>();
            }
            if (col != null)
            {
                col.enabled = true;
            }
            dino.SetInstantiateObject(gameObject);
        }
        else
        {
            // An existing instance is moved and reactivated. Its extra 180-degree turn combines
            // with the one below to 360 degrees, so it ends up at the plane orientation.
            GameObject gameObject = dino.instantiateObject;
            dino.instantiateObject.transform.position = position;
            dino.instantiateObject.transform.rotation = orientation * Quaternion.Euler(0f, 180f, 0f);
            dino.instantiateObject.SetActive(true);
            var rigidbody = dino.instantiateObject.GetComponent<Rigidbody>();
            rigidbody.useGravity = false;
            rigidbody.constraints = RigidbodyConstraints.FreezeAll;
            Collider col = gameObject.GetComponent<Collider>();
            if (col == null)
            {
                col = gameObject.GetComponentInChildren<Collider>();
            }
            if (col != null)
            {
                col.enabled = true;
            }
        }
        // Turns the model 180 degrees about its own up axis. A new instance therefore ends up 200
        // degrees from the plane orientation.
        dino.instantiateObject.transform.Rotate(Vector3.up, 180);
        var initScale = m_initScale[dino.Index];

        // The shared scale can only shrink here. Placing a model with an m_initScale of 0.4 while
        // the scale is 1 lowers every model to 0.4 on the next Update.
        scale = Math.Min(scale, initScale);
        setScale(dino.instantiateObject, (float)scale);
        dino.IsPlaced = true;
    }

    /// <summary>
    /// Active instances get the shared scale when autoScale is on and 1 otherwise. Their
    /// LearnMoreScript always receives the shared scale.
    /// </summary>
    void UpdateObjectScale()
    {
        for (int i = 0; i < m_DinoList.Length; i++)
        {
            if (m_DinoList[i].instantiateObject != null && m_DinoList[i].instantiateObject.activeInHierarchy)
            {
                setScale(m_DinoList[i].instantiateObject, autoScale ? (float)scale : 1f);

                LearnMoreScript script = m_DinoList[i].instantiateObject.GetComponent<LearnMoreScript>();
                if (script != null)
                {
                    script.updateScale((float)scale);
                }
            }
        }
    }

    void setScale(GameObject obj, float scale)
    {
        obj.transform.localScale = new Vector3(scale, scale, scale);
    }

    // fix overlapse and small scale
    public void ReduceSize(GameObject target)
    {
        // Steps the shared scale down by 0.05, reapplies it to every active model, and toggles the
        // target so its collider picks up the new size. Update's change check then runs on the
        // next frame as well.
        if (scale > 0.05)
        {
            scale -= 0.05;
            UpdateObjectScale();
            // force update collider
            target.SetActive(false);
            target.SetActive(true);
        }
    }

    string lastCollisionSource;
    string lastCollisionTarget;

    /// <summary>
    /// Ignored when autoScale is off. Otherwise it records the latest source and target names, and
    /// skips a report that is the reverse of the pair recorded last.
    /// </summary>
    public void HandleCollision(GameObject source, GameObject target)
    {
        if (!autoScale)
            return;
        if (lastCollisionTarget == source.name && lastCollisionSource == target.name)
        {
            return;
        }
        lastCollisionTarget = target.name;
        lastCollisionSource = source.name;
    }
    //current script for action dino
    IDinoActionScript m_currentActionScript = null;
    /// <summary>
    /// While a script is registered, touches start controller moves instead of panel selection, and
    /// the message stays on screen until it is unregistered.
    /// </summary>
    public void RegisterActionScript(IDinoActionScript script, string message)
    {
        m_currentActionScript = script;
        m_MessageToShow = message;
    }

    /// <summary>
    /// With no argument, any current script is cleared. With a script, the current one is cleared
    /// only if it equals that script. The message is cleared in every case, and controllers are
    /// given OnUnregister first.
    /// </summary>
    public void UnregisterActionScript(IDinoActionScript script = null)
    {
        if (script == null || m_currentActionScript.Equals(script))
        {
            if (m_currentActionScript is IDinoController)
            {
                (m_currentActionScript as IDinoController).OnUnregister();
            }
            m_currentActionScript = null;
        }
        m_MessageToShow = string.Empty;
    }

    private IDinoInfoBehavior m_currentInfoScript = null;

    /// <summary>
    /// Kept so that the About and open buttons can close its learn-more view and clear the current
    /// hotspot.
    /// </summary>
    public void RegisterInfoScript(IDinoInfoBehavior script)
    {
        m_currentInfoScript = script;
    }

    bool isOutdoor = false;
    public void StopVideoRecord() {
        // The saved path is the picture folder joined with the name that StopCapturing returns. It
        // is also the file OpenGallery later opens.
        lastSaveFile = AndroidHelper.GetPictureFolder() + "/" + capture.StopCapturing();
        isRecordingVideo = false;
        m_VideoProgressBar.gameObject.SetActive(false);

        m_MessageToShow = languageManagerInstance.GetTextValue("video_save_message");
        Invoke("HideMessage", 5f);

        StartCoroutine(PreviewVideo(lastSaveFile));
    }

    string lastSaveFile;
    /// <summary>
    /// Stores the photo path for OpenGallery, shows the saved message for 5 seconds, and loads a
    /// preview.
    /// </summary>
    internal void OnPictureSaved(string filename)
    {
        lastSaveFile = filename;

        m_MessageToShow = languageManagerInstance.GetTextValue("photo_save_message");
        Invoke("HideMessage", 5f);

        StartCoroutine(Preview(filename));
    }

    internal void CloseMenu()
    {
        m_IsMenuOpen = false;
    }

    /// <summary>
    /// Does nothing while the menu is open.
    /// </summary>
    public void OpenGallery() {
        if (m_IsMenuOpen)
        {
            return;
        }
        AndroidHelper.OpenGallery(lastSaveFile);
    }

    [SerializeField]
    public GameObject m_previewContainer;
    RawImage m_previewImage;

    private void HidePreview()
    {
        m_previewContainer.SetActive(false);
    }

    IEnumerator Preview(string filename)
    {
        // Cancels any pending hide so it cannot close the preview that is about to load.
        CancelInvoke("HidePreview");
        filename = "file://" + filename;
        WWW www = new WWW(filename);
        yield return www;
        Texture2D texture = new Texture2D(2, 2);
        www.LoadImageIntoTexture(texture);
        www.Dispose();
        m_previewImage.texture = texture;
        m_previewContainer.SetActive(true);
    }

    IEnumerator PreviewVideo(string filename) {
        CancelInvoke("HidePreview");
        // Waits one second before asking the Android helper class for thumbnail bytes of the saved
        // video, then decodes them into the preview.
        yield return new WaitForSeconds(1f);
        AndroidJavaClass _unityHelper = new AndroidJavaClass("com.quaveria.unityhelper.UnityHelper");
        byte[] image = _unityHelper.CallStatic<byte[]>("getVideoThumbs", filename);
        Texture2D texture = new Texture2D(2, 2);
        texture.LoadImage(image);
        m_previewImage.texture = texture;
        m_previewContainer.SetActive(true);
        yield return null;
    }

    /// <summary>
    /// Comma-joined names of the active placed models, such as "A,B", or an empty string when none
    /// are active.
    /// </summary>
    string GetPlacedDino()
    {
        if (!m_DinoList.Any(t => t.instantiateObject != null && t.instantiateObject.activeInHierarchy))
        {
            return string.Empty;
        }

        return string.Join(",", m_DinoList.Where(t => t.instantiateObject != null && t.instantiateObject.activeInHierarchy).Select(t => t.originalObject.name).ToArray());
    }

    /// <summary>
    /// Comma-joined names of the illustrations whose placed object is active, or an empty string
    /// when there are none.
    /// </summary>
    string GetPlacedPaintings()
    {
        if (!m_painting.Any(t => t.m_placedObject != null && t.m_placedObject.activeInHierarchy))
        {
            return string.Empty;
        }

        return string.Join(",", m_painting.Where(t => t.m_placedObject != null && t.m_placedObject.activeInHierarchy).Select(t => t.name).ToArray());
    }
}
