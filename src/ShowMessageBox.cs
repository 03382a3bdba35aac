/*
 * On Click opens a message box, in its mechanic form when mechanic is set, showing the translated
 * text key or, with plane set, the current plane's description.
 */
using UnityEngine;

public class ShowMessageBox : MonoBehaviour
{
	public bool mechanic = false;
	public bool plane = false;
	public string text = string.Empty;
	public string radioText = string.Empty;

	public void Click()
	{
		if (plane)
		{
			// Plane mode overwrites text with the translation of the plane's name plus "_D", then
			// adds a dive bomber note when the plane's BombBay reports it.
			text = Trl.Get(PlayerPlanes.planeBody.myName + "_D");

			if (PlayerPlanes.planeBody.GetComponent<BombBay>() && PlayerPlanes.planeBody.GetComponent<BombBay>().diveBomber)
				text += "\n" + Trl.Get("tDiveBomberInfo");

			if (mechanic)
				MessageBox.ShowMechanic(text);
			else
				MessageBox.Show(text);

			return;
		}
		
		if (mechanic)
			MessageBox.ShowMechanic(Trl.Get(text));
		else
			MessageBox.Show(Trl.Get(text));
	}
}
