// The base's controller selection: the previous and next buttons, which move through the menu buttons
// on the prev and next actions, the settings button on the fourth context action (start), and every
// window's buttons made selectable.
using UnityEngine;

public static partial class SceneTable
{
    static partial void BaseSelection(GameObject root, BaseMenu menu)
    {
        menu.controllerButtonPrevWnd.action = ControllerInput.eAction.UI_Action_Prev;
        menu.controllerButtonNextWnd.action = ControllerInput.eAction.UI_Action_Next;
        menu.controllerButtonSettings.action = ControllerInput.eAction.UI_Action_Context4;
        Call(menu.controllerButtonPrevWnd.gameObject, menu.gameObject, "OnMenuButtonSelectionPrev");
        Call(menu.controllerButtonNextWnd.gameObject, menu.gameObject, "OnMenuButtonSelectionNext");

        // The UI camera, which places the action icons; the tabs in a row that the prev and next
        // actions walk, those two buttons answering only their actions; every window taking the
        // pad in front of the tabs, so that an open one has the focus.
        GameObject camera = Obj("UICamera");
        camera.transform.position = new Vector3(0, 0, -10);
        Add<Camera>(camera).orthographic = true;
        Add<MUI_Input>(camera);
        int x = 0;
        foreach (Transform tab in menu.controllerWindowMenuButtons.transform)
            tab.localPosition = new Vector3(x++, 0, 0);
        menu.controllerButtonPrevWnd.disableSelection = menu.controllerButtonNextWnd.disableSelection = true;
        foreach (BaseWindow w in root.GetComponentsInChildren<BaseWindow>(true))
        {
            if (w.GetComponent<ControllerSelectionWindow>() == null) Add<ControllerSelectionWindow>(w.gameObject);
            w.transform.position = new Vector3(0, 0, -1);
        }

        foreach (ControllerSelectionWindow window in root.GetComponentsInChildren<ControllerSelectionWindow>(true))
            foreach (MonoBehaviour click in window.GetComponentsInChildren<MonoBehaviour>(true))
                if ((click is MUI_click_CallFunction_String || click is MUI_click_ShowHideObjects || click is ShowMessageBox)
                    && click.GetComponent<ControllerSelectable>() == null && click.GetComponent<MUI_click_Effect>() == null)
                    Add<ControllerSelectable>(click.gameObject);
    }

    /// A click that calls the target's handler, unless the button has one already.
    static void Call(GameObject button, GameObject target, string handler)
    {
        if (button.GetComponent<MUI_click_CallFunction_String>() != null) return;
        var click = Add<MUI_click_CallFunction_String>(button);
        click.target = target;
        click.functionName = handler;
    }
}
