using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// Stand-in for the cloud save service's own object, made on first use and kept across scenes: its
/// accounts (register, log in, log out) on the cloud save server, the account last logged in on this
/// device kept until logout and logged in with again when it starts, and the sync of the game's save
/// after a login and whenever a scene with the game's side of the cloud save loads while logged in.
/// Its requests carry the form that ServerWWW sends; the server answers in tags, RESULT first. It
/// fills the menu's status line.
/// </summary>
public class CloudSave_Controller : MonoBehaviour
{
    static CloudSave_Controller instance;

    bool loggingIn;
    bool syncing;
    CloudSave_GameInterface gameSeen;

    /// <summary>
    /// The sync's state as a text key: syncing, synced, saves differ, or the error it ended in.
    /// </summary>
    string syncState = string.Empty;

    /// <summary>
    /// The last answer for the cloud save's screens as a text key; empty when there is none.
    /// </summary>
    public string message = string.Empty;

    /// <summary>
    /// The two saves while they differ: this device's and the cloud's.
    /// </summary>
    public string localSave = string.Empty;
    public string cloudSave = string.Empty;

    public static CloudSave_Controller Instance
    {
        get
        {
            if (!instance)
            {
                GameObject go = new GameObject("CloudSave_Controller");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<CloudSave_Controller>();
            }
            return instance;
        }
    }

    public bool IsLoggingIn()
    {
        return loggingIn;
    }

    public bool HasConflict()
    {
        return syncState == "tCloudSavesDiffer";
    }

    void Start()
    {
        if (ObscuredPrefs.HasKey("CloudSaveMail"))
            Login(ObscuredPrefs.GetString("CloudSaveMail"), ObscuredPrefs.GetString("CloudSavePassword"));
    }

    void Update()
    {
        if (!CloudSave_GameInterface.instance)
            return;
        if (gameSeen != CloudSave_GameInterface.instance)
        {
            gameSeen = CloudSave_GameInterface.instance;
            if (CloudSave_UserSession.IsLoggedIn() && !syncing)
                StartCoroutine(Sync());
        }
        GameObject line = gameSeen.GetCloudStatusLineObject();
        if (line)
            line.GetComponent<TextMesh>().text = StatusLine();
    }

    public string StatusLine()
    {
        CloudSave_GameInterface game = CloudSave_GameInterface.instance;
        if (loggingIn)
            return game.TranslateText("tCloudLoggingIn");
        if (!CloudSave_UserSession.IsLoggedIn())
            return game.TranslateText("tCloudLoggedOut");
        return string.Format(game.TranslateText("tCloudLoggedIn"), CloudSave_UserSession.logged_player_name) + " " + game.TranslateText(syncState);
    }

    public void Register(string mail, string password)
    {
        if (mail.Length == 0 || password.Length == 0)
        {
            message = "tCloudEmptyField";
            return;
        }
        StartCoroutine(Post("Register", mail, password, null, (result, reply) =>
        {
            if (result == "OK")
                CloudSave_GameInterface.instance.DeleteLocalSaveOnRegister();
            message = result == "OK" ? "tCloudRegistered" : "tCloud" + result;
        }));
    }

    public void Login(string mail, string password)
    {
        if (mail.Length == 0 || password.Length == 0)
        {
            message = "tCloudEmptyField";
            return;
        }
        if (loggingIn)
            return;
        StartCoroutine(LoginYielded(mail, password));
    }

    IEnumerator LoginYielded(string mail, string password)
    {
        loggingIn = true;
        string answer = string.Empty, text = string.Empty;
        yield return StartCoroutine(Post("Login", mail, password, null, (result, reply) => { answer = result; text = reply; }));
        loggingIn = false;
        if (answer != "OK")
        {
            message = "tCloud" + answer;
            yield break;
        }
        string newsletter;
        CloudSave_Utils.GetValueInsideTag(text, "SID", out CloudSave_UserSession.session_id);
        CloudSave_Utils.GetValueInsideTag(text, "NAME", out CloudSave_UserSession.logged_player_name);
        CloudSave_Utils.GetValueInsideTag(text, "NEWSLETTER", out newsletter);
        CloudSave_UserSession.newsletter_agree = newsletter == "1";
        CloudSave_UserSession.logged_email = mail;
        CloudSave_UserSession.logged_password = password;
        ObscuredPrefs.SetString("CloudSaveMail", mail);
        ObscuredPrefs.SetString("CloudSavePassword", password);
        ObscuredPrefs.Save();
        message = string.Empty;
        CloudSave_GameInterface.instance.PlaySound(CloudSave_GameInterface.SoundType.LoginSound);
        if (!syncing)
            yield return StartCoroutine(Sync());
    }

