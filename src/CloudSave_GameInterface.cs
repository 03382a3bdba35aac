using UnityEngine;

/// <summary>
/// What the cloud save asks of the game; the game's own component (CloudSave_Game) fills it in and
/// is reached through instance once it is awake. Its waking makes the cloud save's own object,
/// which runs from then on.
/// </summary>
public abstract class CloudSave_GameInterface : MonoBehaviour
{
    public enum SoundType { LoginSound }

    public enum CompareSaveResult { SavesAreSame, SavesAreNotFullyCompatible, SavesAreFullyCompatible }

    public static CloudSave_GameInterface instance;

    void Awake()
    {
        instance = this;
        CloudSave_Controller.Instance.enabled = true;
    }

    public abstract string GetTextsLanguageID();
    public abstract string TranslateText(string trl);
    public abstract string GetGameID();
    public abstract string GetGameVersion();
    public abstract void BackToMainMenuScene();
    public abstract string GetSaveName();
    public abstract GameObject GetCloudStatusLineObject();
    public abstract bool CanSendChangedLocalSaveInCurrentLevel();
    public abstract bool ShowCloudSavesConflictMessageBox();
    public abstract void PlaySound(SoundType sndType);
    public abstract void OnShowCloudScreens();
    public abstract uint GetSaveCloudUserId();
    public abstract string ExportGameSave();
    public abstract void ImportGameSave(string cloudSave);
    public abstract void DeleteLocalSaveOnRegister();
    public abstract string GetSavePreviewLabels();
    public abstract string GetSavePreview(string save);
    public abstract CompareSaveResult CompareSave(string save1, string save2);
}
