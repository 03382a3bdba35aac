using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

// can be put in a window or any other 3D object that has pivot in the corner
// it selects first selectable object and allows navigating with cursor keys and joystick
// you can also click with space or enter
public class ControllerSelectionWindow : MonoBehaviour
{
	static int ignoreActionClickInThisFrame = 0;								// to ignore click if in this frame a click was made

	const float extendTextX							= 0.08f;					// amount of pixels to extend text for text mesh
	const float extendTextY							= 0.05f;					// dtto for Y
	const float extendSelection						= 0.05f;					// extend selected object in all directions
	const float extendEnsureVisible					= 0.3f;						// extend bounds in all directions
	const float axisPressedMargin					= 0.7f;						// axis treshold value before registering it as a button click
	const float axisReleasedMargin					= 0.2f;						// axis treshold value after it was released before registering it as unclicked
	const float sliderSpeed							= 0.75f;					// slider speed per second with joystick
	const float scrollerSpeed						= 10.0f;					// scroller speed per second with joystick
	public const float cameraSpeedX					= 90f;						// camera rotation speed per second
	public const float cameraSpeedY					= 90f;						// camera rotation speed per second
	public const float cameraSpeedZoom				= 2f;						// camera zoom speed per second

	static List<ControllerSelectionWindow> activeWindows
									= new List<ControllerSelectionWindow>();	// all enabled ControllerSelectionWindow objects

	public GameObject				defaultFirstSelected;						// default first element to select if no last selected object
	public bool						selectDirOnlyRightAngles = false;
	private bool					haveJoystickUI = false;						// true if left menu scene and joystick selected
	private GameObject				selectionFrame = null;						// gameobject with mesh to highlight selected object
	private GameObject				selectionActionIcon = null;					// gameobject with mesh to visualize what button to click to select
	private GameObject				selected = null;							// selected GameObject
	private List<GameObject>		selControls = new List<GameObject>();		// array with all selectable controls
	private bool					selectionVectorPressed = false;				// joystick direction pressed
	private bool					afterSelectedFirstControl = false;			// true after created menu controls
	private GameObject				oneTimeFirstSelected = null;				// Execute SelectFirstControl only one time
	private Vector2					scrollingDir = Vector2.zero;				// is scrolling
	private MUI_Scroll				scrollingScroller = null;					// scroll window
	private bool					scrollingInputType = false;					// false: hold (safe for scrollview in scrollview), true: axis (better for scrolling in joystick direction)
	public int						selectNextAngleMargin = 60;					// if angle between direction of joystick and direction to next selectable control less than this value it will be selected
	public int						selectNextPriorDistanceMul = 20;			// select direction control which is further in a same direction if this value multiplied by square root of distance to it
	private bool					showActionIconOnSelection = false;			// shows mesh around selected element to highlight selected action
	private ControllerInput.eAction	uiClickAction = ControllerInput.eAction.UI_Action_OK;	// Action usable on joystick to activate touch

	// -------------------------------------------------- awake

	// awake
	void Awake()
	{
	}

	// start
	void Start()
	{
	}

	// --------------------------------------------------

	// enable
	void OnEnable()
	{
		RegisterActiveWindow();

		// Clearing this flag makes OnChangedContents ignore content changes until a first control
		// has been selected again.
		afterSelectedFirstControl = false;								// SetupMenuContent must be called again
		SetSelection(null);

		haveJoystickUI = ControllerInput.HaveUIInputFromJoystick();
		if (haveJoystickUI)
			StartCoroutine(SelectFirstControlYielded());				// select first on next frame to ensure that everything is positioned
																		// Awakes and Starts must be called on all window objects before selecting first item
	}

	// disable
	void OnDisable()
	{
		SetSelection(null);
		selectionVectorPressed = false;
		scrollingScroller = null;

		UnregisterActiveWindow();
	}

	// destroy
	void OnDestroy()
	{
		UnregisterActiveWindow();
	}

	// --------------------------------------------------

