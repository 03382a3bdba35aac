/*
 * Makes a selectable's action icon pulse in colour and scale while the tutorial is on one of the
 * listed steps and none of the stop objects is active. The icon arrives through the
 * ActionIconCreated event, which records its resting colour and scale. Update then switches
 * animating whenever that condition changes and puts the resting look back when the pulse stops.
 * Once the tutorial is finished it also switches the component off.
 */
using System.Linq;
using UnityEngine;

public class AnimateActionIconWhenTutorials : MonoBehaviour {

    /// <summary>
    /// Tutorial steps when the action icon should animate.
    /// </summary>
    public eTutorial[] steps;
    public GameObject[] stopIfObjectActive;
    public ControllerSelectable controllerSelectable;
    public float animationSpeed = 3;
    public Color blinkColor;
    public Vector3 blinkScale;

    private Color originalColor;
    private Vector3 originalScale;
    private bool animating;
    private TextMesh icon;

    public void Awake() {
        // Subscribing in Awake means the icon must be created after this runs, or
        // OnActionIconCreated never records it and nothing animates.
        controllerSelectable.ActionIconCreated += OnActionIconCreated;
    }

    private void OnDestroy() {
        if (controllerSelectable) {
            controllerSelectable.ActionIconCreated -= OnActionIconCreated;
        }
    }

    private void OnActionIconCreated(GameObject iconObject) {
        icon = iconObject.GetComponent<TextMesh>();
        originalColor = icon.color;
        originalScale = icon.transform.localScale;
    }

    private bool ShouldAnimate() {
        return steps.Contains((eTutorial)Tutorial.GetStep()) && stopIfObjectActive.All(go => !go.activeSelf);
    }

    public void Update() {
        if (Tutorial.IsFinished()) {
            if (animating && icon) {
                Reset();
            }
            enabled = false;
            return;
        }

        if (animating != ShouldAnimate()) {
            // Flips the flag; when it turns off, the icon gets its recorded colour and scale back
            // so it does not stay frozen mid-pulse.
            animating = animating == false;
            if (animating == false && icon) {
                Reset();
            }
        }

        if (!animating || icon == null) {
            return;
        }

        // The absolute sine climbs from 0 to 1 and back once per pi / animationSpeed seconds, so
        // with speed 3 one pulse lasts about 1.05 seconds.
        var t = Mathf.Abs(Mathf.Sin(Time.time * animationSpeed));
        icon.color = Color.Lerp(originalColor, blinkColor, t);
        icon.transform.localScale = Vector3.Lerp(originalScale, blinkScale, t);
    }

    private void Reset() {
        icon.color = originalColor;
        icon.transform.localScale = originalScale;
    }
}
