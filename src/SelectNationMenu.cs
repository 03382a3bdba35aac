/*
 * Start-game menu: Awake preselects the nation button saved under LastBaseNation when that index
 * is valid. Starting the game fades out for one second and then loads the intro or the base scene.
 * The loading flag makes repeated start requests do nothing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class SelectNationMenu : MonoBehaviour
{
	public GameObject mainScreen;
	public GameObject[] nationButtons;
	public GameObject joysticScreen;

	private bool loading;

	private void Awake()
	{
		loading = false;
		if(PlayerPrefs.HasKey("LastBaseNation"))
		{
			int baseNationId = PlayerPrefs.GetInt("LastBaseNation");
			ControllerSelectionWindow win = mainScreen.GetComponent<ControllerSelectionWindow>();
			if(win != null && nationButtons != null && baseNationId >= 0 && baseNationId < nationButtons.Length && nationButtons[baseNationId] != null)
			{
				win.defaultFirstSelected = nationButtons[baseNationId];
			}
		}
	}

	private void OnStartGame()
	{
		if(loading) return;
		// Players with no finished missions on accelerometer devices, off Nintendo Switch and
		// without joystick UI input, see the joystick screen first.
		if(Player.finishedMissions < 1 && !Platform.nintendoSwitch && Platform.haveAccelerometer && !ControllerInput.HaveUIInputFromJoystick())
		{
			mainScreen.SetActive(false);
			joysticScreen.SetActive(true);
		}
		else
		{
			StartCoroutine(OnStartGameYielded());
		}
	}

	private IEnumerator OnStartGameYielded()
	{
		if(loading) yield break;
		loading = true;

		Fade.Out(1.0f);

		yield return new WaitForSeconds(1f);

		if(Player.finishedMissions < 1)
		{
			SceneManager.LoadScene("Intro");
		}
		else
		{
			SceneManager.LoadScene("base");
		}
	}
}
