/*
 * Sends one form POST to the cloud-save server for each GameObject and reports the outcome through
 * callbacks. A public static factory builds the parameters for an action and calls CreateRequest,
 * which creates a persistent GameObject carrying this component. Start then checks for the
 * cloud-save interface and a login, prunes old cache entries and runs SendRequest. After a
 * transport error, or when ReturnResult returns false, one retry is scheduled through
 * replyRequest, and Update turns it into a resend delayed by one second. All instances share a
 * static list of cached replies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ServerWWW : MonoBehaviour
{
	protected string action;

	protected Dictionary<string, string> parameters;

	protected Action<bool> returnCallback;

	protected Action<ServerWWWErrorCode> errorCallback;

	/// <summary>
	/// CancelRequest sets this flag. It is checked after the download, so a reply that arrives
	/// after cancelling only destroys the object.
	/// </summary>
	protected bool cancelRequest;

	/// <summary>
	/// Allows at most one resend. CreateRequest sets it, and it is cleared when a retry is
	/// scheduled and again in Update.
	/// </summary>
	protected bool resendIfFailed;

	protected bool replyRequest;

	public ServerWWW()
	{
	}

	private void Start()
	{
		base.StartCoroutine(this.StartYielded());
	}

	private IEnumerator StartYielded()
	{
		int idx = 0;
		// If the cloud-save interface is missing, or no user is logged in, the error callback
		// fires after one frame and the object is destroyed, so SendRequest never runs.
		if (!CloudSave_GameInterface.instance)
		{
			yield return null;
			this.ErrorCallback(ServerWWWErrorCode.CloudSaveNotInitialized);
			UnityEngine.Object.Destroy(base.gameObject);
		}
		else
		{
			if (CloudSave_UserSession.IsLoggedIn())
			{
				idx = 0;
				// Removes replies cached more than 300 seconds ago by Time.time. idx advances only
				// when nothing was removed, because RemoveAt shifts the next entry into the
				// current index.
				while (idx < ServerWWW.cachedReplies.Count)
				{
					if (Time.time - ServerWWW.cachedReplies[idx].time > 300f)
					{
						ServerWWW.cachedReplies.RemoveAt(idx);
					}
					else
					{
						idx++;
					}
				}
				base.StartCoroutine(this.SendRequest());
				yield break;
			}
			yield return null;
			this.ErrorCallback(ServerWWWErrorCode.CloudSaveNotLoggedIn);
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private void Update()
	{
		if (replyRequest)
		{
			replyRequest = false;
			resendIfFailed = false;
			base.StartCoroutine(ResendRequest());
		}
	}

	private IEnumerator ResendRequest()
	{
		Debug.Log("MultiplayerWWW - resending failed request: " + action);
		yield return new WaitForSeconds(1f);
		StartCoroutine(SendRequest());
	}

	private IEnumerator SendRequest()
	{
		// The fixed fields are added first and the per-request parameters after them. A parameter
		// whose key matches a fixed field is therefore sent as a second field.
		UnityEngine.WWWForm form = new UnityEngine.WWWForm();
		form.AddField("Action", this.action);
		form.AddField("Hash", CloudSave_Config.gameHashCode);
		form.AddField("GameName", CloudSave_GameInterface.instance.GetGameID());
		form.AddField("GameVersion", CloudSave_GameInterface.instance.GetGameVersion());
		form.AddField("SID", CloudSave_UserSession.session_id);
		form.AddField("Mail", CloudSave_Utils.AES_encrypt(CloudSave_UserSession.logged_email));
		form.AddField("Password", CloudSave_Utils.AES_encrypt(CloudSave_UserSession.logged_password, true));
		foreach (KeyValuePair<string, string> entry in this.parameters)
		{
			form.AddField(entry.Key, entry.Value);
		}
		using WWW w = new WWW(CloudSave_Utils.GetUrlWithSecureProtocol(CloudSave_Config.URLtoServer), form);
		yield return w;
		if (this.cancelRequest)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		else
		{
			if (w.error != null)
			{
				// On the first transport failure a retry is scheduled through Update, and the
				// coroutine returns without destroying the object, which stays alive for the
				// resend.
				if (this.resendIfFailed)
				{
					this.resendIfFailed = false;
					this.replyRequest = true;
					yield break;
				}
				this.ErrorCallback(ServerWWWErrorCode.ErrorConnectingServer);
			}
			else
			{
				// A reply containing "error" in any case is only logged; it still goes through
				// ReturnResult.
				if (w.text.ToLower().Contains("error"))
				{
					Debug.LogError("MultiplayerWWW: error result: " + w.text);
				}
				// If no retry remains, the object is destroyed below and the error callback is not
				// called.
				if (!this.ReturnResult(w.text, false) && this.resendIfFailed)
				{
					this.resendIfFailed = false;
					this.replyRequest = true;
					yield break;
				}
			}
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	protected void ErrorCallback(ServerWWWErrorCode e) {
		Debug.Log("MultiplayerWWW: ErrorCallback " + e);
		if (this.errorCallback != null) {
			this.errorCallback(e);
		}
	}

	protected static ServerWWW CreateRequest(string _action, Dictionary<string, string> _params, Action<bool> _returnCallback, Action<ServerWWWErrorCode> _errorCallback) {
		GameObject gameObject = new GameObject("MultiplayerWWW_" + _action);
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
		ServerWWW serverWWW = gameObject.AddComponent<ServerWWW>();
		serverWWW.action = _action;
		serverWWW.parameters = new Dictionary<string, string>();
		if (_params != null) {
			foreach (KeyValuePair<string, string> keyValuePair in _params) {
				serverWWW.parameters[keyValuePair.Key] = keyValuePair.Value;
			}
		}
		serverWWW.returnCallback = _returnCallback;
		serverWWW.errorCallback = _errorCallback;
		serverWWW.resendIfFailed = true;
		return serverWWW;
	}

	/// <summary>
	/// Name changes parse the reply. The two gift actions report true when the reply contains
	/// &lt;OK&gt; in any case. Other actions do nothing. Every branch returns true, so a reply
	/// handled here never causes a retry.
	/// </summary>
	protected bool ReturnResult(string reply, bool fromCache)
	{
		if (this.action == "Multi_ChangePlayerName") {
			this.ParseChangePlayerName(reply);
			return true;
		}
		if (this.action == "ResetAddSkuItems") {
			return true;
		}
		if (this.action == "AddPlayerGift") {
			if (this.returnCallback != null) {
				this.returnCallback(reply.IndexOf("<OK>", StringComparison.OrdinalIgnoreCase) >= 0);
			}
			return true;
		}
		if (this.action == "DonePlayerGift") {
			if (this.returnCallback != null) {
				this.returnCallback(reply.IndexOf("<OK>", StringComparison.OrdinalIgnoreCase) >= 0);
			}
			return true;
		}
		return true;
	}

	/// <summary>
	/// Drops every cached reply for the given action, walking the list the same way as the expiry
	/// pruning.
	/// </summary>
	protected void ResetCachedReplies(string action)
	{
		int idx = 0;
		while (idx < ServerWWW.cachedReplies.Count)
		{
			if (ServerWWW.cachedReplies[idx].action == action)
			{
				ServerWWW.cachedReplies.RemoveAt(idx);
			}
			else
			{
				idx++;
			}
		}
	}

	/// <summary>
	/// Maps the text inside the RESULT tag to a WWWReplyResult by its case-sensitive name. A
	/// missing tag or an undefined name gives Unknown.
	/// </summary>
	protected WWWReplyResult ParseWWWReplyResult(string reply)
	{
		string value;
		if (!CloudSave_Utils.GetValueInsideTag(reply, "RESULT", out value))
		{
			return WWWReplyResult.Unknown;
		}
		if (Enum.IsDefined(typeof(WWWReplyResult), value))
		{
			return (WWWReplyResult)Enum.Parse(typeof(WWWReplyResult), value);
		}
		return WWWReplyResult.Unknown;
	}

	protected void ParseChangePlayerName(string reply)
	{
		bool nameChanged = false;
		// The stored player name is taken from the PlayerName parameter that was sent, and only
		// when the reply contains <CHANGENAME_OK>.
		if (reply.Contains("<CHANGENAME_OK>"))
		{
			nameChanged = true;
			CloudSave_UserSession.logged_player_name = this.parameters["PlayerName"];
		}
		if (this.returnCallback != null)
		{
			this.returnCallback(nameChanged);
		}
	}

	public void CancelRequest() {
		this.cancelRequest = true;
		// Clearing both callbacks before destroying the object means a reply that arrives later
		// reaches no caller.
		this.returnCallback = null;
		this.errorCallback = null;
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public static ServerWWW ChangePlayerName(string name, Action<bool> callbackResult, Action<ServerWWWErrorCode> callbackError) {
		// Empties the whole reply cache, not only the entries for this action.
		ServerWWW.cachedReplies.Clear();
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary["PlayerName"] = name;
		return ServerWWW.CreateRequest("Multi_ChangePlayerName", dictionary, callbackResult, callbackError);
	}

	public static ServerWWW ResetAddSkuItems() {
		// With no callbacks, neither a result nor an error reaches the caller.
		return ServerWWW.CreateRequest("ResetAddSkuItems", null, null, null);
	}

	public static ServerWWW AddPlayerGift(string account, string item, string message, Action<bool> callbackResult, Action<ServerWWWErrorCode> callbackError) {
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary["ReceiverAccount"] = account;
		dictionary["Item"] = item;
		dictionary["Message"] = message;
		return ServerWWW.CreateRequest("AddPlayerGift", dictionary, callbackResult, callbackError);
	}

	public static ServerWWW DonePlayerGift(string giftIds, Action<bool> callbackResult, Action<ServerWWWErrorCode> callbackError) {
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary["GiftId"] = giftIds;
		return ServerWWW.CreateRequest("DonePlayerGift", dictionary, callbackResult, callbackError);
	}

	public static ServerWWW SetNewsletterSetting(bool agree) {
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		// Sends "1" when agree is true and "0" otherwise.
		dictionary["Newsletter"] = ((!agree) ? 0 : 1).ToString();
		return ServerWWW.CreateRequest("SetNewsletter", dictionary, null, null);
	}

	protected static List<ServerWWW.CachedReply> cachedReplies = new List<ServerWWW.CachedReply>();

	/// <summary>
	/// An entry in the shared reply cache. Its time field is compared against the 300-second limit
	/// in StartYielded.
	/// </summary>
	protected class CachedReply
	{
		public CachedReply()
		{
		}

		public CachedReply(string mail, string _action, Dictionary<string, string> _params, string _reply, float _time)
		{
			logged_mail = mail;
			action = _action;
			// Copies _params into this entry's own dictionary. A null _params throws here.
			foreach (KeyValuePair<string, string> keyValuePair in _params)
			{
				parameters[keyValuePair.Key] = keyValuePair.Value;
			}
			reply = _reply;
			time = _time;
		}

		public string logged_mail = string.Empty;

		public string action = string.Empty;

		public Dictionary<string, string> parameters = new Dictionary<string, string>();

		public string reply = string.Empty;

		public float time;

		public object obj;
	}
}
