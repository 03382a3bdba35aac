/*
 * Lets a UI object be triggered by a controller action and shows that action's glyph next to it
 * while UI input comes from a joystick. On Start the component walks up the hierarchy to find its
 * ControllerSelectionWindow. Update then fires Click through SendMessage when the action is
 * pressed and that window has focus. It also rebuilds the glyph a few frames after OnEnable, or
 * whenever joystick UI status changes. UpdateActionIcon decides whether a glyph should exist and
 * calls the static CreateActionIcon, which places it around the object's bounds and moves it to
 * another side if it would leave the camera view.
 */
using System;
using UnityEngine;

public class ControllerSelectable : MonoBehaviour 
{
    public bool disableSelection = false;
    public ControllerInput.eAction action = ControllerInput.eAction.none;
    public bool showActionIcon = true;
    /// <summary>
    /// Default means use defIconLocation (TopLeft); the other values pick a side or corner of the
    /// object's bounds.
    /// </summary>
    public enum eIconLocation { Default = 0, Top, Right, Left, Bottom, TopLeft, TopRight, BottomRight, BottomLeft }
    public eIconLocation iconLocation = eIconLocation.Default;

    public GameObject customSelection = null; // if there is a custom 3D highlight to show
    public GameObject[] excludeSubobjectsFromBounds = null; // subobjects to exclude when computing our combined bounds
    public GameObject[] includeObjectsInVisibilityBounds = null; // objects to include when computing visibility bounds
    public GameObject[] disableSelectionIfColliderVisible = null; // disable this button if one of these objects has an enabled collider

    /// <summary>
    /// Raised with the glyph object each time UpdateActionIcon gets a non-null icon, whether it was
    /// newly built or reused.
    /// </summary>
    public event System.Action<GameObject> ActionIconCreated;

    protected ControllerSelectionWindow parentWindow;
    protected GameObject iconSubobject;
    /// <summary>
    /// Frames left before the next UpdateActionIcon call; zero means no refresh is pending.
    /// </summary>
    protected int delayedUpdateIcon;
    /// <summary>
    /// Joystick UI state as of the last UpdateActionIcon, so Update can notice when it changes.
    /// </summary>
    protected bool haveJoystickUI;

    /// <summary>
    /// Shared by every instance: the unscaled time of the last click fired by any selectable.
    /// </summary>
    static public float lastActionClickTime;

    void Awake() {
        if (customSelection != null) {
            // Hidden at start.
            customSelection.SetActive(false);
        }
    }

    void Start() {
        UpdateParentWindow();
    }

    void OnEnable()
    {
        // wait another update for the screen-space canvas to update
        if (!ControllerInput.IsCreated ()) {
            ControllerInput.ForceCreate();
            // With 5, the icon is built on the fifth Update after enabling; with 1, on the very
            // next Update.
            delayedUpdateIcon = 5; // we don't get reliable results from GetActionControlText within the first frame of asset load (so give it some time)
        } else
            delayedUpdateIcon = 1;
    }

    void Update()
    {
        if (delayedUpdateIcon > 0) {
            delayedUpdateIcon--;
            if (delayedUpdateIcon == 0)
                UpdateActionIcon();
        } else if ((parentWindow != null) && (haveJoystickUI != ControllerInput.HaveUIInputFromJoystick())) {
            UpdateActionIcon(); // joystick UI status has changed, so update
        }

        if ((action != ControllerInput.eAction.none) && (parentWindow != null) && (parentWindow.IsFocusWindow())) {
            if (!IsDisabledIfColliderVisible ()) { // we check for invalid tag-buttons here rather than making the actual object deactive so we can remap inputs to it
                // Time.unscaledTime stays the same within a frame, so the strict comparison lets
                // only the first selectable that handles a press in a frame fire. Others bound to
                // the same action wait until a later frame.
                if (Time.unscaledTime > lastActionClickTime) {
                    if (ControllerInput.GetUIActionDown (action)) {
                        lastActionClickTime = Time.unscaledTime;
                        // Calls any method named Click on components of this GameObject.
                        gameObject.SendMessage ("Click");
                    }
                }
            }
        }
    }

    public GameObject GetIconSubobject() { return iconSubobject; }

    /// <summary>
    /// Returns true only when some listed object is active in the hierarchy and has an enabled
    /// Collider. A null array, null entries and inactive objects never disable the selection.
    /// </summary>
    public bool IsDisabledIfColliderVisible() {
        if (disableSelectionIfColliderVisible != null) {
            for (int i = 0; i < disableSelectionIfColliderVisible.Length; i++) {
                if (disableSelectionIfColliderVisible [i] != null) {
                    if (!disableSelectionIfColliderVisible [i].activeInHierarchy)
                        continue;
                    var collider = disableSelectionIfColliderVisible [i].GetComponent<Collider> ();
                    if (collider != null && collider.enabled)
                        return true;
                }
            }
        }
        return false;
    }

