// The cloud save scene (CloudSave_Config.cloudSaveSceneName): the cloud save's game side, the cloud
// save's screens (CloudSave_Screen) with the mail and password fields, each with an on-screen
// keyboard, the register, login and logout buttons, the choice between the saves while they differ,
// and the button back to the menu.
using UnityEngine;

public static partial class SceneTable
{
    static void CloudSave()
    {
        GameObject cloud = Obj("CloudSave");
        Add<CloudSave_Game>(cloud);
        GameObject screen = Obj("CloudScreen");
        CloudSave_Screen s = Add<CloudSave_Screen>(screen);
        s.loggedOutScreen = Obj("CloudLoggedOut", screen);
        s.mailInput = InputText("Mail", s.loggedOutScreen);
        s.passwordInput = InputText("Password", s.loggedOutScreen);
        Button("Register", s.loggedOutScreen, screen, "OnRegister", "tCloudRegister");
        Button("Login", s.loggedOutScreen, screen, "OnLogin", "tCloudLogin");
        s.loggedInScreen = Obj("CloudLoggedIn", screen, false);
        Button("Logout", s.loggedInScreen, screen, "OnLogout", "tCloudLogout");
        s.conflictScreen = Obj("CloudSavesDiffer", screen, false);
        s.previewLabels = Text("SavePreviewLabels", s.conflictScreen);
        s.localPreview = Text("DeviceSavePreview", s.conflictScreen);
        s.cloudPreview = Text("CloudSavePreview", s.conflictScreen);
        Button("KeepDeviceSave", s.conflictScreen, screen, "OnKeepLocalSave", "tCloudKeepDeviceSave");
        Button("TakeCloudSave", s.conflictScreen, screen, "OnTakeCloudSave", "tCloudTakeCloudSave");
        s.statusText = Text("CloudStatus", screen);
        s.messageText = Text("CloudMessage", screen);
        Button("CloudBack", screen, cloud, "BackToMainMenuScene", "tBack");
    }

    /// A text field that a click turns keyboard input on for, with its on-screen keyboard.
    static MUI_InputText InputText(string name, GameObject parent)
    {
        MUI_InputText input = Add<MUI_InputText>(Text(name, parent).gameObject);
        Add<MUI_ScreenKeyboard>(Obj(name + "Keyboard", parent)).input = input;
        return input;
    }
}