	// get active window with highest priority
	public static ControllerSelectionWindow GetFocusWindow()
	{
		// The front window is the active one with the smallest z; with no windows active it
		// returns null, so IsFocusWindow is false for every window.
		float rz = float.MaxValue;
		ControllerSelectionWindow rw = null;

		for (int i=0; i<activeWindows.Count; i++)
		{
			if (activeWindows[i].transform.position.z < rz)
			{
				rz = activeWindows[i].transform.position.z;
				rw = activeWindows[i];
			}
		}

		return rw;
	}

	// return true if this game object can be selected
	public static bool IsSelectableObject(GameObject go)
	{

		if (!go.activeSelf)
			return false;

		Renderer renderer = go.GetComponent<Renderer>();
		if (renderer != null)
			if (!renderer.enabled)
				return false;

		Collider collider = go.GetComponent<Collider>();
		if (collider != null)
			if (!collider.enabled)
				return false;

		ControllerSelectable	csi = go.GetComponent<ControllerSelectable>();
		if (csi != null)
		{
			if (csi.disableSelection || csi.IsDisabledIfColliderVisible())
				return false;
		}

		MUI_click_Effect		cl = go.GetComponent<MUI_click_Effect>();
		if (cl != null)
		{
			if (!cl.IsEnabled())
				return false;
		}

		// Being enabled is not enough: the object also has to carry one of these interactive
		// components to count as selectable.
		if (csi != null || cl != null || go.GetComponent<MUI_Checkbox>() || go.GetComponent<CloudSave_Checkbox>() || go.GetComponent<MUI_InputText>() || go.GetComponent<MUI_Slider>() || go.GetComponent<MUI_SliderVertical>() || go.GetComponent<MUI_click_OpenUrl>())
			return true;

		return false;
	}

	// return bounds of this game object
	public static Bounds GetBounds(GameObject go, bool forEnsureVisible)
	{
		ControllerSelectable	csi = go.GetComponent<ControllerSelectable>();
		// Bounds start as a zero-size box at the pivot, so an object without renderers still has a
		// position to navigate from.
		Bounds bounds = new Bounds(go.transform.position, Vector3.zero);

		Renderer[] renderers = go.GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in renderers)
		{
			if (csi != null)
			{
				if (csi.excludeSubobjectsFromBounds != null && csi.excludeSubobjectsFromBounds.Length > 0)
				{
					bool skip = false;
					for (int i=0; i<csi.excludeSubobjectsFromBounds.Length; i++)
					{
						if (csi.excludeSubobjectsFromBounds[i] == renderer.gameObject)
							skip = true;
					}
					if (skip)
						continue;
				}
			}

			if (csi != null)
			{
				if (renderer.gameObject == csi.GetIconSubobject())
					continue;
			}

			Bounds newBounds = renderer.bounds;
			if (go.GetComponent<TextMesh>() != null)
				newBounds.extents += new Vector3(extendTextX * MUI_data.scale, extendTextY *  MUI_data.scale, 0);

			bounds.Encapsulate(newBounds);
		}

		// for ensure visible also check csi includeObjectsInVisibilityBounds
		if (forEnsureVisible  &&  csi != null  &&  csi.includeObjectsInVisibilityBounds != null)
		{
			for (int i=0; i<csi.includeObjectsInVisibilityBounds.Length; i++)
			{
				if (csi.includeObjectsInVisibilityBounds[i] != null)
				{
					Renderer renderer = csi.includeObjectsInVisibilityBounds[i].GetComponent<Renderer>();
					if (renderer != null)
					{
						Bounds newBounds = renderer.bounds;
						if (go.GetComponent<TextMesh>() != null)
							newBounds.extents += new Vector3(extendTextX * MUI_data.scale, extendTextY *  MUI_data.scale, 0);

						bounds.Encapsulate(newBounds);
					}
				}
			}
		}

		Vector3		center = bounds.center;
		// z is flattened to 0 so depth differences between controls do not influence the distance
		// and angle calculations.
		center.z = 0;
		bounds.center = center;

		return bounds;
	}

	// ignore click this frame
	public static void IgnoreActionClickInThisFrame()
	{
		ignoreActionClickInThisFrame = Time.frameCount;
	}

