using UnityEngine;

public class ColorTypePick : MonoBehaviour
{
    public eColorSetup type;
    public Renderer color;
    public static ColorTypePick instance;
    // Use this for initialization
    public void OnEnable()
    {
        this.SetColor();
    }

    public void Click()
    {
        // Remembers the picked slot so a later swatch click tints this slot's preview.
        PaintDecalList.SetID((int)type);
        instance = this;
    }

    public void SetColor()
    {
        // Types 6 and above have no entry in the colours array, so they get no swatch.
        if ((int)type >= 6) {
            return;
        }
        // A custom setup takes precedence over the preset named by colorID.
        if (PlayerPlanes.playerPlane.colorSetup != null) {
            Color c = PlayerPlanes.playerPlane.colorSetup.colors[(int)type];
            color.material.color = c;
        } else {
            PlaneColorSetup setupByID = AirplaneMaterialManager.GetSetupByID(PlayerPlanes.playerPlane.colorID);
            if (setupByID != null) {
                Color c = setupByID.colors[(int)type];
                color.material.color = c;
            }
        }
    }

    public static void SetDecal(int decal)
    {
    }

    public static void SetColor(Color c)
    {
        // Until a slot is clicked instance is unset (it is set only in Click), and no slot's
        // preview is tinted.
        if (instance) {
            instance.color.material.color = c;
        }
    }
}
