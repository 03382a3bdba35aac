/*
 * Serializable record of one owned plane: prefab ID, upgrade levels, paint, state, pilot seats,
 * HP, loadout and flags. Derived data such as names, pilot types, max HP and fuel is read from the
 * prefab's components through a lazily loaded prefab. GetSaveString and LoadFromString convert the
 * fields to and from one '|'-separated string, and both must keep the same field order.
 */
using UnityEngine;

[System.Serializable]
public class PlayerPlane
{
    public string prefabID;
    private GameObject prefab;
    private string name = string.Empty;
    private string nameShort = string.Empty;
    private int[] upgrades;
    public int colorID = -1;
    public int state = 1;//0-normal 1-inrepair 2-toRepair
    public int loadoutID;
    public PlaneColorSetup colorSetup;
    public int[] pilotsI;
    public int HP;
    public bool fromIAP;
    public bool isDefaultPlane;
    /// <summary>
    /// A single-entry cache for the static lookups by ID. Only the most recently requested prefab
    /// is kept, so alternating between IDs reloads it each time.
    /// </summary>
    private static GameObject cachedPrefab;
    private static string cachedPrefabID = string.Empty;
    private static GameObject GetCachedPrefab(string prefabID)
    {
        if (cachedPrefabID != prefabID) {
            cachedPrefab = (Resources.Load("PLANES/" + prefabID) as GameObject);
            cachedPrefabID = prefabID;
        }
        return cachedPrefab;
    }

    public static string GetName(string prefabID)
    {
        return PlayerPlane.GetCachedPrefab(prefabID).GetComponent<PlaneBody>().GetPlaneName();
    }

    public static string GetNameShort(string prefabID)
    {
        return PlayerPlane.GetCachedPrefab(prefabID).GetComponent<PlaneBody>().GetPlaneNameShort();
    }

    public static int GetPilotsCount(string prefabID)
    {
        return PlayerPlane.GetCachedPrefab(prefabID).GetComponent<PlaneBody>().pilotType.Length;
    }

    public GameObject GetPrefab()
    {
        if (prefab == null) {
            prefab = (Resources.Load("PLANES/" + prefabID) as GameObject);
        }
        return prefab;
    }

    public string GetName()
    {
        // The localized name is looked up once and then reused.
        if (name == string.Empty) {
            name = GetPrefab().GetComponent<PlaneBody>().GetPlaneName();
        }
        return name;
    }

    public string GetNameShort()
    {
        if (nameShort == string.Empty) {
            nameShort = GetPrefab().GetComponent<PlaneBody>().GetPlaneNameShort();
        }
        return nameShort;
    }

    public ePilotSkill[] GetPilotTypes()
    {
        return this.GetPrefab().GetComponent<PlaneBody>().pilotType;
    }

    public void HaveUpgrades(out bool cannon20mm, out bool cannonCooling)
    {
        cannon20mm = false;
        cannonCooling = false;
        if (this.GetPrefab().GetComponent<Cannon20mm>() != null) {
            cannon20mm = true;
        }
        if (this.GetPrefab().GetComponent<PlaneBody>().cannon != null) {
            cannonCooling = true;
        }
    }

    public int GetPilotID(int i)
    {
        if (pilotsI == null) {
            return -1;
        }
        if (i < 0 || i >= pilotsI.Length) {
            return -1;
        }
        return pilotsI[i];
    }

    public void InitPilots()
    {
        // Seat count is the prefab's pilot types capped at 5. Every seat starts at -1, meaning
        // empty.
        pilotsI = new int[Mathf.Min(GetPrefab().GetComponent<PlaneBody>().pilotType.Length, 5)];
        for (int i = 0; i < pilotsI.Length; i++) {
            pilotsI[i] = -1;
        }
    }

    public bool HasPilots()
    {
        // pilotsI must already exist. A plane with zero seats counts as fully crewed.
        for (int i = 0; i < pilotsI.Length; i++) {
            if (pilotsI[i] < 0) {
                return false;
            }
        }
        return true;
    }

    public void InitHP()
    {
        HP = GetPrefab().GetComponent<Hull>().maxHP;
    }

