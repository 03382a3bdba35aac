/*
 * Records a location's terrain type and its features for CampaignTemplate.IsLocationOK. Start sets
 * the global shader beach size from the terrain type, and the display name is a translation key
 * ending in the type's number.
 */
using UnityEngine;

public class Location : MonoBehaviour
{
    //info
    public eTerrainType terrainType;

    public bool road;
    public bool bridge;
    public bool boats;
    public bool ships;
    public bool tanks;
    public bool town;

    public string GetTerrainTypeName()
    {
        int i = (int)terrainType;
        return Trl.Get("tTerrainTypeLocation_" + i);
    }

    public void Start()
    {
        // Terrain types numbered 3 and above get beach size 1; the others get 0.1.
        if((int)terrainType >= 3)
        {
            Shader.SetGlobalFloat("_beachSize", 1);
        }
        else
        {
            Shader.SetGlobalFloat("_beachSize", 0.1f);
        }
    }
}
