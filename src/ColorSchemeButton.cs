/*
 * Repaints the player's current plane in one of the three random colors for the player's nation
 * and this button's area type. It clears any custom color setup, sends SetColorID to the plane
 * object, and saves.
 */
using UnityEngine;

public class ColorSchemeButton : MonoBehaviour
{
    public int type;
    private void Start()
    {
    }

    private void Click()
    {
        int nationAreaColor = ChangeMaterial.GetNationAreaColor((eNation)Player.GetNation(), type);
        PlayerPlanes.playerPlane.colorID = nationAreaColor;
        PlayerPlanes.playerPlane.colorSetup = null;
        PlayerPlanes.currentPlane.SendMessage("SetColorID", PlayerPlanes.playerPlane.colorID);
        Player.Save();
    }
}
