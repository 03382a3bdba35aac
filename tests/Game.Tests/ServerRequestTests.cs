using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

/// The game's requests to the cloud save server (ServerWWW), with the server stand-in that the start
/// runs when GAME_SERVER_DIR is given.
public class ServerRequestTests
{
    const string Mail = "pilot@example.com";

    static void Start()
    {
        Environment.SetEnvironmentVariable("GAME_SERVER_DIR", Directory.CreateTempSubdirectory("game-server-").FullName);
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        Session.Start();
        Session.Frames(5);
    }

    static void Click(string button)
    {
        Assert.True(Session.Send(button, "Click", null), button + " is not on the screen");
        Session.Frames(2);
    }

    /// The session as a login to the cloud save sets it.
    static void LogIn()
    {
        CloudSave_UserSession.session_id = "session1";
        CloudSave_UserSession.logged_email = Mail;
        CloudSave_UserSession.logged_password = "secret";
    }

    /// A request as the cloud save's own requests are made on ServerWWW: with an error callback and,
    /// where asked, one resend; and the replies they cache.
    class Request : ServerWWW
    {
        public static List<ServerWWWErrorCode> Send(string action, bool resend)
        {
            var errors = new List<ServerWWWErrorCode>();
            Request r = new GameObject("Request").AddComponent<Request>();
            r.action = action;
            r.parameters = new Dictionary<string, string>();
            r.errorCallback = errors.Add;
            r.resendIfFailed = resend;
            return errors;
        }

        public static void Cache() { cachedReplies.Add(new CachedReply(Mail, "", new Dictionary<string, string>(), "", Time.time)); }

        public static int Cached { get { return cachedReplies.Count; } }
    }

    [Fact]
    public void TheNewsletterSettingSentWhileLoggedInIsWhatTheServerHolds()
    {
        Run.New();
        LogIn();
        Start();
        Click("Settings");
        Click("Newsletter");
        Assert.Equal("1", Servers.Server.Held(CloudSave_Utils.AES_encrypt(Mail), "Newsletter"));
    }

    [Fact]
    public void WithoutALoginOrAServerARequestEndsInItsError()
    {
        Run.New();
        Start();
        List<ServerWWWErrorCode> errors = Request.Send("SetNewsletter", false);
        Session.Frames(3);
        Assert.Equal(new[] { ServerWWWErrorCode.CloudSaveNotLoggedIn }, errors);
        Assert.Equal(0, Servers.Server.Posts);

        LogIn();
        CloudSave_Config.URLtoServer = "http://127.0.0.1:1/cloudsave";
        errors = Request.Send("SetNewsletter", false);
        Session.Frames(3);
        Assert.Equal(new[] { ServerWWWErrorCode.ErrorConnectingServer }, errors);
    }

    [Fact]
    public void AFailedRequestIsResentOnceAndCachedRepliesGoAfterFiveMinutes()
    {
        Run.New();
        LogIn();
        Start();
        Request.Cache();
        Request.Cache();
        Session.Frames(30 * 200);
        Request.Cache();
        Session.Frames(30 * 101);
        List<ServerWWWErrorCode> errors = Request.Send("NoSuchAction", true);
        Session.Frames(3);
        Assert.Equal(1, Request.Cached);
        Assert.Equal(1, Servers.Server.Posts);
        Assert.Empty(errors);

        Session.Frames(90);
        Assert.Equal(2, Servers.Server.Posts);
        Assert.Equal(new[] { ServerWWWErrorCode.ErrorConnectingServer }, errors);
    }
}