    public void InitUpgrades()
    {
        upgrades = new int[(int)eUpgrade.num];
        for (int i = 0; i < upgrades.Length; i++) {
            upgrades[i] = 0;
        }
    }

    public int GetUpgrade(int i)
    {
        if (upgrades == null) {
            return 0;
        }
        return upgrades[i];
    }

    public bool HasAnyUpgrade()
    {
        if (upgrades == null) {
            return false;
        }
        for (int i = 0; i < (int)eUpgrade.num; i++) {
            if (upgrades[i] > 0) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The array is created on first use, and each upgrade stops at level 5.
    /// </summary>
    public void AddUpgrade(int i)
    {
        if (upgrades == null) {
            InitUpgrades();
        }
        if (CanUpgrade(i)) {
            upgrades[i]++;
        }
    }

    public bool CanUpgrade(int i)
    {
        if (upgrades == null) {
            // No array yet means every level is 0, so any upgrade is allowed.
            return true;
        }
        return upgrades[i] < 5;
    }

    public void SetPilot(int i, int p)
    {
        if (pilotsI == null) {
            InitPilots();
        }
        // Indices outside the seats are ignored silently.
        if (i < 0 || i >= pilotsI.Length) {
            return;
        }
        pilotsI[i] = p;
    }

    public int GetPilotAtIndex(int i)
    {
        if (pilotsI == null) {
            return -1;
        }
        if (i < 0 || i >= pilotsI.Length) {
            return -1;
        }
        return pilotsI[i];
    }

    public string GetPlaneName()
    {
        return GetPrefab().GetComponent<PlaneBody>().GetPlaneName();
    }

    public bool HasPilot(int p)
    {
        if (this.pilotsI == null) {
            return false;
        }
        for (int i = 0; i < pilotsI.Length; i++) {
            if (pilotsI[i] == p) {
                return true;
            }
        }
        return false;
    }

    public int GetPilotIndex(int p)
    {
        if (pilotsI == null) {
            return -1;
        }
        for (int i = 0; i < pilotsI.Length; i++) {
            if (pilotsI[i] == p) {
                return i;
            }
        }
        return -1;
    }

    public void RemovePilot(int p)
    {
        if (pilotsI == null) {
            return;
        }
        for (int i = 0; i < pilotsI.Length; i++) {
            if (pilotsI[i] == p) {
                // Only the first seat holding this pilot is cleared.
                pilotsI[i] = -1;
                return;
            }
        }
    }

    public void SetMissionHP(int hp)
    {
        // HP is kept at 1 or more. Example: HP 60 of max 200 gives healthPercent 30, which is
        // under 90, so the plane is marked damaged.
        HP = Mathf.Max(hp, 1);
        int healthPercent = HP * 100 / GetPrefab().GetComponent<Hull>().maxHP;
        if (healthPercent < 90) {
            state = PlaneState.damaged;
        }
        // Range(0, 9) yields 0–8, so an armor level a skips pilot injury with chance a/9. At level
        // 5 that is 5/9.
        if (Random.Range(0, 9) < GetUpgrade(ePU.armor)) {
            return;
        }
        // Injury chance rises as health falls. At 30% health, rolls 31–99 hit, a 69% chance. One
        // random seat's pilot is hurt and the seat is emptied. Default planes are exempt.
        if (Random.Range(0, 100) > healthPercent && !isDefaultPlane) {
            int seat = Random.Range(0, pilotsI.Length);
            Pilot pilot = Player.GetPilot(pilotsI[seat]);
            if (pilot != null) {
                pilot.Hurt();
            }
            pilotsI[seat] = -1;
        }
    }

    public void FinishRepair()
    {
        HP = GetPrefab().GetComponent<Hull>().maxHP;
        state = (int)ePlaneState.stayInBase;
    }

    public int RepairCost()
    {
        int maxHP = GetPrefab().GetComponent<Hull>().maxHP;
        // Each missing HP costs 3. Skill levels take 5% off each, and booster 2 leaves 20%.
        // Example: 50 HP missing gives 150, skill 2 gives 135, and the booster gives 27.
        int cost = (maxHP - HP) * 3;
        cost = (int)(cost * ((100 - Player.skills[(int)eSkills.repairCosts] * 5) / 100f));
        if (Premium.HasBooster(2)) {
            cost = (int)(cost * 0.2f);
        }
        return cost;
    }

    public float Damage()
    {
        int maxHP = GetPrefab().GetComponent<Hull>().maxHP;
        // Returns the fraction of hull lost: 0 at full HP, 0.25 with 50 of 200 missing.
        return (float)(maxHP - HP) / maxHP;
    }

    public int GetFuel()
    {
        return GetFuel(GetPrefab().GetComponent<PlaneBody>());
    }

    private int GetFuel(PlaneBody pb)
    {
        // Each enginePower level lowers the loadout's fuel by 5%. Example: 100 at level 2 gives
        // 90.
        return (int)(pb.GetFuel(loadoutID) * (1f - GetUpgrade((int)eUpgrade.enginePower) * 0.05f));
    }

    public string GetSaveString()
    {
        // Layout: prefabID | upgrade flag (0, or 1 followed by one value per upgrade) | colorID |
        // setup string or 0 | state | seat count then pilot IDs | HP | loadoutID | fromIAP 0/1 |
        // isDefaultPlane 0/1 |. Example: "P|0|20|0|0|2|3|-1|150|1|0|0|".
        string saveString = prefabID + "|";
        int i;
        if (upgrades == null) {
            saveString += "0|";
        } else {
            saveString += "1|";
            for (i = 0; i < (int)eUpgrade.num; i++) {
                saveString = saveString + upgrades[i] + "|";
            }
        }
        saveString = saveString + colorID + "|";
        if (colorSetup != null) {
            // The setup string has to be a single field with no '|', and must not equal "0", or
            // loading would misread it.
            saveString = saveString + colorSetup.GetSaveString() + "|";
        } else {
            saveString += "0|";
        }
        saveString = saveString + state + "|";
        if (pilotsI == null) {
            saveString += "0|";
        } else {
            saveString = saveString + pilotsI.Length + "|";
            for (i = 0; i < pilotsI.Length; i++) {
                saveString = saveString + pilotsI[i] + "|";
            }
        }
        saveString = saveString + HP + "|";
        saveString = saveString + loadoutID + "|";
        saveString = saveString + ((!fromIAP) ? 0 : 1) + "|";
        return saveString + ((!isDefaultPlane) ? 0 : 1) + "|";
    }

    public void LoadFromString(string s)
    {
        string[] fields = s.Split(new char[] {
                '|'
            });
        prefabID = fields[0];
        int value = int.Parse(fields[1]);
        int fieldIndex = 2;
        int i;
        // When the flag or seat count is 0, the existing upgrades or pilotsI value is left as it
        // was, not reset.
        if (value > 0) {
            upgrades = new int[(int)eUpgrade.num];
            for (i = 0; i < (int)eUpgrade.num; i++) {
                upgrades[i] = int.Parse(fields[fieldIndex++]);
            }
        }
        colorID = int.Parse(fields[fieldIndex++]);
        string colorSetupString = fields[fieldIndex++];
        if (colorSetupString != "0") {
            colorSetup = new PlaneColorSetup();
            colorSetup.LoadFromString(colorSetupString);
        } else {
            colorSetup = null;
        }
        state = int.Parse(fields[fieldIndex++]);
        value = int.Parse(fields[fieldIndex++]);
        if (value > 0) {
            pilotsI = new int[value];
            for (i = 0; i < value; i++) {
                pilotsI[i] = int.Parse(fields[fieldIndex++]);
            }
        }
        HP = int.Parse(fields[fieldIndex++]);
        loadoutID = int.Parse(fields[fieldIndex++]);
        value = int.Parse(fields[fieldIndex++]);
        fromIAP = (value > 0);
        value = int.Parse(fields[fieldIndex++]);
        isDefaultPlane = (value > 0);
        // HP is raised to at least 1. Any HP below the prefab's max overrides the saved state with
        // damaged. This needs the prefab, so the prefabID must resolve.
        if (HP <= 0) {
            HP = 1;
        }
        if (IsDamaged()) {
            state = PlaneState.damaged;
        }
    }

    public bool IsDamaged()
    {
        return HP < GetPrefab().GetComponent<Hull>().maxHP;
    }
}
