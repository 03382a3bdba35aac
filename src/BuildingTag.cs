/*
 * Shows and sells one type of base structure. Print writes the owned count, the localized name and
 * the current price into two text meshes, and sets a fill value on the progress material. Build
 * charges gold or silver, upgrades the structure, saves, and then repaints. Counts and skills are
 * read from the static Player arrays, so Print has to run again whenever they change.
 */
using UnityEngine;

public class BuildingTag : MonoBehaviour
{
    public eBuilding type;
    public TextMesh tmN;
    public TextMesh tmP;
    public GameObject btn;
    public int price = 50;
    public Renderer progress;
    public bool useGold;
    // Use this for initialization
    public void OnEnable()
    {
        Print();
    }

    public int Price()
    {
        float m = 1f;
        if (Premium.HasBooster(5)) {
            m = 0.5f;
        }
        // The price grows by a fifth of the base price for each structure already owned, and drops
        // 5% per level of skill 2. Booster 5 halves it. Example: price 50, 5 owned, skill level 2
        // and no booster gives 50 × 2 × 0.9 = 90.
        return (int)(price * m * ((5f + (float)Player.structures[(int)type]) / 5f) * (((float)(100 - Player.skills[2] * 5)) / 100f));
    }

    public void Print()
    {
        int n = (int)type;
        // Balloons and AA are capped at BaseStructures' total. A stored count above the cap is
        // written back down, and the buy button hides once the cap is reached.
        if (type == eBuilding.baloon || type == eBuilding.aa) {
            int built = Player.structures[(int)type];
            int totalBuildingsCount = BaseStructures.GetTotalBuildingsCount(type);
            if (built > totalBuildingsCount) {
                built = totalBuildingsCount;
                Player.structures[(int)type] = built;
            }
            tmN.text = string.Empty + Player.structures[(int)type] + "/" + totalBuildingsCount + "x " + Trl.Get("tBuilding_" + n);
            if (btn != null) {
                btn.SetActive(built < totalBuildingsCount);
            }
        } else {
            tmN.text = string.Empty + Player.structures[(int)type] + "x " + Trl.Get("tBuilding_" + n);
            if (btn != null) {
                btn.SetActive(true);
            }
        }
        tmN.gameObject.SendMessage("TextChanged");
        tmP.text = string.Empty + Price();
        float p = 0f;
        // The fill is left at 0 when none are built, which also keeps the divisions below from
        // dividing by zero. Structure types not listed in the switch always show 0.
        if (Player.structures[(int)type] > 0) {
            switch (type) {
                case eBuilding.hangar:
                    // Fill is planes owned over total hangar capacity. Example: 6 planes, 2
                    // hangars holding 4 each gives 0.75.
                    p = (float)Player.GetPlanesCount() / (Player.structures[(int)type] * Player.planesInHangar);
                    break;
                case eBuilding.barracks:
                    p = (float)Player.GetPilotsCount() / (Player.pilotsInBarrack * Player.structures[(int)type]);
                    break;
                case eBuilding.fuelTank:
                    p = (float)Player.GetFuel() / (Player.fuelInTank * Player.structures[(int)type]);
                    break;
                case eBuilding.workshop:
                    p = (float)Player.repairsDone / Player.structures[(int)type];
                    break;
            }
        }
        progress.material.SetFloat("_progress", p);
    }

    public void Build()
    {
        if (useGold) {
            // Price() is taken before UpgradeStructure, so the player pays the price for the
            // current count. The Print call at the end then shows the higher price for the next
            // one.
            if (Player.GetGold() < Price()) {
                Radio.MessageBase("NotEnoughGold");
                MessageBox.ShowGoldInApp(Trl.Get("t_NotEnoughGold"));
                return;
            } else {
                Player.AddGold(-Price());
                Player.UpgradeStructure(type);
                Premium.BuildStructure();
            }
        } else if (Player.GetSilver() < Price()) {
            Radio.MessageBase("NoSilver");
            MessageBox.Show(Trl.Get("t_NoSilver"));
            return;
        } else {
            Player.AddSilver(-Price());
            Player.UpgradeStructure(type);
            Premium.BuildStructure();
        }
        // Saving, repainting this tag and applying the base layout happen only after a successful
        // purchase. The failure branches return before reaching them.
        Player.Save();
        Print();
        BaseStructures.Apply();
    }
}
