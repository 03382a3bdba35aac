/*
 * When enabled, the window either skips itself by setting a campaign and opening the next window,
 * or fills the reward labels and shows the premium button or the premium info. SetMissionType
 * passes the chosen type to the mission generator and swaps to the next window.
 */
using UnityEngine;

public class BriefingChooseWindow : MonoBehaviour
{
    public GameObject nextWindow;

    public GameObject premiumButton;

    public GameObject premiumInfo;

    public TextMesh[] missionTypeRewards;

    public TextMesh textLabelPremium;

    public GameObject[] testCountryButtons;

    public GameObject[] testLocationButtons;

    private void OnEnable()
    {
        if (Platform.paidGame)
        {
            textLabelPremium.text = Trl.Get("tPremiumMission_paid");
            // Tells components on the label's object that its text was replaced.
            textLabelPremium.gameObject.SendMessage("TextChanged");
        }
        // A player with 0, 1 or 2 finished missions gets campaign 0 with no choice shown.
        if (Player.finishedMissions < 3)
        {
            MissionGenerator.SetCampaign(0);
            nextWindow.SetActive(value: true);
            base.gameObject.SetActive(value: false);
            return;
        }
        // Reached only at 3 or more, so 7, 14, 21 and so on select campaign 1.
        if (Player.finishedMissions % 7 == 0)
        {
            MissionGenerator.SetCampaign(1);
            nextWindow.SetActive(value: true);
            base.gameObject.SetActive(value: false);
            return;
        }
        for (int i = 0; i < missionTypeRewards.Length; i++)
        {
            // Index i is the mission type, so a null slot skips that type's reward.
            if (missionTypeRewards[i] != null)
            {
                missionTypeRewards[i].text = "+" + MissionGenerator.GetCampaignTypeExtraReward(i);
            }
        }
        // The bitwise OR always runs both checks, and premiumInfo is shown exactly when the button
        // is hidden.
        bool flag = Premium.IsPremiumMissionAvailable() | Premium.IsPremiumMode();
        premiumButton.SetActive(flag);
        premiumInfo.SetActive(!flag);
        HideTestCountryButtons();
        HideTestLocationButtons();
    }

    private void HideTestCountryButtons()
    {
        for (int i = 0; i < testCountryButtons.Length; i++)
        {
            testCountryButtons[i].SetActive(value: false);
        }
    }

    private void FillTestCountryButtons()
    {
    }

    private void HideTestLocationButtons()
    {
        for (int i = 0; i < testLocationButtons.Length; i++)
        {
            testLocationButtons[i].SetActive(value: false);
        }
    }

    private void FillTestLocationButtons()
    {
    }

    private void SetMissionType(int type)
    {
        MissionGenerator.instance.SetMissionType(type);
        base.gameObject.SetActive(value: false);
        nextWindow.SetActive(value: true);
    }

    private void SetTestMissionCountry(int idx)
    {
    }

    private void SetTestMissionLocation(int idx)
    {
    }
}