// --------------------------------------------------

	// return true if this window has highest priority
	public bool IsFocusWindow()
	{
		if (this == GetFocusWindow())
			return true;

		return false;
	}

	// if it the side menu content is changed
	public void OnChangedContents()
	{
		if (!haveJoystickUI)
			return;

		if (afterSelectedFirstControl)
		{
			UpdateSelectedValid();
			if (selected == null)
				SelectFirstControl();
		}
	}

	// select object if selectable
	public void SelectObject(GameObject	go)
	{
		if (!haveJoystickUI)
			return;

		if (go != null)
		{
			// Only objects inside this window's hierarchy may be selected; passing null clears the
			// selection.
			if (!IsSelectableObject(go)  ||  !go.transform.IsChildOf(gameObject.transform))
				return;
		}

		SetSelection(go);
	}

	// return selected object
	public GameObject GetSelectedObject()
	{
		return selected;
	}

	// set first selected control event
	public void OneTimeChangeDefaultFirstSelected(GameObject go)
	{
		oneTimeFirstSelected = go;
	}

	// set first selected candidate to currently selected object
	public void OneTimeChangeCurrentAsDefaultFirstSelected()
	{
		oneTimeFirstSelected = selected;
	}

	// set first selected control event
	public void SetDefaultFirstSelected(GameObject gameObject)
	{
		defaultFirstSelected = gameObject;
	}

	// select next object from the current by direction with keyboard arrows or with any other object if unselected
	public void SelectNextObjectInDirection(Vector2 selDir)
	{
		GameObject	go;
		if (selected != null)
			go = GetNextControlFromDir(selDir);
		else
			go = GetFirstSelectControl();

		if (go != null)
			SetSelection(go);
	}

	// select last element an joystick select
	public void SelectFurthermostControl()
	{
		if (selected == null)
			return;

		List<GameObject> controls = GetSelectableControls();
		Bounds selectedBounds = GetBounds(selected, false);

		// Picks the control farthest from the current one by bounds center; that can be the
		// selected control itself only when it is the sole candidate.
		GameObject go = controls.OrderByDescending(control => Vector2.Distance(GetBounds(control, false).center, selectedBounds.center)).First();
		if (go != null  &&  go != selected)
			SetSelection(go);
	}

	// controller action usable instead of click
	public void SetUIClickAction(ControllerInput.eAction action)
	{
		uiClickAction = action;
	}

	// shows mesh around selected element to highlight selected action
	public void SetShowActionIconOnSelection(bool on)
	{
		showActionIconOnSelection = on;
	}

