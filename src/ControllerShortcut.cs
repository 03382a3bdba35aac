/*
 * Shows the binding of one action, either as plain text on this object's TextMesh or as a glyph
 * character on a child object instantiated from a prefab. Update calls UpdateText one frame after
 * enabling. It also calls it when PlaneSteering's helper flag changes, and on the frame after a
 * change in joystick attachment is noticed. The joystick fields are static, so a single
 * half-second poll, made by whichever instance gets there first, serves every instance. UpdateText
 * hides both displays when helpers are off or no binding text exists. It retries after five frames
 * while ControllerInput is still being created.
 */
using UnityEngine;

public class ControllerShortcut : MonoBehaviour
{
    public ControllerInput.eAction action;
    public bool forSwitchedSide;
    public bool affectedByUiTransparency;

    protected TextMesh tm;
    protected Renderer r;
    /// <summary>
    /// Frame countdown; UpdateText runs on the frame it drops to zero, and 0 means no refresh is
    /// pending.
    /// </summary>
    protected int delayedUpdate = 0;
    /// <summary>
    /// Created lazily the first time a font is returned, then reused and toggled active.
    /// </summary>
    protected GameObject glyphSubobject;
    /// <summary>
    /// Last value read from CanShowControlsHelpers; Update compares it each frame to spot a change.
    /// </summary>
    protected bool canShowControlsHelpers = false;

    protected static GameObject prefabIcon = null;
    /// <summary>
    /// Color of the prefab's TextMesh; its alpha is the base that UI transparency scales.
    /// </summary>
    private static Color defaultColor;
    /// <summary>
    /// Next unscaled time at which attachment is polled; 0 marks it uninitialised.
    /// </summary>
    protected static float lastCheckAttachedJoystickTime = 0f;
    protected static bool lastHaveJoystick = false;
    /// <summary>
    /// Set to frameCount + 1 so that every instance, whether it updated before or after the polling
    /// one this frame, sees the match on the next frame.
    /// </summary>
    protected static int lastHaveJoystickChangedFrame = 0;

    void Awake()
    {
        tm = GetComponent<TextMesh>();
        // Without a TextMesh the component never shows anything; UpdateText also returns early in
        // that case.
        if (tm == null)
            return;

        tm.text = string.Empty;
        r = GetComponent<Renderer>();
        r.enabled = false;

        // The first instance to wake starts the shared poll, first checking one second later.
        if(lastCheckAttachedJoystickTime == 0f)
        {
            lastCheckAttachedJoystickTime = Time.unscaledTime + 1f;
            lastHaveJoystick = ControllerInput.HaveAttachedJoystick();
        }
    }

    void OnEnable()
    {
        delayedUpdate = 1;
    }

    void OnDestroy()
    {
        // Resetting to 0 lets the next Awake re-initialise the poll and makes any remaining
        // instance poll on its next Update.
        lastCheckAttachedJoystickTime = 0f;
    }

    void Update()
    {
        // A pending countdown takes precedence, so the helper-flag comparison is skipped while it
        // runs.
        if(delayedUpdate > 0)
        {
            delayedUpdate--;
            if (delayedUpdate == 0)
                UpdateText();
        }
        else if(PlaneSteering.instance && canShowControlsHelpers != PlaneSteering.instance.CanShowControlsHelpers())
        {
            UpdateText();
        }

        if (lastCheckAttachedJoystickTime < Time.unscaledTime)
        {
            lastCheckAttachedJoystickTime = Time.unscaledTime + 0.5f;
            if (lastHaveJoystick != ControllerInput.HaveAttachedJoystick())
            {
                lastHaveJoystick = ControllerInput.HaveAttachedJoystick();
                lastHaveJoystickChangedFrame = Time.frameCount + 1;
            }
        }

        // Arms a one-frame countdown, so the text refreshes on the following frame.
        if (lastHaveJoystickChangedFrame == Time.frameCount)
            delayedUpdate = 1;
    }

    public void UpdateText()
    {
        if (tm == null)
            return;

        if (PlaneSteering.instance)
            canShowControlsHelpers = PlaneSteering.instance.CanShowControlsHelpers();
        else
            canShowControlsHelpers = false;

        // Hides both the own text and the glyph child when the helper setting is off or helpers
        // are not allowed right now.
        if (!MUI_data.Get(eCheck.InGameHelpers) || !canShowControlsHelpers)
        {
            tm.text = string.Empty;
            r.enabled = false;
            if (glyphSubobject != null)
                glyphSubobject.SetActive(false);
            return;
        }

        // Requests creation, then retries five frames later instead of reading bindings this
        // frame.
        if(!ControllerInput.IsCreated())
        {
            ControllerInput.ForceCreate();
            delayedUpdate = 5;
            return;
        }

        Font font;
        string text;
        bool showController = ControllerInput.GetActionControlText(action, out font, out text);
        if (!showController)
        {
            tm.text = string.Empty;
            r.enabled = false;
            if (glyphSubobject != null)
                glyphSubobject.SetActive(false);
            return;
        }
        // A non-null font selects glyph mode: the own text is cleared and the child shows the
        // character.
        if (font != null)
        {
            tm.text = string.Empty;
            r.enabled = false;

            if (glyphSubobject == null)
            {
                if(prefabIcon == null)
                {
                    // Loaded once and kept in a static, so all instances share the prefab and its
                    // default color.
                    prefabIcon = Resources.Load("INPUT/GlyphText_Mission") as GameObject;
                    var prefabTm = prefabIcon.GetComponent<TextMesh>();
                    if (prefabTm)
                        defaultColor = prefabTm.color;
                }

                glyphSubobject = (GameObject)Instantiate(prefabIcon);
                glyphSubobject.SetActive(true);
                // Unparenting first makes localScale equal to world scale (prefab scale ×
                // MUI_data.scale); assigning the parent afterwards keeps that world scale.
                glyphSubobject.transform.parent = null;
                glyphSubobject.transform.localScale = prefabIcon.transform.localScale * MUI_data.scale;
                glyphSubobject.transform.parent = transform;
                glyphSubobject.transform.localPosition = Vector3.zero;
            }
            if (glyphSubobject != null)
            {
                glyphSubobject.SetActive(true);
                // These locals shadow the fields; this.tm refers to the object's own TextMesh.
                TextMesh tm = glyphSubobject.GetComponent<TextMesh>();
                Renderer r = glyphSubobject.GetComponent<Renderer>();

                tm.anchor = this.tm.anchor;
                tm.alignment = this.tm.alignment;
                tm.text = text;
                tm.font = font;
                r.material = font.material;
                // Visible only when forSwitchedSide equals the swap setting, so of two shortcuts
                // placed for opposite sides exactly one shows.
                r.enabled = forSwitchedSide == MUI_data.Get(eCheck.InGameHelperSwap) ? true : false;
                if (affectedByUiTransparency)
                {
                    Color c = tm.color;
                    float uiTransparency = MUI_data.GetFloat(eSlider.UiTransparency);
                    // Derived from the prefab's alpha rather than the current one, so repeated
                    // calls do not compound; for example, 1.0 × 0.5 gives 0.5 every time.
                    c.a = defaultColor.a * uiTransparency;
                    tm.color = c;
                }
            }
        }
        else
        {
            // No font means plain text drawn with this object's own TextMesh.
            tm.text = text;
            r.enabled = forSwitchedSide == MUI_data.Get(eCheck.InGameHelperSwap) ? true : false;
            if (glyphSubobject != null)
                glyphSubobject.SetActive(false);
        }
    }
}
