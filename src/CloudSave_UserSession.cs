/// <summary>
/// The cloud account logged in on this run; a session id from the server means logged in.
/// </summary>
public static class CloudSave_UserSession
{
    public static string session_id = string.Empty;
    public static string logged_email = string.Empty;
    public static string logged_password = string.Empty;
    public static string logged_player_name = string.Empty;
    public static bool newsletter_agree;

    public static bool IsLoggedIn()
    {
        return session_id.Length > 0;
    }
}
