/*
 * A lazily created singleton pool of Missile instances, up to 128, built from prefabs loaded from
 * Resources. Get returns a hidden missile of the requested type, or instantiates one into the next
 * empty slot when none is free. Callers then activate it through one of the Missile setup calls.
 * GetSpeed reads the prefab without touching the pool.
 */
using UnityEngine;
public class MissileManager : MonoBehaviour
{
    /// <summary>
    /// Fixed capacity; once all 128 slots hold missiles, a type with no hidden instance gets null.
    /// </summary>
    private int arraySize = 128;
    private int missilesNum = 0;
    static private MissileManager instance = null;
    public Missile[] data;
    public Missile[] prefab;
    private Missile GetMissile(int type)
    {
        int i = 0;
        if (data == null)
        {
            data = new Missile[arraySize];
            missilesNum = 0;
            for (i = 0; i < data.Length; i++)
                data[i] = null;
        }
        if (prefab == null)
            InitPrefabs();
        // Slots fill in order, so scanning up to missilesNum reaches at most one empty slot, the
        // next free one; with 5 filled, slots 0 to 5 are checked.
        for (i = 0; i < arraySize && i < missilesNum + 1; i++)
        {
            Missile m = data[i];
            if (m == null)
            {
                GameObject eo = (GameObject)Instantiate(prefab[type].gameObject);
                m = eo.GetComponent<Missile>();
                data[i] = m;
                missilesNum++;
                // The new instance is left inactive, so it also counts as hidden until set up.
                eo.SetActive(false);
                return m;
            }
            if ((int)m.type == type && m.Hidden())
            {
                return m;
            }
        }
        Debug.LogError("Missile not found: " + type);
        return null;
    }
    private void InitPrefabs()
    {
        if (prefab == null)
        {
            prefab = new Missile[(int)eMissile.num];
            for (int i = 0; i < (int)eMissile.num; i++)
            {
                // Type i loads Missile_(i+1), so type 0 loads MISSILES/Missile_1, and the prefab's
                // type is overwritten to match its index.
                prefab[i] = ((GameObject)Resources.Load("MISSILES/Missile_" + (i + 1))).GetComponent<Missile>();
                prefab[i].type = (eMissile)i;
            }
        }
    }
    static public Missile Get(eMissile type)
    {
        if (instance == null)
        {
            Init();
        }
        return instance.GetMissile((int)type);
    }
    static public GameObject GetDummy(eMissile type)
    {
        if (instance == null)
        {
            Init();
        }
        // Fetching the dummy takes a pooled missile and may instantiate a new one.
        Missile m = instance.GetMissile((int)type);
        if (m == null) return null;
        return m.dummy;
    }
    static public float GetSpeed(eMissile type)
    {
        if (instance == null)
        {
            Init();
        }
        if (instance.prefab == null)
            instance.InitPrefabs();
        // Reads the speed from the prefab, so no instance is needed.
        return instance.prefab[(int)type].speed;
    }
    static public void Init()
    {
        // Each call builds a new manager object; the static getters call it only while no instance
        // exists.
        GameObject mmo = new GameObject();
        mmo.name = "Missile Manager";
        mmo.AddComponent<MissileManager>();
        instance = mmo.GetComponent<MissileManager>();
    }
}
