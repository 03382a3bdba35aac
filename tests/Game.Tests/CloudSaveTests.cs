/*
 * Tests the game side of the cloud save: exporting, importing and comparing saves, and logging in
 * against a server kept in a temporary folder. Each part begins with Run.New for a fresh machine
 * or Run.Again to reload the last one, then sets Player state and starts the game. It clicks named
 * buttons with enough frames after each for scenes to load. The helpers fail the test when a
 * button or field doesn't take its message.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// The cloud save's game side, in the menu and the cloud save scene, driven as Play drives them; the
/// calls that the cloud save's own screens would make go to CloudSave_GameInterface.instance.
public class CloudSaveTests
{
    static void Start()
    {
        // With no GAME_SERVER_DIR, a login made after this Start reports that the server can't be
        // reached, as the last test shows.
        Environment.SetEnvironmentVariable("GAME_SERVER_DIR", null);
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        Session.Start();
        Session.Frames(5);
    }

    static void Click(string button, int frames = 2)
    {
        Assert.True(Session.Send(button, "Click", null), button + " is not on the screen");
        Session.Frames(frames);
    }

    /// <summary>
    /// Sends the text as key input to the object named after the field plus "Keyboard". Keys add to
    /// what the field already holds, as the password steps show.
    /// </summary>
    static void Type(string field, string text) { Assert.True(Session.Send(field + "Keyboard", "OnKey", text)); }

    /// <summary>
    /// Gives each plane's save string, one per line, so the planes can be compared before export
    /// and after import.
    /// </summary>
    static string Planes() { return string.Join("\n", Player.GetPlanesArray().Select(p => p.GetSaveString())); }

    [Fact]
    public void AProfileExportedAndImportedOnANewMachineHasTheSameNationGoldPlanesAndPurchases()
    {
        Run.New();
        Player.SetNation(Player.GERMANY);
        Player.finishedMissions = 2;
        Player.AddGold(50);
        Player.GetPlayerPlane(1).AddUpgrade((int)eUpgrade.armor);
        Player.AddInAppPurchase(IAPSku.sku_warplanes_remove_ads);
        string planes = Planes();
        Player.Save();
        Start();
        Click("Cloud", 15);
        Assert.Equal(CloudSave_Config.cloudSaveSceneName, SceneManager.GetActiveScene().name);
        string save = CloudSave_GameInterface.instance.ExportGameSave();
        // The preview has one line of finished missions per nation. Germany's 2 is the fourth line
        // here, and a later preview shows the USA's 1 first.
        Assert.Equal("0\n0\n0\n2\n0", CloudSave_GameInterface.instance.GetSavePreview(save));
        Click("CloudBack");
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.Exceptions);

        Run.New();
        Start();
        Click("Cloud", 15);
        CloudSave_GameInterface.instance.ImportGameSave(save);
        Click("CloudBack");

        Run.Again();
        Assert.Equal(2, Player.GetFinishedMessionsInAllNations());
        Player.SetNation(Player.GERMANY);
        Assert.Equal(2, Player.finishedMissions);
        // This is the starting 20 gold plus the 50 added.
        Assert.Equal(70, Player.GetGold());
        Assert.Equal(planes, Planes());
        Assert.True(Player.HasRemovedAds());
    }

    [Fact]
    public void SavesCompareByEachNationsProgressAndANewAccountKeepsOnlyWhatTheNationsShare()
    {
        Run.New();
        CloudSave_Game cloud = new GameObject("cloud").AddComponent<CloudSave_Game>();
        Player.SetNation(Player.USA);
        Player.finishedMissions = 3;
        Player.SetNation(Player.JAPAN);
        Player.finishedMissions = 1;
        string a = cloud.ExportGameSave();
        Player.finishedMissions = 2;
        Player.SetNation(Player.USA);
        Player.finishedMissions = 1;
        string b = cloud.ExportGameSave();

        // Leading and trailing whitespace doesn't matter, so the padded copy compares as the same
        // save.
        Assert.Equal(CloudSave_GameInterface.CompareSaveResult.SavesAreSame, cloud.CompareSave(a, " " + a + "\n"));
        // Against an empty save the order matters: an empty first save is not fully compatible
        // with a, while a is fully compatible with an empty one.
        Assert.Equal(CloudSave_GameInterface.CompareSaveResult.SavesAreNotFullyCompatible, cloud.CompareSave("", a));
        Assert.Equal(CloudSave_GameInterface.CompareSaveResult.SavesAreFullyCompatible, cloud.CompareSave(a, ""));
        // a leads in the USA (3 to 1) and b leads in Japan (2 to 1), so neither holds all of the
        // other's progress, whichever way round they are compared.
        Assert.Equal(CloudSave_GameInterface.CompareSaveResult.SavesAreNotFullyCompatible, cloud.CompareSave(a, b));
        Assert.Equal(CloudSave_GameInterface.CompareSaveResult.SavesAreNotFullyCompatible, cloud.CompareSave(b, a));

        Player.AddInAppPurchase(IAPSku.sku_warplanes_remove_ads);
        // The local progress goes, but the purchase, which all nations share, is kept.
        cloud.DeleteLocalSaveOnRegister();
        Run.Again();
        Assert.Equal(0, Player.GetFinishedMessionsInAllNations());
        Assert.True(Player.HasRemovedAds());
    }

    [Fact]
    public void TheSaveReachesAnotherDeviceWhichLogsInByItselfUntilLogout()
    {
        const string mail = "pilot@example.com";
        string server = Directory.CreateTempSubdirectory("game-server-").FullName;
        Run.New();
        // This is the first machine's data folder, which the test returns to later as device B.
        string deviceB = Run.DataDir;
        MenuTests.Start(server);
        Click("Cloud", 15);
        Click("Register");
        Assert.Contains("CloudMessage: Enter your mail and password.", Session.Texts());
        Type("Mail", mail);
        Type("Password", "secret");
        Click("Register", 4);
        Assert.Contains("CloudMessage: Your account is made. Log in.", Session.Texts());
        // The x goes after secret, so this login fails. One backspace takes the x off and the next
        // login succeeds.
        Type("Password", "x");
        Click("Login", 4);
        Assert.Contains("CloudMessage: Wrong password.", Session.Texts());
        Assert.True(Session.Send("PasswordKeyboard", "OnBackspace", null));
        Click("Login", 10);
        // The name shown is the part of the mail before the @.
        Assert.Contains("CloudStatus: Cloud save: logged in as pilot. The save is synced.", Session.Texts());
        Assert.True(GameObject.Find("MUI Sound").GetComponent<AudioSource>().isPlaying);

        Run.New();
        Player.SetNation(Player.USA);
        Player.finishedMissions = 1;
        Player.AddSilver(100);
        Player.Save();
        MenuTests.Start(server);
        Click("Cloud", 15);
        Type("Mail", mail);
        Type("Password", "secret");
        Click("Login", 10);
        Assert.Contains("CloudStatus: Cloud save: logged in as pilot. The save is synced.", Session.Texts());
        Click("CloudBack", 5);
        Click("Settings");
        Click("Newsletter");
        // The server holds the newsletter setting as "1" under the encrypted mail.
        Assert.Equal("1", Servers.Server.Held(CloudSave_Utils.AES_encrypt(mail), "Newsletter"));

        // Back on the first device, which logs in by itself at the start because of its earlier
        // login.
        Run.Again(deviceB);
        Session.Start();
        Assert.Contains("Cloud_Status_Text: Cloud save: logging in...", Session.Texts());
        Click("Play");
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
        Session.Frames(3);
        Assert.Contains("CloudConflictText: The save in the cloud differs from the save on this device.", Session.Texts());
        Click("CloudConflictCloud", 20);
        // The texts hold \n as a backslash and an n, so the previews are compared as written. The
        // cloud's preview carries the second device's one USA mission.
        Assert.Contains("DeviceSavePreview: This device\\n0\\n0\\n0\\n0\\n0", Session.Texts());
        Assert.Contains("CloudSavePreview: Cloud\\n1\\n0\\n0\\n0\\n0", Session.Texts());
        Click("TakeCloudSave", 4);
        // This logout comes after taking the cloud save: the next start must show that the device
        // is not logged in and must still keep the save.
        Click("Logout");

        Run.Again();
        MenuTests.Start(server);
        Assert.Contains("Cloud_Status_Text: Cloud save: not logged in.", Session.Texts());
        Click("Play");
        Click("NationUS");
        Click("StartGame", 40);
        // The silver from the second device's save is still on this one after the logout.
        Assert.Equal("400", InBase.Text("Cash_silver"));

        Run.Again();
        Start();
        Click("Cloud", 15);
        Type("Mail", mail);
        Type("Password", "secret");
        Click("Login", 4);
        Assert.Contains("CloudMessage: Can't connect to the cloud save server.", Session.Texts());
    }
}
