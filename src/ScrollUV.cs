/*
 * Scrolls the main texture of this object's own material instance by speed per second, independent
 * of frame rate.
 */
using UnityEngine;

public class ScrollUV : MonoBehaviour
{
    private Material mat;

    public Vector2 speed = Vector2.zero;

    private Vector2 offset = Vector2.zero;

    public void Start()
    {
        mat = GetComponent<Renderer>().material;
        offset = mat.mainTextureOffset;
    }

    public void Update()
    {

        offset += speed * Time.deltaTime;
        mat.mainTextureOffset = offset;
    }
}
