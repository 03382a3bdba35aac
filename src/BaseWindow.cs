/*
 * Counts open windows through BaseMenu and BaseCamera. Enabling adds to the open-window count and,
 * per flag, to the camera-lock and button-hiding counts, and disabling subtracts the same amounts,
 * so the flags must stay unchanged while the window is enabled.
 */
using UnityEngine;

public class BaseWindow : MonoBehaviour
{
	public void OnEnable()
	{
		if (this.lockCamera)
		{
			BaseCamera.IncreaseCameraLock();
		}
		if (this.hideBoostersButtons)
		{
			BaseMenu.IncreaseHideBoostersButtons();
		}
		if (this.hideUtilsButtons)
		{
			BaseMenu.IncreaseHideUtilsButtons();
		}
		BaseMenu.IncreaseOpenedBaseWindows();
	}

	public void OnDisable()
	{
		if (this.lockCamera)
		{
			BaseCamera.DecreaseCameraLock();
		}
		if (this.hideBoostersButtons)
		{
			BaseMenu.DecreaseHideBoostersButtons();
		}
		if (this.hideUtilsButtons)
		{
			BaseMenu.DecreaseHideUtilsButtons();
		}
		BaseMenu.DecreaseOpenedBaseWindows();
	}

	public bool lockCamera = true;

	public bool hideBoostersButtons = true;

	public bool hideUtilsButtons = true;
}
