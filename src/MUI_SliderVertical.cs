using UnityEngine;

/// <summary>
/// A vertical bar beside a MUI_Scroll, which a controller can select.
/// </summary>
public class MUI_SliderVertical : MonoBehaviour {
}
