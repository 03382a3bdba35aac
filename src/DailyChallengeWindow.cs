/*
 * Redraws the daily challenge panel each time it is enabled. The claim button shows when the
 * challenge is finished, and the reward line and challenge text show while it is active. Claiming
 * adds the reward gold, finishes the challenge, saves and redraws.
 */
using UnityEngine;

public class DailyChallengeWindow : MonoBehaviour {
	public TextMesh tm;
	public TextMesh tReward;
	public GameObject claimRewardButton;
	public void OnEnable () {
		Print();
	}
	public void Print () {
		claimRewardButton.SetActive(Premium.IsFinishedDC());
		tReward.gameObject.SetActive(Premium.IsActiveDC());
		if(Premium.IsActiveDC() == false) {
			tm.text = Trl.Get("tDailyChallengeFinished");
			tm.gameObject.SendMessage("TextChanged");
			return;
		}
		tReward.text = Trl.Get("tReward")+": "+Premium.GetDCReward();
		tm.text = Premium.GetDCText();
		tm.gameObject.SendMessage("TextChanged");
	}
	public void ClaimReward () {
		Player.AddGold(Premium.GetDCReward());
		Premium.FinishDC();
		Player.Save();
		Print();
	}
}
