/*
 * Wraps Rewired input for one player behind static methods that the rest of the game calls, so
 * callers never touch the component directly. The first ControllerInput to wake becomes the shared
 * instance; most queries first load the ControllerInput prefab from Resources if there is none.
 * Start waits two frames, then caches the Rewired player and the first ControlMapper, localizes
 * the mapper texts and picks mouse or joystick flight steering. Query methods stamp
 * lastJoyInputTime whenever a joystick drives an action, and Update compares that stamp with the
 * last UI click to decide whether UI input currently comes from a joystick. Separate helpers pick
 * on-screen control labels, open the controls setup screen and fire joystick vibration for plane
 * events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing.Security;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Playables;

using Rewired;
using Rewired.UI.ControlMapper;

/// <summary>
/// All public members are static and go through the single instance field, so a second
/// ControllerInput in a scene receives Unity callbacks but is never read by the static API.
/// </summary>
public class ControllerInput : MonoBehaviour
{
    /// <summary>
    /// Entry names are passed through ToString() as Rewired action names and used to build
    /// translation keys, so renaming an entry breaks its lookups unless the Rewired action is
    /// renamed too.
    /// </summary>
    public enum eAction {
      none = 0,

      // Mission

      FlyHorizontal = 1,
      FlyVertical,

      Accelerate,
      /// <summary>
      /// Removing this entry would shift the numeric value of every later entry down by one.
      /// </summary>
      _LookBack_unused,   // Deprecated, do not reuse
      Aim,

      ShootPrimary,
      Shoot20mm,
      SwitchGunBomb,
      LaunchRocket,
      DropTorpedo,

      MissileView,
      PlanesList,
      NextPlane,
      Pause,
      Menu,
      SwitchBackCannons,

      // UI

      UI_Selection_AxisX,
      UI_Selection_AxisY,
      UI_Selection_Up,
      UI_Selection_Down,
      UI_Selection_Left,
      UI_Selection_Right,

      UI_Action_OK,
      UI_Action_Cancel,

      UI_Action_Context1,
      UI_Action_Context2,
      UI_Action_Context3,
      UI_Action_Context4,

      UI_Action_Prev,
      UI_Action_Next,

      UI_BaseCamera_AxisX,
      UI_BaseCamera_AxisY,
      UI_BaseCamera_Zoom,
    }

    /// <summary>
    /// Each event's vibration is a level, a duration in seconds and a motor index; StartVibration
    /// clamps the index to the motors the first joystick has.
    /// </summary>
    static float hitVibrationLevel = 0.8f;
    static float hitVibrationTime = 0.2f;
    static int hitVibrationMotorIndex = 0;

    static float shoot20mmVibrationLevel = 0.5f;

    static float shoot20mmVibrationTime = 0.1f;
    static int shoot20mmVibrationMotorIndex = 1;

    static float bombVibrationLevel = 1f;
    static int bombVibrationMotorIndex = 1;
    static float bombVibrationTime = 0.2f;

    static float rocketVibrationLevel = 1f;
    static int rocketVibrationMotorIndex = 1;
    static float rocketVibrationTime = 0.2f;

    static float torpedoVibrationLevel = 1f;
    static int torpedoVibrationMotorIndex = 1;
    static float torpedoVibrationTime = 0.2f;

    /// <summary>
    /// Used only once, when StartYielded fetches the Rewired player.
    /// </summary>
    static int playerId = 0; // 0 is default player

    static ControllerInput instance;
    /// <summary>
    /// Stays false until StartYielded finishes; Update does nothing before that.
    /// </summary>
    bool startedDelayed = false;
    /// <summary>
    /// When false, most queries return false or a zero vector, and Update records that no joystick
    /// is attached.
    /// </summary>
    bool isEnabled = true;
    Rewired.Player rplayer;
    ControlMapper controlMapper;

    LanguageData langDataOrg;
    /// <summary>
    /// When true, GetFlyVector fills any fly axis that is zero but mapped on the mouse from the
    /// mouse position.
    /// </summary>
    bool useMouseInput = false;
    /// <summary>
    /// Unscaled time before which GetFlyVector will not try to turn mouse steering back on.
    /// </summary>
    float nextCheckRestoreMouseInput;
    Action callbackAfterClosed;
    /// <summary>
    /// Unscaled time of the last joystick input; Update compares it with the last UI click.
    /// </summary>
    float lastJoyInputTime;
    bool uiInputFromJoystick = false;
    /// <summary>
    /// Joystick-attached state from the previous Update, used to catch the moment a joystick is
    /// connected.
    /// </summary>
    bool lastHaveAttachedJoystick;

    void Awake()
    {
      // Only the first instance is kept; later ones stay inert.
      if (instance == null)
        instance = this;
    }

    void OnDestroy()
    {
      // Checking identity keeps a destroyed duplicate from clearing the live instance.
      if (instance == this)
        instance = null;
    }

    /// <summary>
    /// Callers still test instance for null afterwards, and rplayer stays null until StartYielded
    /// has run, so queries in the first frames after creation return neutral values.
    /// </summary>
    static void CheckCreateFromPrefab()
    {
      if (instance == null) {
        Instantiate(Resources.Load("INPUT/ControllerInput"));
      }
    }

    void Start()
    {
      ControllerGlyphs.Init();
      StartCoroutine(StartYielded());
    }

    /// <summary>
    /// Waits two frames before reading Rewired players and looking for a ControlMapper; until it
    /// ends, rplayer is null and every query that checks rplayer returns its neutral value.
    /// </summary>
    IEnumerator StartYielded()
    {
      yield return null;
      yield return null;

      rplayer = ReInput.players.GetPlayer(playerId);

      // Only the first ControlMapper found is used; with none, localization is skipped and
      // GetActionControlText and OpenControlsSetup return false.
      var mappers = FindObjectsOfType<ControlMapper>();
      if (mappers != null  &&  mappers.Length > 0)
        controlMapper = mappers[0];

      UpdateLocalization();

      // A joystick already attached at start counts as the newest input, so UI begins in joystick
      // mode.
      if (HaveAttachedJoystick()) {
        lastHaveAttachedJoystick = true; 
        lastJoyInputTime = Time.unscaledTime;
        uiInputFromJoystick = true;
      } else {
        lastHaveAttachedJoystick = false;
      }

      // Without an accelerometer, or in the editor, mouse steering is the default; otherwise
      // keyboard and mouse are detached from the player, which makes HaveAttachedMouse false and
      // keeps GetActionControlText from picking their maps.
      if (!Platform.haveAccelerometer || Platform.editor)
        useMouseInput = true;
      else
      {
        useMouseInput = false;
        if (rplayer != null)
        {
          rplayer.controllers.hasKeyboard = false;
          rplayer.controllers.hasMouse = false;
        }
      }

      startedDelayed = true;
    }


    void Update()
    {
      if (startedDelayed) {
        // check UI Input type
        if (HaveAttachedJoystick()) {
          // On the frame a joystick becomes attached its time is stamped, so it wins over any
          // earlier click.
          if (!lastHaveAttachedJoystick)
            lastJoyInputTime = Time.unscaledTime;

          // Example: a click at 12.0 s after joystick input at 10.0 s gives false; joystick input
          // at 13.0 s turns it back to true.
          if (lastJoyInputTime > MUI_Input.lastMUIClickTimeUnscaled)
            uiInputFromJoystick = true;
          else
            uiInputFromJoystick = false;

          lastHaveAttachedJoystick = true;

        } else {
          uiInputFromJoystick = false;
          lastHaveAttachedJoystick = false;
        }
      }
    }

    /// <summary>
    /// The untranslated LanguageData is kept in langDataOrg and cloned on each call, so every
    /// language change starts from the original texts and never from an earlier translation.
    /// </summary>
    void UpdateLocalization()
    {
      if (controlMapper == null)
        return;

      if (langDataOrg == null)
        langDataOrg = controlMapper.language;

      var newLang = Instantiate(langDataOrg);

      // modify LanguageData via reflection
      System.Type ret = typeof(LanguageData);
      // Every private instance string field whose key, "tRI" followed by the field name, exists in
      // Trl is overwritten on the clone; other fields keep their original text.
      FieldInfo[] infos = ret.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
      foreach (FieldInfo info in infos) {
        if (info.FieldType != typeof(string))
          continue;
        string trKey = "tRI" + info.Name;
        if (!Trl.Has(trKey))
          continue;

        info.SetValue(newLang, Trl.Get(trKey));
      }

      controlMapper.language = newLang;

      // modify descriptive names of InputAction
      System.Type t = typeof(InputAction);
      // These private Rewired fields are looked up by name; if any one is missing, no action names
      // are changed.
      FieldInfo descriptiveName = t.GetField("_descriptiveName", BindingFlags.NonPublic | BindingFlags.Instance);
      FieldInfo positiveDescriptiveName = t.GetField("_positiveDescriptiveName", BindingFlags.NonPublic | BindingFlags.Instance);
      FieldInfo negativeDescriptiveName = t.GetField("_negativeDescriptiveName", BindingFlags.NonPublic | BindingFlags.Instance);

      if (descriptiveName != null  &&  positiveDescriptiveName != null  &&  negativeDescriptiveName != null) {
        // Runs over every enum value, including none and the deprecated entry; values with no
        // Rewired action of the same name are skipped. For Aim the keys are "tAI_Aim", then
        // "tAI_Aim_Pos" and "tAI_Aim_Neg".
        foreach (eAction action in Enum.GetValues(typeof(eAction))) {
          InputAction ia = ReInput.mapping.GetAction(action.ToString());
          if (ia == null)
            continue;

          string name = "tAI_" + action.ToString();
          if (Trl.Has(name))
            descriptiveName.SetValue(ia, Trl.Get(name));

          // Positive and negative names are replaced only when the action already has a non-empty
          // one.
          if (ia.positiveDescriptiveName.Length > 0) {
            name = "tAI_" + action.ToString() + "_Pos";
            if (Trl.Has(name))
              positiveDescriptiveName.SetValue(ia, Trl.Get(name));
          }
          if (ia.negativeDescriptiveName.Length > 0) {
            name = "tAI_" + action.ToString() + "_Neg";
            if (Trl.Has(name))
              negativeDescriptiveName.SetValue(ia, Trl.Get(name));
          }
        }
      }
    }

    /// <summary>
    /// Unlike most queries this never creates the prefab, and it reports true only once
    /// StartYielded has set the Rewired player.
    /// </summary>
    public static bool IsCreated()
    {
      if (instance != null  &&  instance.rplayer != null)
        return true;
      return false;
    }
    public static void SetEnabled(bool enabled)
    {
      // Creates the prefab if needed, so the flag lands on the instance that later queries read.
      CheckCreateFromPrefab();
      if (instance == null)
        return;

      instance.isEnabled = enabled;
    }

    public static void ForceCreate()
    {
      CheckCreateFromPrefab();
    }

    public static void OnChangedLanguage()
    {
      // Does nothing if no instance exists yet; StartYielded localizes on its own when one starts.
      if (instance != null)
        instance.UpdateLocalization();
    }

    public static bool HaveAttachedMouse()
    {
      CheckCreateFromPrefab();
      if (instance == null  ||  !instance.isEnabled  ||  instance.rplayer == null) {
        return false;
      }

      if (!instance.rplayer.controllers.hasMouse)
        return false;

      return true;
    }

    /// <summary>
    /// True when the mouse has an axis map for either fly action, even if only one of the two is
    /// mapped.
    /// </summary>
    public static bool HaveAttachedMouseWithMappedFlySteering()
    {
      CheckCreateFromPrefab();
      if (instance == null  ||  !instance.isEnabled  ||  instance.rplayer == null) {
        return false;
      }

      if (!instance.rplayer.controllers.hasMouse)
        return false;

      if (instance.rplayer.controllers.maps.GetFirstAxisMapWithAction(ControllerType.Mouse, eAction.FlyHorizontal.ToString(), true) != null
          ||  instance.rplayer.controllers.maps.GetFirstAxisMapWithAction(ControllerType.Mouse, eAction.FlyVertical.ToString(), true) != null)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Returns the value Update computed last, without creating the prefab.
    /// </summary>
    public static bool HaveUIInputFromJoystick()
    {
      if (instance == null)
        return false;
      return instance.uiInputFromJoystick;
    }


    /// <summary>
    /// Does not create the prefab, which lets Update call it each frame.
    /// </summary>
    public static bool HaveAttachedJoystick()
    {
      if (instance == null  ||  !instance.isEnabled  ||  instance.rplayer == null)
        return false;

      if (instance.rplayer.controllers.joystickCount == 0)
        return false;

      return true;
    }

    public static bool HaveAttachedJoystickWithMappedFlySteering()
    {
      if (!HaveAttachedJoystick())
        return false;

      if (instance.rplayer.controllers.maps.GetFirstAxisMapWithAction(ControllerType.Joystick, eAction.FlyHorizontal.ToString(), true) != null
          ||  instance.rplayer.controllers.maps.GetFirstAxisMapWithAction(ControllerType.Joystick, eAction.FlyVertical.ToString(), true) != null)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Only the first joystick in the player's list is checked.
    /// </summary>
    public static bool HaveAttachedJoystickSupportingVibration()
    {
      if (!HaveAttachedJoystick())
        return false;

      if (!instance.rplayer.controllers.Joysticks[0].supportsVibration)
        return false;

      return true;
    }


    /// <summary>
    /// Picks the map to describe by rank: joystick 2, mouse 1, keyboard and any other type 0, and
    /// -2 for a keyboard or mouse detached from the player, which never beats the starting -1. Ties
    /// keep the first map found. Example: an action on keyboard Space and a joystick button shows
    /// the joystick. A controller glyph is preferred; otherwise the element name is translated.
    /// </summary>
    public static bool GetActionControlText(eAction action, out Font glyphFont, out string text)
    {

      glyphFont = null;
      text = string.Empty;

      CheckCreateFromPrefab();
      if (instance == null  ||  !instance.isEnabled  ||  instance.controlMapper == null)
        return false;

      ActionElementMap tmap = null;
      int tBestElementType = -1;
      foreach (ActionElementMap aMap in instance.rplayer.controllers.maps.ElementMapsWithAction(action.ToString(), true)) {
        int tElementType;
        switch(aMap.controllerMap.controllerType) {
        case ControllerType.Keyboard: if (instance.rplayer.controllers.hasKeyboard) tElementType = 0; else tElementType = -2; break;
        case ControllerType.Mouse: if (instance.rplayer.controllers.hasMouse) tElementType = 1; else tElementType = -2; break;
        case ControllerType.Joystick: tElementType = 2; break;

        default: tElementType = 0; break;
        }

        if (tElementType > tBestElementType) {
          tBestElementType = tElementType;
          tmap = aMap;
        }
      }

      if (tmap == null)
        return false;

      if (ControllerGlyphs.GetGlyph(tmap, out glyphFont, out text)) {
        return true;
      }

      if (tmap.elementIdentifierName.Length == 0)
        return false;

      text = TranslateControlKeyName(tmap.elementIdentifierName);
      return true;
    }

    /// <summary>
    /// Splits a key name on '+', translates each part under "tKeyName_" plus the part with spaces
    /// removed, and puts back a leading or trailing space. Example: "Left Shift + A" looks up
    /// "tKeyName_LeftShift" and "tKeyName_A"; parts with no translation are copied unchanged.
    /// </summary>
    public static string TranslateControlKeyName(string keyname)
    {
      if (keyname.Length == 0)
        return keyname;

      var tokens = keyname.Split('+');
      int N = tokens.Length;
      // if + is the last char of keyname add it to previous token
      if (N > 1  &&  tokens[N - 1] == string.Empty) {
        tokens[N - 2] += "+";
        N--;
      }

      string text = string.Empty;
      for (int i = 0; i < N; i++) {
        if (text.Length > 0)
          text += "+";

        string tKey = "tKeyName_" + tokens[i].Replace(" ", string.Empty);
        if (tokens[i].Length > 0  &&  Trl.Has(tKey)) {
          string name = Trl.Get(tKey);
          if (tokens[i][0] == ' ')
            name = " " + name;
          if (tokens[i][tokens[i].Length - 1] == ' ')
            name = name + " ";
          text += name;
        } else {
          text += tokens[i];
        }
      }

      return text;
    }

    public static bool OpenControlsSetup(Action callbackAfterClosed)
    {
      CheckCreateFromPrefab();
      if (instance == null  ||  !instance.isEnabled  ||  instance.controlMapper == null)
        return false;

      // Mobile and console builds hide the keyboard and mouse pages, except when run in the
      // editor.
      if (Platform.mobile  ||  Platform.console) {
        // hide keyboard and mouse outside the editor
        if (!Platform.editor) {
          instance.controlMapper.showKeyboard = false;
          instance.controlMapper.showMouse = false;
        }
      }


      // The callback is stored before subscribing, and the handler is attached before Open so a
      // close always reaches it.
      instance.callbackAfterClosed = callbackAfterClosed;
      instance.controlMapper.onScreenClosed += instance.onControlMapperScreenClosed;
      instance.controlMapper.Open();
      return true;
    }

    /// <summary>
    /// Unsubscribes itself first so a later Open does not fire it twice, then clears the callback
    /// so it runs only once.
    /// </summary>
    protected void onControlMapperScreenClosed()
    {
      instance.controlMapper.onScreenClosed -= this.onControlMapperScreenClosed;

      if (callbackAfterClosed != null) {
        callbackAfterClosed();
        this.callbackAfterClosed = null;
      }
    }

    /// <summary>
    /// Of the four mission modes, only mouse mode can switch mouse steering on, and only where
    /// mouse steering is the default.
    /// </summary>
    public static void OnStartMissionWithJoystickFlyInput()
    {
      if (instance != null)
        instance.useMouseInput = false;
    }
    public static void OnStartMissionWithMouseFlyInput()
    {
      if (instance != null) {
        if (!Platform.haveAccelerometer || Platform.editor)
          instance.useMouseInput = true;
        else
          instance.useMouseInput = false;

      }
    }
    public static void OnStartMissionWithVJFlyInput()
    {
      if (instance != null)
        instance.useMouseInput = false;
    }
    public static void OnStartMissionWithAccelerometerFlyInput()
    {
      if (instance != null)
        instance.useMouseInput = false;
    }



    // fly in -1 .. 1
    public static Vector2 GetFlyVector()
    {
      CheckCreateFromPrefab();
      if (instance == null  ||  !instance.isEnabled  ||  instance.rplayer == null) {
        return new Vector2(0, 0);
      }
      // Axis values come straight from Rewired; mouse position may replace them below.
      float x = instance.rplayer.GetAxis(eAction.FlyHorizontal.ToString());
      float y = instance.rplayer.GetAxis(eAction.FlyVertical.ToString());

      bool usingJoystick = false;
      // Joystick counts as in use only when it is the current source of an axis that is not zero.
      if (x != 0  &&  instance.rplayer.IsCurrentInputSource(eAction.FlyHorizontal.ToString(), ControllerType.Joystick)
        ||  y != 0  &&  instance.rplayer.IsCurrentInputSource(eAction.FlyVertical.ToString(), ControllerType.Joystick))
      {
        usingJoystick = true;
      }

      // The 0.1 deadzone keeps small stick drift from stamping joystick input.
      if (Mathf.Abs(x) > 0.1f  ||  Mathf.Abs(y) > 0.1f) {
        if (usingJoystick)
          instance.lastJoyInputTime = Time.unscaledTime;
      }


      // Joystick movement takes over from the mouse and blocks a switch back for one second.
      if (instance.useMouseInput  &&  usingJoystick) {
        instance.useMouseInput = false;
        instance.nextCheckRestoreMouseInput = Time.unscaledTime + 1f;
      }

      // After that, it checks every 0.1 s, where mouse steering is the default, and restores the
      // mouse if no joystick has fly steering mapped.
      if (instance.nextCheckRestoreMouseInput < Time.unscaledTime) {
        instance.nextCheckRestoreMouseInput = Time.unscaledTime + 0.1f;
        if (!Platform.haveAccelerometer || Platform.editor) {
          if (!HaveAttachedJoystickWithMappedFlySteering())
            instance.useMouseInput = true;
        }
      }

      if (instance.useMouseInput) {
        // The mouse fills only an axis that has a mouse map and whose Rewired value is zero.
        bool ignoreX = instance.rplayer.controllers.maps.GetFirstAxisMapWithAction(ControllerType.Mouse, eAction.FlyHorizontal.ToString(), true) == null;
        bool ignoreY = instance.rplayer.controllers.maps.GetFirstAxisMapWithAction(ControllerType.Mouse, eAction.FlyVertical.ToString(), true) == null;

        // Both axes are scaled by screen height, so one pixel moves the same amount either way.
        // Example: at 1920x1080 the aspect is about 1.778; a mouse at (1440, 810) gives (0.889,
        // 0.5), the centre gives (0, 0), and x reaches the clamp at 1 from pixel 1500.
        float aspect = Screen.width * 1f / Screen.height;
        // convert from [ (0, 0) .. (Screen.width, Screen.height) ]  to  [ (-aspect, -1) .. (aspect, 1) ]
        Vector3 mouseF = Input.mousePosition * 2f / Screen.height + new Vector3(-aspect, -1, 0);

        if (ignoreX == false  &&  x == 0)
          x = Mathf.Clamp(mouseF.x, -1, 1);
        if (ignoreY == false  &&  y == 0)
          y = Mathf.Clamp(mouseF.y, -1, 1);
      }

      return new Vector2(x, y);
    }

    /// <summary>
    /// True on every frame the button is held; a joystick press also stamps lastJoyInputTime.
    /// </summary>
    public static bool GetActionHold(eAction action)
    {
      CheckCreateFromPrefab();
      if (instance == null  ||  !instance.isEnabled  ||  instance.rplayer == null) {
        return false;
      }

      if (instance.rplayer.GetButton(action.ToString())) {
        if (instance.rplayer.IsCurrentInputSource(action.ToString(), ControllerType.Joystick))
          instance.lastJoyInputTime = Time.unscaledTime;
        return true;
      }

      return false;
    }

    /// <summary>
    /// True only on the frame the button goes down, also stamping joystick input.
    /// </summary>
    public static bool GetActionDown(eAction action)
    {
      CheckCreateFromPrefab();
      if (instance == null  ||  !instance.isEnabled  ||  instance.rplayer == null) {
        return false;
      }

      if (instance.rplayer.GetButtonDown(action.ToString())) {
        if (instance.rplayer.IsCurrentInputSource(action.ToString(), ControllerType.Joystick))
          instance.lastJoyInputTime = Time.unscaledTime;
        return true;
      }

      return false;
    }

    /// <summary>
    /// Continuous actions use hold; one-shot actions use down, so they fire once per press.
    /// </summary>
    public static bool GetAccelerate()     { return GetActionHold(eAction.Accelerate); }
    public static bool GetAim()            { return GetActionHold(eAction.Aim); }
    public static bool GetShootPrimary()   { return GetActionHold(eAction.ShootPrimary); }
    public static bool GetShoot20mm()       { return GetActionHold(eAction.Shoot20mm); }
    public static bool GetSwitchGunBomb()  { return GetActionDown(eAction.SwitchGunBomb); }
    public static bool GetLaunchRocket()  { return GetActionDown(eAction.LaunchRocket); }
    public static bool GetDropTorpedo()    { return GetActionDown(eAction.DropTorpedo); }
    public static bool GetMissileView()    { return GetActionDown(eAction.MissileView); }
    public static bool GetPlanesList()     { return GetActionDown(eAction.PlanesList); }
    public static bool GetNextPlane() { return GetActionDown(eAction.NextPlane); }
    public static bool GetPause()          { return GetActionDown(eAction.Pause); }
    public static bool GetMenu()           { return GetActionDown(eAction.Menu); }
    public static bool GetSwitchBackCannons()           { return GetActionDown(eAction.SwitchBackCannons); }


    /// <summary>
    /// Gives up silently when the vibration setting is off, the level is zero or less, or the first
    /// joystick cannot vibrate.
    /// </summary>
    protected static void StartVibration(int motorIndex, float level, float time)
    {
      if (!MUI_data.Get(eCheck.tVibration))
        return;

      if (level <= 0) // dont'vibrate
        return;
      if (!HaveAttachedJoystickSupportingVibration()) {
        return;
      }

      // Example: motor index 1 on a joystick with one motor is clamped to 0.
      motorIndex = Mathf.Min(motorIndex, instance.rplayer.controllers.Joysticks[0].vibrationMotorCount - 1);
      instance.rplayer.SetVibration(motorIndex, level, time, false);
    }


    public static void OnPlaneHit()
    {
      StartVibration(hitVibrationMotorIndex, hitVibrationLevel, hitVibrationTime);
    }
    public static void OnPlaneShoot()
    {
    }
    public static void OnPlaneShoot20mm()
    {
      StartVibration(shoot20mmVibrationMotorIndex, shoot20mmVibrationLevel, shoot20mmVibrationTime);
    }
    public static void OnPlaneDropBomb()
    {
      StartVibration(bombVibrationMotorIndex, bombVibrationLevel, bombVibrationTime);
    }
    public static void OnPlaneLaunchRocket()
    {
      StartVibration(rocketVibrationMotorIndex, rocketVibrationLevel, rocketVibrationTime);
    }
    public static void OnPlaneDropTorpedo()
    {
      StartVibration(torpedoVibrationMotorIndex, torpedoVibrationLevel, torpedoVibrationTime);
    }



    /// <summary>
    /// A 0.2 threshold decides when UI navigation counts as joystick input.
    /// </summary>
    public static Vector2 GetUISelectionVector()
    {
      CheckCreateFromPrefab();
      if (instance == null  ||  !instance.isEnabled  ||  instance.rplayer == null) {
        return new Vector2(0, 0);
      }

      float x = instance.rplayer.GetAxis(eAction.UI_Selection_AxisX.ToString());
      float y = instance.rplayer.GetAxis(eAction.UI_Selection_AxisY.ToString());

      if (Mathf.Abs(x) > 0.2f  &&  instance.rplayer.IsCurrentInputSource(eAction.UI_Selection_AxisX.ToString(), ControllerType.Joystick)
        ||  Mathf.Abs(y) > 0.2f  &&  instance.rplayer.IsCurrentInputSource(eAction.UI_Selection_AxisY.ToString(), ControllerType.Joystick))
      {
        instance.lastJoyInputTime = Time.unscaledTime;
      }

      return new Vector2(x, y);
    }


    /// <summary>
    /// Same 0.2 joystick stamping as GetUISelectionVector, for the base camera axes.
    /// </summary>
    public static Vector2 GetUIBaseCameraVector()
    {
      CheckCreateFromPrefab();
      if (instance == null  ||  !instance.isEnabled  ||  instance.rplayer == null) {
        return new Vector2(0, 0);
      }

      float x = instance.rplayer.GetAxis(eAction.UI_BaseCamera_AxisX.ToString());
      float y = instance.rplayer.GetAxis(eAction.UI_BaseCamera_AxisY.ToString());

      if (Mathf.Abs(x) > 0.2f  &&  instance.rplayer.IsCurrentInputSource(eAction.UI_BaseCamera_AxisX.ToString(), ControllerType.Joystick)
        ||  Mathf.Abs(y) > 0.2f  &&  instance.rplayer.IsCurrentInputSource(eAction.UI_BaseCamera_AxisY.ToString(), ControllerType.Joystick))
      {
        instance.lastJoyInputTime = Time.unscaledTime;
      }

      return new Vector2(x, y);
    }



    /// <summary>
    /// Passes straight through to GetActionDown, which also stamps joystick input.
    /// </summary>
    public static bool GetUIActionDown(eAction action)
    {
      if (GetActionDown(action))
        return true;
      return false;
    }

    public static bool GetUIActionHold(eAction action)
    {
      if (GetActionHold(action))
        return true;
      return false;
    }


    /// <summary>
    /// Each direction has a one-frame variant and a held variant.
    /// </summary>
    public static bool GetUISelectionUp() { return GetUIActionDown(eAction.UI_Selection_Up); }
    public static bool GetUISelectionHoldUp() { return GetUIActionHold(eAction.UI_Selection_Up); }
    public static bool GetUISelectionDown() { return GetUIActionDown(eAction.UI_Selection_Down); }
    public static bool GetUISelectionHoldDown() { return GetUIActionHold(eAction.UI_Selection_Down); }
    public static bool GetUISelectionLeft() { return GetUIActionDown(eAction.UI_Selection_Left); }
    public static bool GetUISelectionHoldLeft() { return GetUIActionHold(eAction.UI_Selection_Left); }
    public static bool GetUISelectionRight() { return GetUIActionDown(eAction.UI_Selection_Right); }
    public static bool GetUISelectionHoldRight() { return GetUIActionHold(eAction.UI_Selection_Right); }

    public static bool GetUIActionOK() { return GetUIActionDown(eAction.UI_Action_OK); }
    public static bool GetUIActionCancel() { return GetUIActionDown(eAction.UI_Action_Cancel); }

    public static bool GetUIActionContext1() { return GetUIActionDown(eAction.UI_Action_Context1); }
    public static bool GetUIActionContext2() { return GetUIActionDown(eAction.UI_Action_Context2); }
    public static bool GetUIActionContext3() { return GetUIActionDown(eAction.UI_Action_Context3); }
    public static bool GetUIActionContext4() { return GetUIActionDown(eAction.UI_Action_Context4); }

    public static bool GetUIActionPrev() { return GetUIActionDown(eAction.UI_Action_Prev); }
    public static bool GetUIActionNext() { return GetUIActionDown(eAction.UI_Action_Next); }

    /// <summary>
    /// Zoom is read as held, so it stays true while the button is down.
    /// </summary>
    public static bool GetUIBaseCameraZoom() { return GetUIActionHold(eAction.UI_BaseCamera_Zoom); }
}
