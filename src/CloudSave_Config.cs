/// <summary>
/// The cloud save's settings: the server's address, the hash code by which the game's requests
/// name it, and the cloud save's scene, which the menu's cloud button loads.
/// </summary>
public static class CloudSave_Config
{
    public static string URLtoServer = "http://games.studio.example/CloudSave/server.php";
    public static string cloudSaveSceneName = "CloudSave";
    public static string gameHashCode = "c0a9f3e1d2b84756";

    /// <summary>
    /// AES-128 key and IV that the server shares, 16 characters each.
    /// </summary>
    public static string aesKey = "k3Y7pQ1xV9sR2mW5";
    public static string aesIV = "i6T0nB8cF4hJ3dL1";
}