// --------------------------------------------------

	// ensure selected object still valid after new are created
	void UpdateSelectedValid()
	{
		// Reselects when the current selection stopped being selectable, or when the frame is
		// still shown even though nothing is selected.
		if ((selected != null  &&  !IsSelectableObject(selected))	|| (selectionFrame != null  &&  selectionFrame.activeSelf  &&  selected == null))
			SelectFirstControl(true);
	}

	// update
	void Update()
	{
		bool vectorPressed = false;
		Vector2 uiSelectionVector = Vector2.zero;

		// joystick attached
		if (ControllerInput.HaveAttachedJoystick())
		{
			// direction
			if (ControllerInput.GetUISelectionLeft())
			{
				uiSelectionVector = Vector2.left;
				// The digital directions leave vectorPressed false, so a scroll started from them
				// uses hold input rather than the analog axis.
				vectorPressed = false;
			}
			else if (ControllerInput.GetUISelectionRight())
			{
				uiSelectionVector = Vector2.right;
				vectorPressed = false;
			}
			else if (ControllerInput.GetUISelectionUp())
			{
				uiSelectionVector = Vector2.up;
				vectorPressed = false;
			}
			else if (ControllerInput.GetUISelectionDown())
			{
				uiSelectionVector = Vector2.down;
				vectorPressed = false;
			}

			// axis
			else
			{
				Vector2 axisVector = ControllerInput.GetUISelectionVector();
				float magnitude = axisVector.magnitude;

				// Hysteresis: a push registers once the stick reaches 0.7 and cannot register
				// again until it falls below 0.2, so holding the stick moves the selection one
				// step, not one step per frame.
				if (!selectionVectorPressed  &&  magnitude >= axisPressedMargin)
				{
					uiSelectionVector = axisVector;
					vectorPressed = true;
					selectionVectorPressed = true;
				}
				else if (selectionVectorPressed  &&  magnitude < axisReleasedMargin)
				{
					selectionVectorPressed = false;
				}
			}
		}

		// joystick state changed
		bool selectFirstControl = ControllerInput.HaveUIInputFromJoystick();
		// Switching between joystick and other input selects the first control or clears the
		// highlight at that moment.
		if (selectFirstControl != haveJoystickUI)
		{
			haveJoystickUI = selectFirstControl;
			if (haveJoystickUI)
				SelectFirstControl();
			else
				SetSelection(null);
		}

		UpdateSelectedValid();

		// skip if joystick isn't used in this picture
		if (!haveJoystickUI  ||  !IsFocusWindow())
		{
			// Windows that are not in front drop their press and scroll state, so an input held
			// while a window was behind is not carried over when it comes to the front.
			selectionVectorPressed = false;
			scrollingScroller = null;
			return;
		}


		// skip if previous scroller has been destroyed or disabled
		if (scrollingScroller != null)
		{
			if (!scrollingScroller.gameObject.activeInHierarchy)
				scrollingScroller = null;
		}

		// continue scrolling
		if (scrollingScroller != null)
		{
			float	mul = 0;
			if (Mathf.Abs(scrollingDir.x) > Mathf.Abs(scrollingDir.y))
			{
				if (scrollingInputType)
					mul = ControllerInput.GetUISelectionVector().x;
				else if (ControllerInput.GetUISelectionHoldLeft())
					mul = -1f;
				else if (ControllerInput.GetUISelectionHoldRight())
					mul = 1f;

				// Scrolling stops as soon as input no longer points the way the scroll began,
				// including when it is released (mul == 0); the offset is negated because
				// ScrollOffset moves content opposite to the view direction.
				if ((scrollingDir.x > 0  &&  mul <= 0)  ||  (scrollingDir.x < 0  &&  mul >= 0))
					scrollingScroller = null;
				else
					scrollingScroller.ScrollOffset(-mul * Time.unscaledDeltaTime * scrollerSpeed, 0);
			}
			else
			{
				if (scrollingInputType)
					mul = ControllerInput.GetUISelectionVector().y;
				else if (ControllerInput.GetUISelectionHoldUp())
					mul = 1f;
				else if (ControllerInput.GetUISelectionHoldDown())
					mul = -1f;

				if ((scrollingDir.y > 0  &&  mul <= 0)  ||  (scrollingDir.y < 0  &&  mul >= 0))
					scrollingScroller = null;
				else
					scrollingScroller.ScrollOffset(0, -mul * Time.unscaledDeltaTime * scrollerSpeed);
			}
		}

		// sliders
		else 
		{
			MUI_Slider slider = null;
			if (selected != null)
			{
				slider = selected.GetComponent<MUI_Slider>();
				if (slider != null)
				{
					// On a slider a mostly horizontal push changes the value instead of moving the
					// selection, while a vertical push still moves to the next control.
					if (Mathf.Abs(uiSelectionVector.x) > Mathf.Abs(uiSelectionVector.y))
						uiSelectionVector = Vector2.zero;		// don't continue to select next slider if direction matches slider

					float	mul = 0;
					if (ControllerInput.GetUISelectionHoldLeft())
						mul = -1;
					else if (ControllerInput.GetUISelectionHoldRight())
						mul = 1;
					else
					{
						Vector2 axisVector = ControllerInput.GetUISelectionVector();
						if (Mathf.Abs(axisVector.x) > Mathf.Abs(axisVector.y))
							mul = axisVector.x;
					}

					if (mul != 0)
						slider.SetVal(slider.GetVal() + Time.unscaledDeltaTime * mul * sliderSpeed);
				}

			}

			if (uiSelectionVector != Vector2.zero)
			{
				// select next object in given direction
				GameObject	go;
				if (selected != null)
					go = GetNextControlFromDir(uiSelectionVector);
				else
					go = GetFirstSelectControl();

				if (go != null)
					SetSelection(go);

				// scroll if no control left in given direction
				else
				{
					// When no control lies in the pressed direction, the vector is reduced to its
					// dominant axis and the nearest scroller takes over, but only if it has a
					// non-zero size along that axis.
					if (Mathf.Abs(uiSelectionVector.x) > Mathf.Abs(uiSelectionVector.y))
						uiSelectionVector.y = 0;
					else
						uiSelectionVector.x = 0;

					MUI_Scroll scroll;
					if (selected != null)
						scroll = selected.GetComponentInParent<MUI_Scroll>();
					else
						scroll = gameObject.GetComponentInChildren<MUI_Scroll>();

					if (scroll != null  &&  scroll.gameObject.activeInHierarchy)
					{
						if (uiSelectionVector.y != 0 ? scroll.size.y > 0 : scroll.size.x > 0)
						{
							scrollingScroller = scroll;
							scrollingDir = uiSelectionVector;
							// Remembers whether the scroll began from the analog stick so the
							// continuation in the following frames reads the same kind of input.
							scrollingInputType = vectorPressed;
						}
					}
				}
			}
		}
	}

	// late update
	void LateUpdate()
	{
		// simulate click
		if (ignoreActionClickInThisFrame != Time.frameCount)
		{
			if (haveJoystickUI)
			{
				if (IsFocusWindow())
				{
					if (selected != null)
					{
						// lastActionClickTime is shared by every window, so a single button press
						// clicks only one selected control in a frame even if several windows
						// handle it.
						if (Time.unscaledTime > ControllerSelectable.lastActionClickTime)			// to ignore multiple actions with multiple selections in scenes
						{
							if (ControllerInput.GetUIActionDown(uiClickAction))
							{
								// Sliders are never clicked; their value is changed only through
								// the horizontal input above.
								if (selected.GetComponent<MUI_Slider>() == null)
								{
									ControllerSelectable.lastActionClickTime = Time.unscaledTime;

									MUI_InputText	mui = selected.GetComponent<MUI_InputText>();
									if (mui != null)
										selected.SendMessage("ControllerClick");
									else
										selected.SendMessage("Click");
								}
							}
						}
					}
				}
			}
		}
	}

	// add this window to list of active windows
	private void RegisterActiveWindow()
	{
		for (int i=0; i<activeWindows.Count; i++)
		{
			if (activeWindows[i] == this)
				return;
		}

		activeWindows.Add(this);
	}

	// remove this window from list of active windows
	private void UnregisterActiveWindow()
	{
		for (int i=0; i<activeWindows.Count; i++)
		{
			if (activeWindows[i] == this)
			{
				activeWindows.RemoveAt(i);
				break;
			}
		}
	}

