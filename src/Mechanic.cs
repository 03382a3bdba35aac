/*
 * After the fade-in and once no base window or message box is open, the mechanic reports by radio
 * and message how many player planes are damaged. With none damaged it speaks only if
 * ShowNoDamagedPlanesText flagged a finished mission. The flag is cleared after any report.
 */
using UnityEngine;
using System.Collections;

public class Mechanic : MonoBehaviour
{
	static bool missionFinished = false;

	public void Start()
	{
		StartCoroutine(StartYielded());
	}


	public static void ShowNoDamagedPlanesText()
	{
		missionFinished = true;
	}

	public IEnumerator StartYielded()
	{
		// Nothing is reported until the tutorial is finished.
		if (!Tutorial.IsFinished())
			yield break;
		
		while (Fade.IsFadingIn())
			yield return null;
		
		yield return new WaitForSeconds(1.2f);
		
		while (MessageBox.IsOpen() || BaseMenu.IsOpenedAnyBaseWindow())
			yield return null;
		
		int c = GetDamagedPlanesCount();
		if (c < 1)
		{
			if (!missionFinished)
				yield break;
			
			Radio.Stop();
			Radio.MessageBase("MechanicAllPlanesOK");
			MessageBox.ShowMechanic(Trl.Get("t_MechanicAllPlanesOK"));
		}
		else
			if (c == 1)
			{
				Radio.Stop();
				Radio.MessageBase("MechanicPlaneDamaged");
				MessageBox.ShowMechanic(Trl.Get("t_MechanicPlaneDamaged"));
			}
			else
			{
				Radio.Stop();
				Radio.MessageBase("MechanicPlanesDamaged");
				MessageBox.ShowMechanic(Trl.Get("t_MechanicPlanesDamaged"));
			}

		missionFinished = false;
	}


	/// <summary>
	/// Counts non-null player planes that report damage.
	/// </summary>
	public static int GetDamagedPlanesCount()
	{
		int n = 0;
		foreach (PlayerPlane pp in Player.planes)
		{
			if (pp == null)
				continue;
			
			if (pp.IsDamaged() == true)
				n++;
		}
		
		return n;
	}
}
