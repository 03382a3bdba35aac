/*
 * Stores the clicked nation on the player, then initialises achievements.
 */
using UnityEngine;

public class InitNationOnClick : MonoBehaviour
{
	public eNation nation;
	
	public void Click()
	{
		Player.SetNation((int)nation);
		Achievements.Init_FromInitNationOnClick();
	}
}
