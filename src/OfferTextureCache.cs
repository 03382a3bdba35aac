/*
 * Holds an icon file name together with the texture loaded for it.
 */
using UnityEngine;

public class OfferTextureCache
{
    public string iconFile = string.Empty;
    public Texture iconTexture;

    public OfferTextureCache() {}

    public OfferTextureCache(string file, Texture texture)
    {
        iconFile = file;
        iconTexture = texture;
    }
};
