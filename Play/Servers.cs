// The start's setting for the game's servers: GAME_SERVER_DIR names a folder; then the server
// stand-in (stubs/Server) serves it on 127.0.0.1 and the game's server addresses (the config
// server's and CloudSave_Config.URLtoServer) point at it.
// Without the setting the addresses stay as the code has them.
using System;
using Server;

public static class Servers
{
    /// The stand-in, or null when the setting is not given.
    public static GameServer Server { get; private set; }

    /// The stand-in's address, or null when the setting is not given.
    public static string Url { get { return Server?.Url; } }

    public static void Start()
    {
        Stop();
        string dir = Environment.GetEnvironmentVariable("GAME_SERVER_DIR");
        if (string.IsNullOrEmpty(dir)) return;
        Server = new GameServer(dir, CloudSave_Config.aesKey, CloudSave_Config.aesIV);
        CloudSave_Config.URLtoServer = Server.CloudSaveUrl;
    }

    public static void Stop()
    {
        Server?.Dispose();
        Server = null;
    }
}
