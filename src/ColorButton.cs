/*
 * One swatch in the plane paint picker, either a flat color or a decal/plane texture. Click
 * forwards the choice to its parent with SendMessage and to ColorTypePick, unless the padlock is
 * showing.
 */
using UnityEngine;

public class ColorButton : MonoBehaviour
{
    public Renderer colorR;
    public Renderer textureR;
    public Renderer decalR;
    public Renderer planeR;
    public GameObject planeBkg;
    public GameObject padlock;
    private Renderer color;
    private Color currColor;
    /// <summary>
    /// -10 marks a plain color swatch. SetDecal always stores a non-negative value, which turns
    /// Click into the decal branch.
    /// </summary>
    private int decal = -10;
    private string textureName = string.Empty;
    public void SetPaintColor(Color c)
    {
        color = this.colorR;
        color.enabled = true;
        currColor = c;
        color.material.color = c;
    }

    public void SetTextureName(string tn)
    {
        textureName = tn;
    }

    public void SetDecal(int d)
    {
        // A negative d selects a whole-plane texture: it is drawn on planeR with its background
        // shown, and its sign is dropped. Example: -3 loads texture 3 on the plane renderer.
        if (d < 0) {
            color = this.planeR;
            d *= -1;
            planeBkg.GetComponent<Renderer>().enabled = true;
        } else {
            color = this.decalR;
        }
        color.enabled = true;
        decal = d;
        // The texture path uses textureName, so SetTextureName has to run before SetDecal.
        color.material.mainTexture = (Resources.Load("PLANE_TEXTURES/" + textureName + decal) as Texture2D);
    }

    public void Locked(bool b)
    {
        padlock.SetActive(b);
    }

    public void Click()
    {
        if (padlock.activeSelf) {
            return;
        }
        if (decal > -10) {
            transform.parent.gameObject.SendMessage("SetDecal", decal);
            ColorTypePick.SetDecal(decal);
        } else {
            transform.parent.gameObject.SendMessage("PaintColor", currColor);
            ColorTypePick.SetColor(currColor);
        }
    }
}
