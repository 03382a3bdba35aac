using UnityEngine;

/// <summary>
/// Stand-in for the cloud save service's own screens in the cloud save scene: the mail and password
/// fields with the register and login buttons while logged out, the logout button while logged in,
/// the two saves' previews with a choice between them while they differ, the login's state and the
/// last answer of the server.
/// </summary>
public class CloudSave_Screen : MonoBehaviour
{
    public MUI_InputText mailInput;
    public MUI_InputText passwordInput;
    public GameObject    loggedOutScreen;
    public GameObject    loggedInScreen;
    public GameObject    conflictScreen;
    public TextMesh      previewLabels;
    public TextMesh      localPreview;
    public TextMesh      cloudPreview;
    public TextMesh      statusText;
    public TextMesh      messageText;

    void Start()
    {
        CloudSave_GameInterface.instance.OnShowCloudScreens();
        CloudSave_Controller.Instance.message = string.Empty;
    }

    void Update()
    {
        CloudSave_GameInterface game = CloudSave_GameInterface.instance;
        CloudSave_Controller cloud = CloudSave_Controller.Instance;
        loggedOutScreen.SetActive(!CloudSave_UserSession.IsLoggedIn());
        loggedInScreen.SetActive(CloudSave_UserSession.IsLoggedIn());
        conflictScreen.SetActive(cloud.HasConflict());
        if (cloud.HasConflict())
        {
            previewLabels.text = game.GetSavePreviewLabels();
            localPreview.text = game.TranslateText("tCloudDeviceSave") + "\n" + game.GetSavePreview(cloud.localSave);
            cloudPreview.text = game.TranslateText("tCloudCloudSave") + "\n" + game.GetSavePreview(cloud.cloudSave);
        }
        statusText.text = cloud.StatusLine();
        messageText.text = game.TranslateText(cloud.message);
    }

    void OnRegister()
    {
        CloudSave_Controller.Instance.Register(mailInput.text, passwordInput.text);
    }

    void OnLogin()
    {
        CloudSave_Controller.Instance.Login(mailInput.text, passwordInput.text);
    }

    void OnLogout()
    {
        CloudSave_Controller.Instance.Logout();
    }

    void OnKeepLocalSave()
    {
        CloudSave_Controller.Instance.KeepLocalSave();
    }

    void OnTakeCloudSave()
    {
        CloudSave_Controller.Instance.TakeCloudSave();
    }
}
