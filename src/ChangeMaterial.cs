/*
 * Picks a color ID for an airplane, builds the matching material through AirplaneMaterialManager,
 * and assigns it to every listed renderer. By default Start derives the ID from the nation and the
 * current mission area type. SetColorID and SetColorSetup set the initialized flag, so a later
 * Start leaves their result in place.
 */
using UnityEngine;

public class ChangeMaterial : MonoBehaviour
{
    public eNation nation;
    public Renderer[] renderers;
    /// <summary>
    /// -1 means no explicit ID, and the nation/area color is used instead.
    /// </summary>
    private int id = -1;
    /// <summary>
    /// The table has 75 entries: 15 per nation, made of 3 candidates for each of 5 area types.
    /// GetNationAreaColor indexes into it.
    /// </summary>
    public static int[] col = new int[] {
        0,
        0,
        0,
        10,
        10,
        10,
        20,
        20,
        20,
        20,
        20,
        20,
        20,
        20,
        20,
        100,
        100,
        100,
        110,
        110,
        110,
        120,
        120,
        120,
        130,
        130,
        130,
        140,
        140,
        140,
        200,
        200,
        200,
        210,
        210,
        210,
        220,
        220,
        220,
        230,
        230,
        230,
        240,
        240,
        240,
        300,
        300,
        300,
        310,
        310,
        310,
        320,
        320,
        320,
        330,
        330,
        330,
        340,
        340,
        340,
        400,
        400,
        400,
        400,
        400,
        400,
        400,
        400,
        400,
        400,
        400,
        400,
        400,
        400,
        400
    };
    private bool initialized;
    // Use this for initialization
    public void Start()
    {
        if (initialized) {
            return;
        }
        CreateTexture(GetValidId());
    }

    private int GetValidId()
    {
        return (id < 0) ? GetNationColor(nation) : id;
    }

    private void CreateTexture(int cid)
    {
        Material m = AirplaneMaterialManager.Generate(cid);
        Renderer[] targets = renderers;
        for (int i = 0; i < targets.Length; i++) {
            Renderer renderer = targets[i];
            // Null slots in the renderer array are skipped.
            if (renderer != null) {
                renderer.material = m;
            }
        }
    }

    public void LoadDefaultTexture()
    {
        AirplaneMaterialManager.Generate(GetValidId());
    }

    public void SetColorID(int newID)
    {
        initialized = true;
        id = newID;
        CreateTexture(id);
    }

    public void SetColorSetup(PlaneColorSetup s)
    {
        // Builds the material from a full setup instead of an ID. The id field is left unchanged.
        initialized = true;
        Material m = AirplaneMaterialManager.GenerateS(s);
        Renderer[] targets = renderers;
        for (int i = 0; i < targets.Length; i++) {
            Renderer renderer = targets[i];
            if (renderer != null) {
                renderer.material = m;
            }
        }
    }

    public static int GetNationColor(eNation nation)
    {
        // The nation value num is replaced by en before the lookup.
        if (nation == eNation.num) {
            nation = eNation.en;
        }
        return GetNationAreaColor(nation, (int)MissionGenerator.areaType);
    }

    public static int GetNationAreaColor(eNation nation, int lType)
    {
        if (nation == eNation.num) {
            nation = eNation.en;
        }
        int nationIndex = (int)nation;
        // Example: nation index 1 and area type 2 give 15 + 6 plus a random 0–2, so index 21–23,
        // which is 120 in the table. Nation indices above 4 or area types above 4 would run past
        // the 75 entries.
        int colorIndex = nationIndex * 15 + lType * 3 + Random.Range(0, 3);
        return col[colorIndex];
    }
}