// --------------------------------------------------

	IEnumerator SelectFirstControlYielded()
	{
		// Waits two frames so every Awake and Start under the window has run and the layout is
		// placed before the first control is chosen.
		yield return null;
		yield return null;

		if (haveJoystickUI)
			SelectFirstControl();
	}

	// get first control in gameobject
	private GameObject GetFirstSelectControl()
	{
		// oneTimeFirstSelected
		if (oneTimeFirstSelected != null  &&  IsSelectableObject(oneTimeFirstSelected))
		{
			GameObject	res = oneTimeFirstSelected;
			// The one-time choice is consumed on use; later calls go back to defaultFirstSelected
			// or the highest control.
			oneTimeFirstSelected = null;
			return res;
		}

		// defaultFirstSelected
		if (defaultFirstSelected != null  &&  IsSelectableObject(defaultFirstSelected))
			return defaultFirstSelected;

		// find first element on upper left corner
		List<GameObject> controls = GetSelectableControls();
		float most = float.MinValue;
		GameObject go = null;
		for (int i=0; i<controls.Count; i++)
		{
			// Only the highest control by y is picked, not the leftmost one; on equal heights the
			// first one in hierarchy order wins.
			if (controls[i].transform.position.y > most)
			{
				most = controls[i].transform.position.y;
				go = controls[i];
			}
		}

		return go;
	}

	// select first control
	public void SelectFirstControl(bool force = false)
	{
		// don't select anything if selected object was already selected
		if (selected != null  &&  !force)
			return;
		
		SetSelection(GetFirstSelectControl());
		afterSelectedFirstControl = true;
	}

	// return all selectable objects in selection dialog
	private List<GameObject> GetSelectableControls()
	{
		// The shared list is cleared and refilled on every call, so a returned list stays valid
		// only until the next call.
		selControls.Clear();
		FillSelectableControls(selControls, gameObject);

		return selControls;
	}

	// fill array selControls with all selectable objects in gameobject, recursively for all children
	private void FillSelectableControls(List<GameObject> controls, GameObject go)
	{
		// Inactive objects are skipped together with all of their children.
		if (!go.activeSelf)
			return;

		if (IsSelectableObject(go))
			controls.Add(go);

		for (int i=0; i<go.transform.childCount; i++)
			FillSelectableControls(controls, go.transform.GetChild(i).gameObject);
	}

	// set new selection
	private void SetSelection(GameObject go)
	{
		if (selected != null)
		{
			ControllerSelectable prevCsi = selected.GetComponent<ControllerSelectable>();
			if (prevCsi != null)
			{
				if (prevCsi.customSelection)
					prevCsi.customSelection.SetActive(false);
			}

			// deactivate keyboard input of previously selected input text
			MUI_InputText mui = selected.GetComponent<MUI_InputText>();
			if (mui != null)
			{
				// Keyboard input stays on when the text field is part of the on-screen keyboard,
				// so moving between its keys does not close it.
				if (selected.GetComponentInParent<MUI_ScreenKeyboard>() == null)		// for on screen keyboard make sure we don't close it if it's selected
					mui.SetKeyboardInputActive(false);
			}

			selected = null;
			if (selectionFrame != null)
				selectionFrame.SetActive(false);

			if (selectionActionIcon != null)
				selectionActionIcon.SetActive(false);
		}

		selected = go;
		if (selected == null)
			return;

		MUI_InputText input = selected.GetComponent<MUI_InputText>();
		if (input != null)
		{
			// Physical keyboard input is turned on for text fields on desktop, and always in the
			// editor.
			if (!Platform.mobile && !Platform.console  ||  Platform.editor)
			{
				input.SetKeyboardInputActive(true);
			}
		}

		Bounds		bounds = GetBounds(selected, false);

		ControllerSelectable csi = selected.GetComponent<ControllerSelectable>();
		GameObject	selection;

		if (csi != null  &&  csi.customSelection)
		{
			csi.customSelection.SetActive(true);

			Renderer	rend = csi.customSelection.GetComponent<Renderer>();
			if (rend != null)
				rend.enabled = true;

			selection = csi.customSelection;
		}
		else
		{
			// simulate enabled selection object by instantiating it if there isn't one
			if (selectionFrame == null)
			{
				selectionFrame = Object.Instantiate(Resources.Load("INPUT/Selection")) as GameObject;
				selectionFrame.SetActive(false);
			}

			// calculate orientation before parenting to selected object (in case that it uses sin like on credits page)
			selectionFrame.transform.parent = null;
			selectionFrame.transform.localScale = bounds.extents * 2 + new Vector3(extendSelection * MUI_data.scale, extendSelection * MUI_data.scale, extendSelection * MUI_data.scale);
			selectionFrame.SetActive(true);

			Renderer	rend = selectionFrame.GetComponent<Renderer>();
			if (rend != null)
				rend.enabled = true;

			// calculate orientation
			selectionFrame.SendMessage("Calculate");

			// parent to selected object
			selectionFrame.transform.parent = selected.transform;

			// set position
			Vector3 boundsCenter = selectionFrame.transform.parent.InverseTransformPoint(bounds.center);
			// A local center lying within about 0.32 units of the pivot is snapped to the pivot; z
			// -0.1 puts the frame in front of the control.
			if (((Vector2)boundsCenter).sqrMagnitude < 0.1f)
				boundsCenter = Vector3.zero;		// with parenting to selected object some weird positions can occur
			boundsCenter.z = -0.1f;
			selectionFrame.transform.localPosition = boundsCenter;

			selection = selectionFrame;
		}

		if (showActionIconOnSelection)
		{
			GameObject icon = ControllerSelectable.CreateActionIcon(selection, uiClickAction, (csi != null  &&  csi.iconLocation != ControllerSelectable.eIconLocation.Default) ? csi.iconLocation : ControllerSelectable.eIconLocation.TopLeft, selectionActionIcon, true, axisReleasedMargin);
			if (icon != null)
				selectionActionIcon = icon;
			else if (selectionActionIcon != null)
				selectionActionIcon.SetActive(false);
		}

		MUI_Scroll scroll = selected.GetComponentInParent<MUI_Scroll>();
		if (scroll != null)
		{
			bounds = GetBounds(selected, true);
			// Both the min and max corners, padded by extendEnsureVisible, are brought into view
			// so the whole control plus a margin is visible after scrolling.
			bounds.extents += new Vector3(extendEnsureVisible, extendEnsureVisible, extendEnsureVisible) * MUI_data.scale;

			scroll.EnsureVisible(bounds.min);
			scroll.EnsureVisible(bounds.max);
		}
	}

	// return controller selectable object in direction of next object
	private GameObject GetNextControlFromDir(Vector2 selDir)
	{
		if (selected == null)
			return null;

		// Snapping to the dominant axis makes a diagonal stick push act as a pure horizontal or
		// vertical move; with a tie (|x| == |y|) the move becomes vertical.
		if (selectDirOnlyRightAngles)
		{
			if (Mathf.Abs(selDir.x) > Mathf.Abs(selDir.y))
				selDir.y = 0;
			else
				selDir.x = 0;
		}

		List<GameObject>	controls = GetSelectableControls();

		float	best = float.MaxValue;
		GameObject go = null;

		MUI_Scroll		scroll = selected.GetComponentInParent<MUI_Scroll>();
		Bounds			currentBounds = GetBounds(selected, false);

		for (int i=0; i<controls.Count; i++)
		{
			if (controls[i] == selected)
				continue;

			Bounds			controlBounds = GetBounds(controls[i], false);

			// Two angles are measured, from the current center to the candidate's nearest point
			// and from the current nearest point to the candidate's center, so large or offset
			// controls still count as lying in the pressed direction; only the smaller angle has
			// to pass selectNextAngleMargin.
			Vector3 p1 = controlBounds.ClosestPoint(currentBounds.center);
			float a1 = Vector2.Angle(selDir, (p1 - currentBounds.center).normalized);

			Vector3 p2 = currentBounds.ClosestPoint(controlBounds.center);
			float a2 = Vector2.Angle(selDir, (controlBounds.center - p2).normalized);

			if (Mathf.Min(a1, a2) > selectNextAngleMargin)
				continue;

			float	rating;
			// The rating adds the angle in degrees to the edge-to-edge gap times
			// selectNextPriorDistanceMul, so with the default 20 a gap of 0.5 costs 10, the same
			// as 10 degrees of misalignment; the lower total wins.
			if (a1 < a2)
				rating = a1 + Mathf.Sqrt(currentBounds.SqrDistance(p1)) * selectNextPriorDistanceMul;
			else
				rating = a2 + Mathf.Sqrt(controlBounds.SqrDistance(p2)) * selectNextPriorDistanceMul;

			// remove elements which are out of scroller visibility
			if (scroll != null  &&  !controls[i].transform.IsChildOf(scroll.transform))
				rating += 1000000;

			if (rating < best)
			{
				best = rating;
				go = controls[i];
			}
		}

		return go;
	}
}