    protected void UpdateParentWindow()
    {
        parentWindow = null;
        // The search starts at this object itself, so a window component on the same GameObject
        // counts, and the nearest window wins.
        for (Transform t = gameObject.transform; t != null; t = t.parent)
        {
            ControllerSelectionWindow window = t.gameObject.GetComponent<ControllerSelectionWindow>();
            if (window != null)
            {
                parentWindow = window;
                return;
            }
        }

        if (parentWindow == null) Debug.LogError("no parent window");
    }

    protected void DestroyActionIcon()
    {
        if (iconSubobject != null) {
            GameObject.Destroy (iconSubobject);
            iconSubobject = null;
        }
    }

    /// <summary>
    /// Used when iconLocation is Default.
    /// </summary>
    protected static eIconLocation defIconLocation = eIconLocation.TopLeft;
    /// <summary>
    /// Glyph prefab, loaded from Resources on first use and cached for all instances.
    /// </summary>
    protected static GameObject prefabIcon;

    /// <summary>
    /// Returns null without creating anything if the action has no control text or font, or if the
    /// prefab has no TextMesh. When currIcon is given it is restyled and repositioned rather than
    /// replaced.
    /// </summary>
    public static GameObject CreateActionIcon(GameObject onObject, ControllerInput.eAction action, eIconLocation iconLocation, GameObject currIcon, bool checkIsOnScreen = true, float addCornerOffset = 0f) {
        Font font;
        string text;
        if (!ControllerInput.GetActionControlText (action, out font, out text) || font == null)
            return null;

        if (prefabIcon == null)
            prefabIcon = Resources.Load("INPUT/GlyphText_UI") as GameObject;
        GameObject o;
        if (currIcon != null)
            o = currIcon;
        else
            o = GameObject.Instantiate(prefabIcon) as GameObject;
        TextMesh tm = o.GetComponentInChildren<TextMesh> ();
        if (tm == null) {
            Debug.LogError ("error - no TextMesh");
            return null;
        }
        Renderer rtm = tm.gameObject.GetComponent<Renderer> ();

        tm.text = text;
        tm.font = font;
        rtm.material = font.material;

        var bounds = ControllerSelectionWindow.GetBounds(onObject, false);

        // activate before getting size because bounds aren't updated until next frame
        o.SetActive(true);
        // The icon is unparented before scaling so that localScale equals world scale. Setting the
        // parent again keeps the world scale, so the parent's scale does not change the glyph's
        // size.
        o.transform.parent = null;
        o.transform.localScale = prefabIcon.transform.localScale * MUI_data.scale;
        // Glyph size, used as the offset from the object's bounds.
        var bounds2 = rtm.bounds;
        o.transform.parent = onObject.transform;

        Vector3 pos = Vector3.zero; 
        var location = iconLocation;
        if (location == eIconLocation.Default)
            location = defIconLocation;

        // Side placements push the glyph out by this fraction of its size; corners use
        // addCornerOffset instead. For a TextMesh target both offsets are at least half the glyph
        // size.
        float size_reduction_ratio = 0.2f;
        if (onObject.GetComponent<TextMesh>() != null) {
            size_reduction_ratio = 0.5f;
            addCornerOffset = Mathf.Max (addCornerOffset, 0.5f);
        }

        // Pass 0 places the glyph and tests it against the camera view, switching location if it
        // spills out; pass 1 only recomputes the position for the new location.
        for (int radjust = 0; radjust < 2; radjust++) // first, we go with default location, then we adjust list of available locations to match what's actually on screen
        {
            switch (location) {
            case eIconLocation.Top:
                pos.x = bounds.center.x;
                pos.y = bounds.max.y +  bounds2.size.y * size_reduction_ratio;
                break;
            case eIconLocation.Right:
                pos.x = bounds.max.x + bounds2.size.x * size_reduction_ratio;
                pos.y = bounds.center.y;
                break;
            case eIconLocation.Left:
                pos.x = bounds.min.x - bounds2.size.x * size_reduction_ratio;
                pos.y = bounds.center.y;
                break;
            case eIconLocation.Bottom:
                pos.x = bounds.center.x;
                pos.y = bounds.min.y - bounds2.size.y * size_reduction_ratio;
                break;
            case eIconLocation.TopLeft:
                // Example: bounds.min.x = -1, bounds.max.y = 2, glyph size (0.4, 0.3),
                // addCornerOffset 0.5 gives pos (-1.2, 2.15). With offset 0 the glyph is centred
                // on the corner.
                pos.x = bounds.min.x - bounds2.size.x * addCornerOffset;
                pos.y = bounds.max.y + bounds2.size.y* addCornerOffset;
                break;
            case eIconLocation.TopRight:
                pos.x = bounds.max.x + bounds2.size.x * addCornerOffset;
                pos.y = bounds.max.y +  bounds2.size.y* addCornerOffset;
                break;
            case eIconLocation.BottomRight:
                pos.x = bounds.max.x + bounds2.size.x* addCornerOffset;
                pos.y = bounds.min.y - bounds2.size.y* addCornerOffset;
                break;
            case eIconLocation.BottomLeft:
                pos.x = bounds.min.x - bounds2.size.x * addCornerOffset;
                pos.y = bounds.min.y -  bounds2.size.y* addCornerOffset;
                break;
            default:
                break;
            }

            if (!checkIsOnScreen) 
                break;
            if (radjust > 0) // avoid infinite loopage
                break;

            // check for on-screen; if not, then recalculate
            var camera = MUI_Input.GetCamera();
            // Visible rectangle in world x/y, centred on the camera position.
            var cameraFrustrumSize = MUI_Scroll.GetFrustrumSizeAt (camera);
            float cameraTop = camera.transform.position.y + cameraFrustrumSize.y / 2f;
            float cameraBottom = camera.transform.position.y - cameraFrustrumSize.y / 2f;
            float cameraLeft = camera.transform.position.x - cameraFrustrumSize.x / 2f;
            float cameraRight = camera.transform.position.x + cameraFrustrumSize.x / 2f;
            // Only the first failing edge, checked in the order left, right, bottom, top, causes a
            // change. A location with no entry in that edge's switch stays as it is, so pass 1
            // gives the same position.
            if (pos.x - bounds2.extents.x < cameraLeft)
            {
                switch (location) {
                case eIconLocation.Top:
                    location = eIconLocation.TopRight;
                    break;
                case eIconLocation.Left:
                    location = eIconLocation.Right;
                    break;
                case eIconLocation.Bottom:
                    location = eIconLocation.BottomRight;
                    break;
                case eIconLocation.TopLeft:
                    location = eIconLocation.TopRight;
                    break;
                case eIconLocation.BottomLeft:
                    location = eIconLocation.BottomRight;
                    break;
                default:
                    break;
                }
            }
            else if (pos.x + bounds2.extents.x > cameraRight)
            {
                switch (location) {
                case eIconLocation.Top:
                    location = eIconLocation.TopLeft;
                    break;
                case eIconLocation.Right:
                    location = eIconLocation.Left;
                    break;
                case eIconLocation.Bottom:
                    location = eIconLocation.BottomLeft;
                    break;
                case eIconLocation.TopRight:
                    location = eIconLocation.TopLeft;
                    break;
                case eIconLocation.BottomRight:
                    location = eIconLocation.BottomLeft;
                    break;
                default:
                    break;
                }
            }
            else if (pos.y - bounds2.extents.y < cameraBottom)
            {
                switch (location) {
                case eIconLocation.Right:
                    location = eIconLocation.TopRight;
                    break;
                case eIconLocation.Left:
                    location = eIconLocation.TopLeft;
                    break;
                case eIconLocation.Bottom:
                    location = eIconLocation.Top;
                    break;
                case eIconLocation.BottomRight:
                    location = eIconLocation.TopRight;
                    break;
                case eIconLocation.BottomLeft:
                    location = eIconLocation.TopLeft;
                    break;
                default:
                    break;
                }
            }
            else if (pos.y + bounds2.extents.y > cameraTop)
            {
                switch (location) {
                case eIconLocation.Top:
                    location = eIconLocation.Bottom;
                    break;
                case eIconLocation.Right:
                    location = eIconLocation.BottomRight;
                    break;
                case eIconLocation.Left:
                    location = eIconLocation.BottomLeft;
                    break;
                case eIconLocation.TopLeft:
                    location = eIconLocation.BottomLeft;
                    break;
                case eIconLocation.TopRight:
                    location = eIconLocation.BottomRight;
                    break;
                default:
                    break;
                }
            } else break;
        }
            
        // The icon gets x/y from the placement and a z 0.2 less than the target object's.
        pos.z = onObject.transform.position.z - 0.2f;
        o.transform.position = pos;

        return o;
    }

    protected void UpdateActionIcon()
    {
        // Without a window nothing is done, including removing an existing icon.
        if (parentWindow == null) 
            return;

        // Stored before the early returns so Update's change check compares against the latest
        // state.
        haveJoystickUI = ControllerInput.HaveUIInputFromJoystick();

        // disabled
        if (!showActionIcon || action == ControllerInput.eAction.none) {
            DestroyActionIcon();
            return;
        }

        if (!haveJoystickUI) {
            DestroyActionIcon();
            return;
        }

        GameObject icon = CreateActionIcon (gameObject, action, iconLocation, iconSubobject);
        if (icon != null) {
            iconSubobject = icon;
            if (ActionIconCreated != null )
                ActionIconCreated (iconSubobject);
        }
        else
            DestroyActionIcon ();
    }
}
