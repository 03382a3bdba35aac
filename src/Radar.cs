using UnityEngine;

public class Radar  : MonoBehaviour
{
    public bool on = false;
    static bool radarOff = false;
    static public GameObject prefab;  // the Sprite

    static public Color[] c = new Color[]
    {
        // player
        new Color(0.2f, 0.4f, 1, 0.0f),
        
        new Color(0.1f, 0.6f, 0.1f, 0),
        new Color(0.6f, 0.15f, 0.15f, 0f),
        new Color(0.1f, 0.1f, 0.1f, 0),

        Color.white,

        // objectives
        new Color(0.2f, 0.6f, 1, 0),
        new Color(1.0f, 0.6f, 0, 0),
        new Color(0.1f, 0.1f, 0.1f, 0),
    };


    public void Awake()
    {
    	radarOff = !on;
    }


    // It located at the position t as the child object

    static public void Add(
        Transform t, 
        eParty party, 
        eRadarType type, 
        bool isObjective)
    {
        // Parties ranked below friend get no marker.
        if (radarOff || party < eParty.friend) return;

        if (prefab == null) prefab = (GameObject) Resources.Load("RadarSymbol");
        GameObject r = (GameObject) Instantiate(prefab, t.position, Quaternion.identity);
        r.transform.parent = t;

		int colorindex = (int) party;
		// Objective colours sit four entries after the matching party colours.
		if (isObjective) colorindex += 4;
        r.SendMessage("SetColor", c[colorindex]);
		
    	// The player's own plane then takes the player colour over its party colour.
    	if (PlaneSteering.IsPlayer(t.GetComponent<Hull>())) r.SendMessage("SetColor", c[0]);
        r.SendMessage("SetType", type);
        r.SendMessage("SetObjective", isObjective);
    }
}
