/*
 * Gives each child flame its own roll angle and a shrunken starting scale on every enable, then
 * grows the flames each frame. The angles come from a static table through a static index, so
 * successive enables take consecutive slices of the same table.
 */
using UnityEngine;

public class BarrelFireRotator : MonoBehaviour
{
    private Transform[] fires;
    static public int[] angle = {
        0,
        127,66, 85, 
        44, 72, 83, 185, 243, 135, 
        83, 12, 77, 139, 170, 320,
        47, 310};
    static public int index = 0;
    private Vector3 scale;

    public void Awake()
    {        
        int t = 0;
        // Counts the children first so the array can be sized; with no children, fires stays null
        // and every later method returns early.
        foreach (Transform child in transform) t++;
        if (t < 1) return;
        fires = new Transform[t];
        t = 0;
        foreach (Transform child in transform) fires[t++] = child;
        // The start scale is 60 percent of the first child's scale with z doubled, so (1,1,1)
        // becomes (0.6,0.6,1.2).
        scale = fires[0].localScale * 0.6f;
        scale.z *= 2;
    }

    public void OnEnable()
    {
        if (fires == null) return;
        // Rewinds the index to 0 before a slice could run off the table: with 18 angles and 3
        // flames, any index of 15 or more restarts at 0.
        if (index >= angle.Length - fires.Length)
            index = 0;
        for (int k = 0; k < fires.Length; k++)
        {
            Vector3 euler = fires[k].localEulerAngles;
            euler.z = angle[index++];
            fires[k].localEulerAngles = euler;
            fires[k].localScale = scale;
        }
    }

    public void Update()
    {
        if (fires == null) return;
        foreach (Transform child in fires)
        {
            // Each second, every flame grows by eight times the start scale.
            child.localScale += scale * Time.deltaTime * 8;
        }
    }
}
