/*
 * Turns the cirrus layer to a random heading and stores it in GraphicQuality.cirrus, where a later
 * instance replaces an earlier one.
 */
using UnityEngine;

public class Cirrus : MonoBehaviour
{
    public void Awake()
    {
        Vector3 v = transform.localEulerAngles;
        v.y = Random.Range(0, 360.0f);
        transform.localEulerAngles = v;
        GraphicQuality.cirrus = gameObject;
    }
}
