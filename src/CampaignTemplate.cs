/*
 * Holds a campaign's missions and its location requirements. LoadMissions scans direct children
 * that carry MissionTemplate in two passes: one counts them to size the array, the other fills it
 * in hierarchy order and tells each mission to LoadTasks. IsLocationOK rejects a Location that
 * lacks any of road, bridge, boats, ships, tanks or town whose flag is set here, and Clear resets
 * those six flags.
 */
using UnityEngine;

public class CampaignTemplate : MonoBehaviour
{
    // ########
    // # Info #
    // ########

    public GameObject[] missions;

    [HideInInspector]
    public bool road;
    [HideInInspector]
    public bool bridge;
    [HideInInspector]
    public bool boats;
    [HideInInspector]
    public bool ships;
    [HideInInspector]
    public bool tanks;
    [HideInInspector]
    public bool town;
    [HideInInspector]
    public bool ourBase;

    public int MissionsNum()
    {
        // A null array counts as zero missions.
        if(missions == null)
        {
            return 0;
        }
        return missions.Length;
    }

    public MissionTemplate GetMission(int i)
    {
        // No bounds check is made, so i must be below MissionsNum and that child must still carry
        // a MissionTemplate.
        return missions[i].GetComponent<MissionTemplate>();
    }

    public bool IsLocationOK(Location l)
    {
        if(road && !l.road)
        {
            return false;
        }
        if(bridge && !l.bridge)
        {
            return false;
        }
        if(boats && !l.boats)
        {
            return false;
        }
        if(ships && !l.ships)
        {
            return false;
        }
        if(tanks && !l.tanks)
        {
            return false;
        }
        if(town && !l.town)
        {
            return false;
        }

        return true;
    }

    // ##########
    // # Set clear
    // ##########

    public void Clear()
    {
        road = false;
        bridge = false;
        boats = false;
        ships = false;
        tanks = false;
        town = false;
    }

    // ##############
    // # Load Delete
    // ##############

    public void LoadMissions()
    {
        int count = 0;
        foreach(Transform t in transform)
        {
            if(t != null && t.GetComponent<MissionTemplate>() != null)
            {
                count++;
            }
        }

        // With no mission children it returns before reallocating, so a previously loaded array
        // stays in place.
        if(count < 1)
        {
            return;
        }
        missions = new GameObject[count];

        int i = 0;
        foreach(Transform t in transform)
        {
            if(t != null && t.GetComponent<MissionTemplate>() != null)
            {
                missions[i++] = t.gameObject;

                // Each mission loads its own tasks as soon as it is recorded.
                t.gameObject.SendMessage("LoadTasks");
            }
        }
    }
}
