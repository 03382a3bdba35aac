/*
 * Checks the briefing tab as it opens: with fuel need under 1, or more fuel needed than the player
 * owns, it shows a message, closes itself and tells the base menu. Otherwise it shows the
 * generated briefing, waits until that box closes, then reveals windowShow.
 */
using UnityEngine;
using System.Collections;

public class MenuBriefing : MonoBehaviour
{
	public GameObject windowShow;
	public TextMesh textTokens;
	public BaseMenu baseMenu;

	public void OnEnable()
	{
		if (windowShow != null)
		{
			windowShow.SetActive(false);
		}

		if (Player.GetFuelAmountForPlanes() < 1)
		{
			Radio.MessageBase("NoPlanesForFly");
			MessageBox.Show(Trl.Get("t_NoPlanesForFly"));
			gameObject.SetActive(false);
			baseMenu.OnMenuTabForceClosed();
			return;
		}
		
		// Fuel shortfall, for example 12 needed and 10 owned gives 2, shown in the message.
		int f = Player.GetFuelAmountForPlanes() - Player.GetFuel();
		
		if (f > 0)
		{
			Radio.MessageBase("NoFuelForPlanes");
			
			MessageBox.Show(Trl.GetFormat("t_NoFuelForPlanes", string.Empty + f));
			gameObject.SetActive(false);
			baseMenu.OnMenuTabForceClosed();
			
			return;
		}
		
		StartCoroutine(StartBriefing());
	}


	public IEnumerator StartBriefing()
	{
		string b = BriefingGenerator.GetBriefing();


		if (b != null && b != string.Empty)
		{
			MessageBox.Show(b);
			
			while (MessageBox.IsOpen())
			{
				yield return null;
			}
		}

		if (windowShow != null)
		{
			windowShow.SetActive(true);
		}
		
		// Paid builds replace the token text and send TextChanged so listeners can update.
		if (Platform.paidGame)
		{
			if (textTokens != null)
			{
				textTokens.text = Trl.Get("tMissionTokens_paid");
				textTokens.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