    public void Logout()
    {
        CloudSave_UserSession.session_id = string.Empty;
        CloudSave_UserSession.logged_email = string.Empty;
        CloudSave_UserSession.logged_password = string.Empty;
        CloudSave_UserSession.logged_player_name = string.Empty;
        ObscuredPrefs.DeleteKey("CloudSaveMail");
        ObscuredPrefs.DeleteKey("CloudSavePassword");
        ObscuredPrefs.Save();
        syncState = string.Empty;
        message = string.Empty;
    }

    /// <summary>
    /// Fetches the account's save: none yet or with no progress that this device's lacks
    /// (CompareSave's SavesAreFullyCompatible), this device's is sent; the same, nothing is done;
    /// otherwise the player chooses (KeepLocalSave or TakeCloudSave), and the game's conflict box
    /// shows where the game has one.
    /// </summary>
    IEnumerator Sync()
    {
        syncing = true;
        syncState = "tCloudSyncing";
        CloudSave_GameInterface game = CloudSave_GameInterface.instance;
        string cloud = null;
        yield return StartCoroutine(Post("GetSave", SaveParams(null), (result, reply) =>
        {
            if (result == "OK")
                CloudSave_Utils.GetValueInsideTag(reply, "SAVE", out cloud);
            else
                syncState = "tCloud" + result;
        }));
        syncing = false;
        if (cloud == null)
            yield break;
        string local = game.ExportGameSave();
        CloudSave_GameInterface.CompareSaveResult compared = game.CompareSave(local, cloud);
        if (compared == CloudSave_GameInterface.CompareSaveResult.SavesAreFullyCompatible)
        {
            yield return StartCoroutine(SendSave(local));
        }
        else if (compared == CloudSave_GameInterface.CompareSaveResult.SavesAreSame)
        {
            syncState = "tCloudSynced";
        }
        else
        {
            localSave = local;
            cloudSave = cloud;
            syncState = "tCloudSavesDiffer";
            game.ShowCloudSavesConflictMessageBox();
        }
    }

    public void KeepLocalSave()
    {
        StartCoroutine(SendSave(CloudSave_GameInterface.instance.ExportGameSave()));
    }

    /// <summary>
    /// The game may add to a save that it takes in (the nation in use), so the device's save as it
    /// then stands goes to the cloud, and both hold the same.
    /// </summary>
    public void TakeCloudSave()
    {
        CloudSave_GameInterface.instance.ImportGameSave(cloudSave);
        StartCoroutine(SendSave(CloudSave_GameInterface.instance.ExportGameSave()));
    }

    IEnumerator SendSave(string save)
    {
        syncState = "tCloudSyncing";
        yield return StartCoroutine(Post("SetSave", SaveParams(save), (result, reply) =>
        {
            syncState = result == "OK" ? "tCloudSynced" : "tCloud" + result;
        }));
    }

    Dictionary<string, string> SaveParams(string save)
    {
        Dictionary<string, string> p = new Dictionary<string, string>();
        p["SaveName"] = CloudSave_GameInterface.instance.GetSaveName();
        if (save != null)
            p["Save"] = save;
        return p;
    }

    IEnumerator Post(string action, Dictionary<string, string> parameters, Action<string, string> done)
    {
        return Post(action, CloudSave_UserSession.logged_email, CloudSave_UserSession.logged_password, parameters, done);
    }

    /// <summary>
    /// Posts the action with ServerWWW's form and gives done the reply's RESULT (ConnectionError
    /// when the server can't be reached) and the whole reply.
    /// </summary>
    IEnumerator Post(string action, string mail, string password, Dictionary<string, string> parameters, Action<string, string> done)
    {
        CloudSave_GameInterface game = CloudSave_GameInterface.instance;
        WWWForm form = new WWWForm();
        form.AddField("Action", action);
        form.AddField("Hash", CloudSave_Config.gameHashCode);
        form.AddField("GameName", game.GetGameID());
        form.AddField("GameVersion", game.GetGameVersion());
        form.AddField("SID", CloudSave_UserSession.session_id);
        form.AddField("Mail", CloudSave_Utils.AES_encrypt(mail));
        form.AddField("Password", CloudSave_Utils.AES_encrypt(password, true));
        if (parameters != null)
        {
            foreach (KeyValuePair<string, string> entry in parameters)
                form.AddField(entry.Key, entry.Value);
        }
        using WWW w = new WWW(CloudSave_Utils.GetUrlWithSecureProtocol(CloudSave_Config.URLtoServer), form);
        yield return w;
        string result;
        if (w.error != null)
            result = "ConnectionError";
        else if (!CloudSave_Utils.GetValueInsideTag(w.text, "RESULT", out result))
            result = "Unknown";
        Debug.Log("CloudSave: " + action + " " + result);
        done(result, w.text);
    }
}
