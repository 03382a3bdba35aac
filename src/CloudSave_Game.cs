/*
 * Adapts this game to the cloud-save interface. It supplies the game's identity, language and
 * translations, finds the menu objects used for the status line and the conflict message, and
 * plays the login sound. Save export, import, preview and comparison are passed on to Player.
 * IsCloudEnabled turns the feature off for the save-less test build and on Nintendo Switch.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class CloudSave_Game : CloudSave_GameInterface
{
	// needs to be different for different apps
	public static string gameID = "Warplanes";
	public static string gameVersion = "1.0.0.0";

    // -----------------------------------------------------------------

    public static bool IsCloudEnabled()
    {
        if (Platform.testVersionWithoutSaves)
            return false;

        if(Platform.nintendoSwitch)
            return false;

        return true;
    }

    // -----------------------------------------------------------------

    public override string GetTextsLanguageID()
    {
        return Trl.GetLanguage();
    }

    public override string TranslateText(string trl)
    {
        // Only text starting with 't' is treated as a translation key; empty or other text comes
        // back unchanged.
        if (trl.Length > 0 && trl[0] == 't')
        {
            return Trl.Get(trl);
        }

        return trl;
    }

    public override string GetGameID()
    {
		return CloudSave_Game.gameID;
    }

    public override string GetGameVersion()
    {
		return CloudSave_Game.gameVersion;
    }

    // -----------------------------------------------------------------

    public override void BackToMainMenuScene()
    {
        SceneManager.LoadScene("menu");
        return;
    }

    public override string GetSaveName()
    {
        return "gameplay";
    }

    // -----------------------------------------------------------------

    // in this game, text line is object "Cloud_Status_Text" inside of "MUI_Camera/MENU/Anchor lower left"
    public override GameObject GetCloudStatusLineObject()
    {
        // Returns null if the menu camera or its status text child cannot be found.
        GameObject mui = GameObject.Find("MUI_Camera");

        if (!mui)
            return null;

        Transform t = mui.transform.Find("MENU/Anchor lower left/Cloud_Status_Text");

        if (t)
        {
            return t.gameObject;
        }

        return null;
    }

    // -----------------------------------------------------------------

    public override bool CanSendChangedLocalSaveInCurrentLevel()
    {
        return true;
    }

    // -------------------------------------------------------------------

    public override bool ShowCloudSavesConflictMessageBox()
    {
        // The message is shown only in the menu scene, matched ignoring case; false means it could
        // not be shown.
        if (!String.Equals(SceneManager.GetActiveScene().name, "menu", StringComparison.OrdinalIgnoreCase))
            return false;
        
        GameObject mui = GameObject.Find("MUI_Camera");

        if (!mui)
            return false;

        Transform t = mui.transform.Find("CloudConflictMessage");

        if (!t)
            return false;

        // The component is looked up by name and messaged, so a missing component or a missing
        // MUISetupHideAll receiver is not an error. Other menus are hidden before the conflict
        // message is activated.
        Component comp = mui.GetComponent("MUI_setup_ShowHide");
        if (comp)
        {
            comp.SendMessage("MUISetupHideAll", true, SendMessageOptions.DontRequireReceiver);
        }
        
        t.gameObject.SetActive(true);
        return true;
    }

    // -------------------------------------------------------------------

    public override void PlaySound(CloudSave_GameInterface.SoundType sndType)
    {
        // Sound types other than the login sound play nothing.
        if (sndType == CloudSave_GameInterface.SoundType.LoginSound)
        {
            // in this game here is play sound when user successfully logs in
            MUI_Sound.Play(MUI_Sound.eSound.MapSelectedNotReady);
        }
    }

    public override void OnShowCloudScreens()
    {
        return;
    }

    public override uint GetSaveCloudUserId()
    {
        return Player.GetSaveCloudUserId();
    }

    public override string ExportGameSave()
    {
        return Player.ExportCloudSave();
    }

    public override void ImportGameSave(string cloudSave)
    {
        Player.ImportCloudSave(cloudSave);
    }

    public override void DeleteLocalSaveOnRegister()
    {
        Player.DeleteSaveOnRegisterNewCloudAccount();
    }

    public override string GetSavePreviewLabels()
    {
        return Player.GetSavePreviewLabels();
    }

    public override string GetSavePreview(string save)
    {
        return Player.GetSavePreview(save);
    }

    /// <summary>
    /// Both saves must be non-null, since they are trimmed before comparison. Equal text counts as
    /// the same. An empty first save against a non-empty second is not fully compatible, and a
    /// non-empty first against an empty second is fully compatible. Only two different non-empty
    /// saves reach Player.CompareSave.
    /// </summary>
    public override CloudSave_GameInterface.CompareSaveResult CompareSave(string save1, string save2)
    {
        save1 = save1.Trim();
        save2 = save2.Trim();

        if (save1 == save2)
            return CloudSave_GameInterface.CompareSaveResult.SavesAreSame;

        if (save1.Length == 0)
        {
            if (save2.Length > 0)
                return CloudSave_GameInterface.CompareSaveResult.SavesAreNotFullyCompatible;
            else
                return CloudSave_GameInterface.CompareSaveResult.SavesAreSame;
        }

        if (save2.Length == 0)
            return CloudSave_GameInterface.CompareSaveResult.SavesAreFullyCompatible;

        return Player.CompareSave(save1, save2);
    }

    // ----------------------------------------------------------
}
