using UnityEngine;

/// <summary>
/// A row of a token list: Tokens makes one for each token held and sends it "SetupToken" with the
/// token's number. A click uses one token of the profile: healAll heals the wounded pilots, fixAll
/// repairs the damaged planes, the double tokens double what the profile holds of their cash, and the
/// mission tokens call their help or plane into the next mission (MissionGenerator's token flags).
/// A token without effect now (nobody wounded, nothing damaged, already used) is kept; the upgrade
/// and skill tokens are used in UpgradeBuyWindow and SkillBuyWindow.
/// </summary>
public class TokenButton : MonoBehaviour {
    public TextMesh tm;
    public TextMesh tmD;
    public Renderer icon;

    eToken token;

    /// <summary>
    /// The row takes its token's name, so a click can name it.
    /// </summary>
    public void SetupToken(int t) {
        token = (eToken)t;
        name = "Token_" + t;
        int count = Premium.GetTokenCount(token);
        tm.text = Premium.GetTokenName(t) + (count > 1 ? " x" + count : string.Empty);
        tm.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);
        tmD.text = Premium.GetTokenDescription(t);
        tmD.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);
        icon.material = Premium.GetTokenMaterial(t);
    }

    public void Click() {
        if (!Premium.HasToken(token) || !Use())
            return;
        Premium.RemoveToken(token);
        Player.Save();
        // The list opens again, without this token if it was the last.
        GameObject list = GetComponentInParent<Tokens>().gameObject;
        list.SetActive(false);
        list.SetActive(true);
    }

    bool Use() {
        switch (token) {
            case eToken.healAll:
                if (Nurse.GetWoundedPilotsCount() == 0) return false;
                Nurse.HealAll();
                ShowStand();
                return true;
            case eToken.fixAll:
                if (Mechanic.GetDamagedPlanesCount() == 0) return false;
                foreach (PlayerPlane pp in Player.planes)
                    if (pp.IsDamaged()) pp.FinishRepair();
                ShowStand();
                return true;
            case eToken.doubleGold:
                Player.AddGold(Player.GetGold());
                return true;
            case eToken.doubleSilver:
                Player.AddSilver(Player.GetSilver());
                return true;
            case eToken.doubleFuel:
                Player.AddFuel(Player.GetFuel());
                return true;
            case eToken.callBombers:
                return Set(ref MissionGenerator.bombersAssist);
            case eToken.callFighters:
                return Set(ref MissionGenerator.fightersAssist);
            case eToken.usePlane1:
                return Set(ref MissionGenerator.usePlane1);
            case eToken.usePlane2:
                return Set(ref MissionGenerator.usePlane2);
            case eToken.usePlane3:
                return Set(ref MissionGenerator.usePlane3);
            case eToken.usePlane4:
                return Set(ref MissionGenerator.usePlane4);
        }
        return false;
    }

    /// <summary>
    /// The plane on the hangar's stand shows its new state.
    /// </summary>
    static void ShowStand() {
        if (PlayerPlanes.instance && PlayerPlanes.playerPlane != null)
            PlayerPlanes.LoadPlane(Player.GetPlaneIndex(PlayerPlanes.playerPlane));
    }

    static bool Set(ref bool flag) {
        if (flag) return false;
        flag = true;
        return true;
    }
}
