/*
 * Builds a vertical list of clones of a template token object, one for each token kind the player
 * holds, showing mission tokens or base tokens depending on the window. On enable it swaps in
 * paid-build texts when needed, then starts a coroutine that removes the previous clones and lays
 * out new ones. The static token value, if set, picks which clone becomes the controller's first
 * selection, and it is cleared after every build. Update applies one-shot inspector fields that
 * add a token, add a booster or start a daily challenge.
 */
using UnityEngine;
using System.Collections;

public class Tokens : MonoBehaviour {
    public eToken addToken;
    public eBooster addBooster;
    public eDailyChallenge dailyChallenge;
    public static eToken token = 0;
    public static eBooster booster;
    public float offsetY = 1;

    public GameObject tokenGO;
    public bool missionWindow;
    public TextMesh textTokens;
    public TextMesh textNoTokens;

    public static bool mission;

    GameObject[] tokens;

    public void OnEnable() {
        if (Platform.paidGame) {
            textTokens.text = Trl.Get(missionWindow ? "tMissionTokens_paid" : "tTokens_paid");
            textTokens.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);
            textNoTokens.text = Trl.Get(missionWindow ? "tNoTokensInfo_paid" : "tNoTokensBaseInfo_paid");
            textNoTokens.gameObject.SendMessage("TextChanged");
        }
        StartCoroutine(CreateTokens());
    }

    IEnumerator CreateTokens() {
        yield return null;

        mission = missionWindow;

        if(tokens != null) { 
            foreach(GameObject t in tokens) {
                if(t != null) {
                    Destroy(t);
                }
            }
        }
        // Only the first n slots get filled; the rest stay null, which the destroy loop above
        // allows for.
        tokens = new GameObject[(int)eToken.num];
        tokenGO.SetActive(true);
        int n = 0;

        GameObject selToken = null;
        for(int i = 1; i < (int)eToken.num; ++i) { 
            // Index 0 is skipped. Mission windows take kinds after _missionTokens and base windows
            // take kinds before it, so _missionTokens itself is never listed.
            if((mission && i > (int)eToken._missionTokens) || (!mission && i < (int)eToken._missionTokens)) {
                if (Premium.GetTokenCount((eToken)i) > 0) {
                    // Each clone sits n steps below the template: with offsetY 1 and scale 2, the
                    // third clone (n = 2) lands 4 units down.
                    tokens[n] = Instantiate(tokenGO, tokenGO.transform.position - (Vector3.up * n * offsetY) * MUI_data.scale, tokenGO.transform.rotation);
                    // Reparenting keeps the world scale by changing the local scale, so the local
                    // scale is saved here and restored afterwards.
                    Vector3 scale = tokens[n].transform.localScale;
                    tokens[n].transform.parent = tokenGO.transform.parent;
                    tokens[n].transform.localScale = scale;


                    BoxCollider boxOrig = tokenGO.GetComponent<BoxCollider>();
                    BoxCollider box = tokens[n].GetComponent<BoxCollider>();
                    if (boxOrig != null && box != null) {
                        box.center = boxOrig.center;
                        box.size = boxOrig.size;
                    }

                    tokens[n].SendMessage("SetupToken", i);

                    if (token != eToken.none && !TokenWindow.videoRewardInfo) {
                        if (i == (int)token) {
                            selToken = tokens[n];
                        }
                    }
                    ++n;
                }
            }
        }
        // The template is hidden again so that only the clones show.
        tokenGO.SetActive(false);
        token = eToken.none;

        if(selToken != null) {
            var selectionWindow = gameObject.GetComponentInParent<ControllerSelectionWindow>();
            if(selectionWindow != null) { 
                    selectionWindow.OneTimeChangeDefaultFirstSelected(selToken);
            }
        }
    }


    public void Update() {
        if (addToken != eToken.none) { 
            Premium.AddToken(addToken);
            addToken = eToken.none;

            // Rebuilds the list so the new count appears.
            OnEnable();
        }

        if (addBooster != eBooster.none) {
            Premium.AddBooster(addBooster, 15);
            addBooster = eBooster.none;
        }

        if (dailyChallenge != eDailyChallenge.none) {
            Premium.StartDC((int)dailyChallenge);
            dailyChallenge = eDailyChallenge.none;
        }
    }
}
