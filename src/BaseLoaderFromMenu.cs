/*
 * Handles the step from the menu into the base. A player with no finished missions gets the intro
 * text, an optional voiced intro, and then a start button that loads the mission scene. Anyone
 * else goes straight to the base scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
public class BaseLoaderFromMenu : MonoBehaviour {

	public TextMesh[] tm;
	public GameObject startButton;
	public GameObject hint;

	public void Awake()
	{
		startButton.SetActive (false);
		tm [0].gameObject.SetActive (false);
	}

	public void Start()
	{
		foreach (TextMesh textMeshItem in tm)
			if (textMeshItem != null)
				textMeshItem.text = string.Empty;

		if (Player.finishedMissions == 0)
		{
			StartCoroutine(StartFirstMission());
		}
		else
		{
			SceneManager.LoadScene ("base");
		}

	}

    /// <summary>
    /// Indexed by Player.GetNation(), so the order must match the nation numbering. Each entry is
    /// used both in the "t_" text key and as the radio clip name.
    /// </summary>
    static public string[] intro = { 
        "IntroUS", // US
        "IntroEN", // EN
        "IntroRUS", // RUS
        "IntroGER",    // GER
        "IntroJAP",  //JAP
    };

	public IEnumerator StartFirstMission()
	{
		// init mission
		MUI_data.Set (eCheck.checkMission1, false);
		MUI_data.Set (eCheck.checkMission2, false);
		MUI_data.Set (eCheck.checkMission3, true);
		string introText = Trl.Get ("t_"+intro [Player.GetNation ()]);

		tm [0].gameObject.SetActive (true);
        for (int i = 0; i < tm.Length; i++)
        {
            if (tm[i] != null)
            {
                tm[i].text = introText;
            }
        }

        // INTRO SUBTITLES
        yield return new WaitForSeconds (1.5F);
		// The voiced intro plays only for these three voice folders and adds a second 1.5 s wait.
		if(Radio.GetRadioDir() == "EN" ||Radio.GetRadioDir() == "RU" ||Radio.GetRadioDir() == "DE") {
			Radio.MessageI (intro [Player.GetNation()]);
			yield return new WaitForSeconds (1.5F);
		} 
		gameObject.SendMessage("InitFirstMission");

		startButton.SetActive (true);
		MUI_data.Save ();
	}

	public void StartNow()
	{
		SceneManager.LoadScene("mission");
	}
}
