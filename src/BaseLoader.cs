/*
 * Waits one frame, then sends players with no finished missions to nation selection; otherwise
 * shows a full-screen ad and loads the base scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class BaseLoader : MonoBehaviour
{
    //            ---

    public void  Start()
    {
        StartCoroutine(StartYielded());
    }
    //            ---

    public IEnumerator  StartYielded()
    { // initial play
        yield return null;

        if(Player.finishedMissions == 0)
        {
            SceneManager.LoadScene("chooseNation");
            yield break;
        }

        AdsManager.ShowFullScreenAd();

        SceneManager.LoadScene("base");
    }
    //            ---
}
