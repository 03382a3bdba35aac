// The base's pilots: the pilots window (PilotsWindow), the tutorial's train window, opened by its tab
// once the tutorial comes to training: the pilot shown (face, name, state, skills), the previous and
// next pilot, a train button with its price for each skill, the seat in the plane on the stand, the
// barracks' room and the recruit buttons with their prices.
using System.Linq;
using UnityEngine;

public static partial class SceneTable
{
    static partial void BasePilots(GameObject root, BaseMenu menu)
    {
        GameObject wnd = BaseWnd("PilotsWindow", root);
        PilotsWindow pilots = Add<PilotsWindow>(wnd);
        pilots.face = Add<MeshRenderer>(wnd);
        pilots.tmName = Text("PilotName", wnd);
        pilots.tmState = Text("PilotState", wnd);
        pilots.tmCount = Text("PilotsInBarracks", wnd);
        BaseCall("NextPilot", wnd, wnd, "NextPilot");
        BaseCall("PrevPilot", wnd, wnd, "PrevPilot");
        pilots.tmSeat = Text("SeatPilotLabel", BaseCall("SeatPilot", wnd, wnd, "Seat"));
        pilots.recruit = Obj("Recruit", wnd);
        pilots.tmSkills = new TextMesh[(int)ePilotSkill.num];
        pilots.tmTrainPrices = new TextMesh[(int)ePilotSkill.num];
        pilots.tmRecruitPrices = new TextMesh[(int)ePilotSkill.num];
        for (ePilotSkill s = 0; s < ePilotSkill.num; s++)
        {
            string i = ((int)s).ToString();
            pilots.tmSkills[(int)s] = Text("PilotSkill_" + s, wnd);
            pilots.tmTrainPrices[(int)s] = Text("TrainPrice_" + s, BaseCall("Train_" + s, wnd, wnd, "Train", i));
            pilots.tmRecruitPrices[(int)s] = Text("RecruitPrice_" + s, BaseCall("Recruit_" + s, pilots.recruit, wnd, "Recruit", i));
        }

        // Its tab, and the tutorial waits for it to close; it is one of the windows that the tabs
        // and the close button close.
        Add<HideWhenTutorialBelow>(BaseTab("ButtonPilots", menu.controllerWindowMenuButtons.gameObject, wnd, root, "Overview")).step = eTutorial.trainPilots;
        root.GetComponentInChildren<Tutorial>().trainWindow = wnd;
        GameObject[] windows = menu.allWIndowsHide.objectToHide.Append(wnd).ToArray();
        foreach (MUI_click_ShowHideObjects tab in root.GetComponentsInChildren<MUI_click_ShowHideObjects>(true))
            if (tab.objectToHide == null || tab.objectToHide.Length > 1) tab.objectToHide = windows;
    }
}
