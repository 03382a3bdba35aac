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

    /// The session as a login to the cloud save sets it.
    static void LogIn()
    {
        CloudSave_UserSession.session_id = "session1";
        CloudSave_UserSession.logged_email = Mail;
        CloudSave_UserSession.logged_password = "secret";
    }

    [Fact]
    public void WithoutALoginARequestIsNotSentAndEndsInItsError()
    {
        Run.New();
        Start();
        var errors = new List<ServerWWWErrorCode>();
        // No session is set, so the error is reported and nothing is posted.
        ServerWWW.ChangePlayerName("Ace", null, errors.Add);
        Session.Frames(3);
        Assert.Equal(new[] { ServerWWWErrorCode.CloudSaveNotLoggedIn }, errors);
        Assert.Equal(0, Servers.Server.Posts);
    }

    [Fact]
    public void AFailedRequestIsResentOnceBeforeItsError()
    {
        Run.New();
        Start();
        LogIn();
        var errors = new List<ServerWWWErrorCode>();
        ServerWWW.AddPlayerGift("friend@example.com", "gold", "for you", null, errors.Add);
        Session.Frames(3);
        // Three frames in, the first post has been made and no error has been reported yet.
        Assert.Equal(1, Servers.Server.Posts);
        Assert.Empty(errors);

        Session.Frames(60);
        // After 60 more frames the request has been posted a second time, and only then is its
        // error reported.
        Assert.Equal(2, Servers.Server.Posts);
        Assert.Equal(new[] { ServerWWWErrorCode.ErrorConnectingServer }, errors);
    }
}
