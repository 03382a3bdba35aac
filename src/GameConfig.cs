/*
 * Holds the game's key/value configuration and its localization texts, merging a config bundled in
 * Resources with a newer copy downloaded from a per-platform server and stored in ObscuredPrefs.
 * Static getters call Initialize, which parses both sources once and keeps whichever has the
 * higher ConfigVersion in configValues. Awake then starts a coroutine that downloads the server
 * config, swaps it in when newer, runs registered callbacks, and checks whether the system
 * language's localization should be downloaded or offered. Downloaded localization texts and their
 * versions live in PlayerPrefs under keys built from languageFilePrefix plus a language code.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using CodeStage.AntiCheat;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A single persistent instance, set in Awake, runs the download coroutines; all config and
/// localization state is static, so lookups work before or without that instance.
/// </summary>
public class GameConfig : MonoBehaviour {
        
	public static string languageLocalizationDir = "Localization"; // dir name in Resource dirs
	public static string languageFilePrefix = "loc"; // prefix of file names with localization
	public static string languagePlayerProfileKey = "Language";

	protected static string applicationVersion = string.Empty; // loaded from config
	protected static string newerApplicationVersionAvailable = string.Empty; // newer application version found on site
    /// <summary>
    /// Callbacks run once the download coroutine has swapped in a newer config; the same delegate
    /// may be registered several times.
    /// </summary>
    protected static List<System.Action> configUpdatedEvents = new List<System.Action>();
	/// <summary>
	/// Set only when a downloaded config replaced configValues, and it gates the callback loop in
	/// DownloadConfigFromServer.
	/// </summary>
	protected static bool newConfigValuesDownloaded = false;

	/// <summary>
	/// First GameConfig to run Awake; later copies destroy themselves.
	/// </summary>
	public static GameConfig instance = null;
	/// <summary>
	/// Fallback address used by GetServerUrl when none of the platform flags it checks is set.
	/// </summary>
	public string serverUrl = "http://games.studio.example/Warplanes/Android";
	public static string configFile = "GameConfig";
	public static string keyGameID = "GameID";
	public static string keyConfigVersion = "ConfigVersion";
	public static string keyApplicationVersion = "ApplicationVersion";
	public string serverUrl_iOS = "http://games.studio.example/Warplanes/iOS";
	public string serverUrl_OSX = "http://games.studio.example/Warplanes/OSX";
	public string serverUrl_WindowsStore = "http://games.studio.example/Warplanes/WindowsStore";
	public string serverUrl_Steam = "http://games.studio.example/Warplanes/Steam";
	public string serverUrl_Facebook = "http://games.studio.example/Warplanes/Facebook";
	/// <summary>
	/// Values parsed from the config bundled in Resources; kept apart from configValues because
	/// bundled localization versions are read from here.
	/// </summary>
	protected static List<KeyValuePair<string, string>> resourcesConfigValues; // key, value
	/// <summary>
	/// Active values: the bundled list, the stored download or a fresh download, whichever carries
	/// the highest ConfigVersion. Duplicate keys are kept in file order.
	/// </summary>
	protected static List<KeyValuePair<string, string>> configValues; // key, value
	/// <summary>
	/// Makes Initialize run its body only once per process.
	/// </summary>
	protected static bool isInitialized = false;
	protected static bool isDownloadAttemptFinished = false;
	/// <summary>
	/// True after a successful download or a 404 reply, false after any other error.
	/// </summary>
	protected static bool isDownloadConnectionSucceeded = false;
	/// <summary>
	/// Language code and data waiting to be offered to the player; a non-empty code means an offer
	/// is pending.
	/// </summary>
	protected static string newLanguageInfoCode = string.Empty;
	protected static string newLanguageInfoVersion = string.Empty;
	protected static string newLanguageInfoMessage = string.Empty;
	/// <summary>
	/// Code moved here by GetNewLanguageInfoMessage so that OnApplyNewLanguageChange knows which
	/// language to switch to.
	/// </summary>
	protected static string applyNewLanguageInfoCode = string.Empty;

	/**
	 * Converts version string to integer
	 * (x).(y).(z).(w) - (x) multiplied by 1000000, (y) multiplied by 10000, ...
	 */
	public static int GetVersionNumber(string ver) {
		// An empty string gives 0, which ranks below any real version.
		if (ver.Length == 0) {
			return 0;
		}
		string[] vers = ver.Trim().Split('.');
		if (vers.Length > 4) {
			Debug.LogError("GetVersionNumber - too many parts in version (max 4): " + ver);
			return 0;
		}
		int verInt = 0;
		// Slots are two decimal digits each: "1.2.3" gives 1*1000000 + 2*10000 + 3*100 = 1020300,
		// and "1.10" gives 1100000. A part that does not parse as an int throws from int.Parse.
		int mult = 1000000;
		for (int i = 0; i < vers.Length; i++) {
			verInt += int.Parse(vers[i].Trim()) * mult;
			mult /= 100;
		}
		return verInt;
	}

	/**
	 * Converts version string to short
	 * (x).(y).(z).(w) - (x) multiplied by 1000, (y) multiplied by 100, ...
	 */
	public static short GetVersionNumberShort(string ver) {
		if (ver.Length == 0) {
			return 0;
		}
		string[] vers = ver.Trim().Split('.');
		if (vers.Length > 4) {
			Debug.LogError("GetVersionNumberShort - too many parts in version (max 4): " + ver);
			return 0;
		}
		int verInt = 0;
		// One decimal digit per slot: "1.2.3" gives 1000 + 200 + 30 = 1230.
		int mult = 1000;
		for (int i = 0; i < vers.Length; i++) {
			verInt += int.Parse(vers[i].Trim()) * mult;
			mult /= 10;
		}
		// Results above 32767 are clamped so the cast below cannot wrap to a negative number.
		if (verInt > short.MaxValue) {
			Debug.LogError("GetVersionNumberShort - version number too big");
			verInt = short.MaxValue;
		}
		return (short)verInt;
	}

	/**
	 * RESTTAG: general value
	 */
	public static bool IsConfigDownloadAttemptFinished() {
		return isDownloadAttemptFinished;
	}

	/**
	 * RESTTAG: general value
	 */
	public static bool IsCurrentConfigDownloadConnectionSucceeded() {
		return isDownloadConnectionSucceeded;
	}

	/**
	 * RESTTAG: general value
	 */
	public static string GetApplicationVersion() {
		// Runs Initialize because applicationVersion is filled only from the bundled config.
		Initialize();
		return applicationVersion;
	}

	public static string GetNewerApplicationVersionAvailable() {
		// Stays empty until a downloaded config reports an ApplicationVersion higher than the
		// bundled one.
		return newerApplicationVersionAvailable;
	}

	/**
	 * Registers new callback.
	 * callback is called when some new config file is downloaded.
	 */
    public static void RegisterConfigValuesDownloadedCallback(System.Action callback) {
        configUpdatedEvents.Add(callback);
    }

    public static void UnregisterConfigValuesDownloadedCallback(System.Action callback) {
        // Removes every copy of the delegate; i advances only when nothing was removed, so the
        // element shifted into slot i is checked too.
        for(int i = 0; i < configUpdatedEvents.Count; ) {
            if(configUpdatedEvents[i] == callback) {
                configUpdatedEvents.RemoveAt(i);
            } else {
                i++;
            }
        }
    }

	/**
	 * RESTTAG: general value
	 */
	public static bool HaveConfigValue(string key) {
		Initialize();
		for (int i = 0; i < configValues.Count; i++) {
			// Keys match case-insensitively.
			if (string.Equals(key, configValues[i].Key, StringComparison.OrdinalIgnoreCase) == true) {
				return true;
			}
		}
		return false;
	}

	/**
	 * RESTTAG: general value
	 */
	public static string GetConfigValue(string key) {
		Initialize();
		// Returns the value of the first matching key, or an empty string when the key is missing.
		return GetConfigValue(configValues, key);
	}

	/**
	 * RESTTAG: general value
	 */
	public static int GetConfigValueAsInt(string key) {
		String val = GetConfigValue(key);
		// A missing key and a value that isn't an integer both give 0, so callers can't tell these
		// apart from a stored 0.
		if (val.Length == 0) {
			return 0;
		}
		int intVal = 0;
		if (int.TryParse(val, out intVal) == false) {
			Debug.LogError("GetConfigValueAsInt(" + key + ") - value is not int: " + val);
			return 0;
		}
		return intVal;
	}

	/**
	 * RESTTAG: general value
	 */
	public static bool GetConfigValueAsBool(string key) {
		// Any non-zero integer counts as true; "true" is not an integer, so it gives false.
		return GetConfigValueAsInt(key) != 0 ? true : false;
	}

	/**
	 * RESTTAG: general value
	 */
	public static float GetConfigValueAsFloat(string key) {
		string val = GetConfigValue(key);
		if (val.Length == 0) {
			return 0.0f;
		}
		float floatVal = 0.0f;
		// Invariant culture means "1.5" parses the same on every device locale; NumberStyles.Any
		// also allows signs, exponents and thousands separators.
		if (float.TryParse(val, NumberStyles.Any, CultureInfo.InvariantCulture, out floatVal) == false) {
			Debug.LogError("GetConfigValueAsFloat(" + key + ") - value is not float: " + val);
			return 0.0f;
		}
		return floatVal;
	}

	/**
	 * RESTTAG: general value
	 */
	public static string[] GetConfigValues(string key) {
		Initialize();
		// Unlike GetConfigValue, returns the value of every entry with this key, in file order.
		return GetConfigValues(configValues, key);
	}

	/**
	 * RESTTAG: general value
	 */
	public static TwoStringArrays GetConfigKeysAndValuesStartingWith(string key) {
		Initialize();
		// Prefix match is case-insensitive; the two arrays returned are parallel, one key per
		// value.
		return GetConfigKeysAndValuesStartingWith(configValues, key);
	}

	/**
	 * RESTTAG: get language code from file name
	 */
	public static string StripExtFromLanguageFileName(string fileName) {
		// Expects prefix, two-letter code and a four-character extension, e.g. "locde.txt" gives
		// "locde"; any other length logs and returns Trl.defaultLang.
		if (fileName.Length != 9) {
			Debug.LogError("StripExtFromLanguageFileName - invalid file name length: " + fileName);
			return Trl.defaultLang;
		}
		return fileName.Substring(0, 5);
	}

	/**
	 * RESTTAG: languages data retrieval
	 */
	public static LocalizationInfo[] GetLocalizationsInfo() {
		Initialize();
		return GetLocalizationsInfo(configValues);
	}

	/**
	 * RESTTAG: languages data retrieval
	 */
	public static bool HaveLanguageData(string lanCode) {
		// A version of "0" means no downloaded text and no bundled entry for this language, so it
		// is reported as missing without checking assets.
		if (GetLanguageDataVersion(lanCode) == "0") {
			return false;
		}
		string locName = languageFilePrefix + lanCode;
		if (PlayerPrefs.HasKey(locName) == true) {
			return true;
		}
		TextAsset textAsset = (TextAsset)Resources.Load(languageLocalizationDir + "/" + locName,typeof(TextAsset));
		if (textAsset == null) {
			return false;
		}
		return true;
	}

	/**
	 * RESTTAG: languages data retrieval
	 */
	public static string GetLanguageData(string lanCode) {
		Initialize();
		string locName = languageFilePrefix + lanCode;
		string text = null;
		// Downloaded text in PlayerPrefs takes precedence over the text bundled in Resources.
		if (PlayerPrefs.HasKey(locName) == true) {
			text = PlayerPrefs.GetString(locName);
		} else {
			TextAsset textAsset = (TextAsset)Resources.Load(languageLocalizationDir + "/" + locName,typeof(TextAsset));
			if (textAsset == null) {
				return string.Empty;
			}
			text = textAsset.text;
		}
		// load additional files
		string locName2 = languageFilePrefix + lanCode + "2";
		// Optional extra parts "loc<code>2" and "loc<code>3" are always read from Resources and
		// appended after a newline, even when the main text came from a download.
		TextAsset textAsset2 = (TextAsset)Resources.Load(languageLocalizationDir + "/" + locName2,typeof(TextAsset));
		if (textAsset2 != null) {
			text = text + "\n" + textAsset2.text;
		}
		string locName3 = languageFilePrefix + lanCode + "3";
		TextAsset textAsset3 = (TextAsset)Resources.Load(languageLocalizationDir + "/" + locName3,typeof(TextAsset));
		if (textAsset3 != null) {
			text = text + "\n" + textAsset3.text;
		}
		return text;
	}

	/**
	 * RESTTAG: languages data retrieval
	 */
	public static string GetLanguageDataVersion(string lanCode) {
		Initialize();
		string locName = languageFilePrefix + lanCode;
		// A downloaded text has its version in "<locName>_ver"; without a download the version
		// comes from the bundled config, never from a downloaded config.
		if (PlayerPrefs.HasKey(locName) == true) {
			if (PlayerPrefs.HasKey(locName + "_ver") == true) {
				return PlayerPrefs.GetString(locName + "_ver");
			} else {
				return "0"; // no version key, unexpected, but return 0
			}
		} else {
			return GetLanguageVersionFromConfig(resourcesConfigValues, lanCode);
		}
	}

	/**
	 * RESTTAG: languages data retrieval
	 */
	public static bool HaveNewLanguageInfo() {
		if (newLanguageInfoCode.Length > 0) {
			return true;
		}
		return false;
	}

	/**
	 * RESTTAG: languages data retrieval
	 */
	public static string GetNewLanguageInfoMessage() {
		// Reading the message consumes the offer: the language is marked available, its code is
		// moved for OnApplyNewLanguageChange, and HaveNewLanguageInfo turns false, while the
		// message text stays readable.
		if (newLanguageInfoCode.Length > 0) {
			string prefsAvailableKey = languageFilePrefix + newLanguageInfoCode + "_available";
			PlayerPrefs.SetInt(prefsAvailableKey,1);
			applyNewLanguageInfoCode = newLanguageInfoCode;
			newLanguageInfoCode = string.Empty;
		}
		return newLanguageInfoMessage;
	}

	public void OnApplyNewLanguageChange() {
		// Works only after GetNewLanguageInfoMessage has handed over a code, and clears it
		// afterwards so each offer is applied once.
		if (applyNewLanguageInfoCode.Length == 0) {
			return;
		}
		// Uses text already on the device when there is some, otherwise downloads with the offered
		// version and switches language after the download.
		if (HaveLanguageData(applyNewLanguageInfoCode) == true) {
			Trl.SetDownloadedLanguage(applyNewLanguageInfoCode,true);
		} else  {
			StartCoroutine(DownloadLanguageFromServer(applyNewLanguageInfoCode,newLanguageInfoVersion,true,true));
		}
		applyNewLanguageInfoCode = string.Empty;
	}

	public void CheckUpdateChangedLanguage(string lan) {
		// Downloads the language only when the active config lists a higher version than the one
		// held now, then switches to it and saves the choice.
		CheckDownloadNewerLanguage(lan,true,true);
	}

	public void Awake() {
        // Runs before the duplicate check, so it also runs on copies that then destroy themselves.
        AntiCheat.Initialize();
		if (instance == null) {
			instance = this;
		    DontDestroyOnLoad(gameObject);
		} else {
			Debug.LogError("GameConfig - duplicated object");
			Destroy(gameObject);
			return;
		}
		// Loads config before the download starts, because the download compares against
		// configValues and applicationVersion.
		Initialize();
		if (Platform.nintendoSwitch == false) {
			StartCoroutine(DownloadConfigFromServer());
		}
	}

	public void Update() {
	}

	/// <summary>
	/// Idempotent and lazy: every public getter calls it, so the first lookup from anywhere parses
	/// the config. The flag is set before parsing, so nested calls from helpers return at once.
	/// </summary>
	protected static void Initialize() {
		if (isInitialized == true) {
			return;
		}
		isInitialized = true;
		Trl.UpdateChangedSystemLanguageID();
		List<KeyValuePair<string, string>> resVal;
		// The bundled config is looked up in the localization folder, not at the Resources root.
		TextAsset textAsset = (TextAsset)Resources.Load(languageLocalizationDir + "/" + configFile, typeof(TextAsset));
		if (textAsset != null) {
			resVal = ReadConfigValues(textAsset.text);
			applicationVersion = GetConfigValue(resVal,keyApplicationVersion);
		} else {
			resVal = new List<KeyValuePair<string, string>>();
		}
		resourcesConfigValues = resVal;
		List<KeyValuePair<string, string>> prefsVal;
		if (ObscuredPrefs.HasKey(configFile) == true) {
			prefsVal = ReadConfigValues(ObscuredPrefs.GetString(configFile));
		} else {
			prefsVal = new List<KeyValuePair<string, string>>();
		}
		// Ties go to the bundled config: with bundled "1.2" and stored "1.2", the bundled values
		// win and the stored copy is deleted.
		if (GetVersionNumber(GetConfigValue(resVal,keyConfigVersion)) 
		    >= GetVersionNumber(GetConfigValue(prefsVal,keyConfigVersion))) {
			configValues = resVal;
			// no sense to keep - not needed... clean
			if (ObscuredPrefs.HasKey(configFile) == true) {
				ObscuredPrefs.DeleteKey(configFile);
				ObscuredPrefs.Save();
				Debug.Log("GameConfig: GameConfig: Deleted old downloaded GameConfig");
			}
			// even clean localization
			LocalizationInfo[] locs = GetLocalizationsInfo(resVal);
			// Downloaded localization texts that belong to the older config are dropped too, so
			// each language falls back to its bundled text and version.
			for (int i = 0; i < locs.Length; i++) {
				string lanCode = StripExtFromLanguageFileName(locs[i].fileName);
				if (PlayerPrefs.HasKey(lanCode) || PlayerPrefs.HasKey(lanCode + "_ver")) {
					PlayerPrefs.DeleteKey(lanCode);
					PlayerPrefs.DeleteKey(lanCode + "_ver");
					Debug.Log("GameConfig: Deleted old downloaded localization " + lanCode);
				}
			}
		} else {
			configValues = prefsVal;
		}
	}

	/**
	 * IndexOf() can give some incorrect indexes for some long narrow characters
	 */
	protected static int IndexOf(string _str, char c) {
		// Plain character-by-character scan, giving the ordinal index of the first match or -1.
		for (int i = 0; i < _str.Length; i++) {
			if (_str[i] == c) {
				return i;
			}
		}
		return -1;
	}

	protected static List<KeyValuePair<string, string>> ReadConfigValues(string _data) {
		List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();

		string data = _data;
		// remove BOM
		if (data.Length > 0 && data[0] == 65279) {
			data = data.Substring(1);
		}

		// Windows line endings are normalized first, so lines are split on '\n' alone.
		string[] lines = data.Replace("\r\n", "\n").Split('\n');
		for (int i = 0; i < lines.Length; i++) {
			string line = lines[i].Trim();
			
			// Skips blank lines and lines that begin with "//".
			if (line.Length == 0 || ((line.Length >= 2 && line[0] == '/' && line[1] == '/') || (line.Length == 1 && (line[0] == '\r' || line[0] == '\n')) || (line.Length == 2 && line[0] == '\r' && line[1] == '\n'))) {
				continue;
			}
			// cut off comments
			int j = line.IndexOf("//", StringComparison.Ordinal);
			if (j >= 0) {
				// http://  https://  ftp://
				if ((j >= 5 && string.Equals(line.Substring(j - 5, 5), "http:", StringComparison.OrdinalIgnoreCase)) 
				    || (j >= 6 && string.Equals(line.Substring(j - 6, 6), "https:", StringComparison.OrdinalIgnoreCase))
				    || (j >= 4 && string.Equals(line.Substring(j - 4, 4), "ftp:", StringComparison.OrdinalIgnoreCase))) {
					// do not truncate;
				} else {
					line = line.Substring(0, j).Trim();
				}
			}

			// Only the first '=' splits, so a value may itself contain '='. Lines without '=' are
			// logged and skipped, and an empty key is still added.
			int idxEqual = IndexOf(line, '=');
			if (idxEqual < 0) {
				Debug.LogError("GameConfig - incorrect line without = : " + line);
				continue;
			}
			string key = line.Substring(0, idxEqual).Trim();
			string val = line.Substring(idxEqual + 1).Trim();
			list.Add(new KeyValuePair<string, string>(key, val));
		}
		return list;
	}

	protected string GetServerUrl() {
		// Checks run in this order, so a build with several flags set takes the first match, e.g.
		// Steam wins over macOS standalone.
		if (Platform.iOS) {
			return serverUrl_iOS;
		} else if (Platform.steam) {
			return serverUrl_Steam;
		} else if (Platform.macOsStandalone) {
			return serverUrl_OSX;
		} else if (Platform.winStore) {
			return serverUrl_WindowsStore;
		} else if (Platform.facebook) {
			return serverUrl_Facebook;
		} else {
			return serverUrl;
		}
	}

	protected IEnumerator DownloadConfigFromServer() {
		string address = GetServerUrl() + "/" + configFile + ".txt";
		// The address is first changed by CloudSave_Utils.GetUrlWithSecureProtocol, and the
		// request address is then passed through CloudSave_Utils.GetWebGLUrlProxy.
		Debug.Log ("GameConfig: Downloading GameConfig from: " + CloudSave_Utils.GetUrlWithSecureProtocol(address));
		using WWW www = new WWW(CloudSave_Utils.GetWebGLUrlProxy(CloudSave_Utils.GetUrlWithSecureProtocol(address)));
		yield return www;
		if (string.IsNullOrEmpty(www.error)) {
            {
                Debug.Log("GameConfig: Download GameConfig succeeded.");
                string text = www.text;
                List<KeyValuePair<string, string>> webValues = ReadConfigValues(text);
                // Check gameID - if value is not empty but is different
                string serverGameID = GetConfigValue(webValues,keyGameID);
                // A config whose GameID differs from this game's is ignored completely; a
                // non-empty mismatch also logs an error.
                if (serverGameID != CloudSave_Game.gameID) {
                    if (serverGameID.Length > 0) {
                        Debug.LogError("GameConfig: !!! invalid gameID=" + serverGameID + " on server !!!!");
                    }
                } else {
                    string webVer = GetConfigValue(webValues,keyConfigVersion);
                    // Compares against the active config, which may already be a stored download,
                    // so an equal or older server version changes nothing.
                    if (GetVersionNumber(webVer) > GetVersionNumber(GetConfigValue(keyConfigVersion))) {
                        Debug.Log("GameConfig: Downloaded newer GameConfig with version=" + webVer);
                        // save newer configuration from server
                        ObscuredPrefs.SetString(configFile,text);
                        ObscuredPrefs.Save();
                        configValues = webValues;
                        newConfigValuesDownloaded = true;
                    } // else nothing to do, current configuration is newer or equal
                    string webAppVer = GetConfigValue(webValues,keyApplicationVersion);
                    // Compared with the bundled ApplicationVersion, so a newer app version is
                    // reported even when the rest of the config is not newer.
                    if (GetVersionNumber(webAppVer) > GetVersionNumber(applicationVersion)) {
                        newerApplicationVersionAvailable = webAppVer;
                    }
                }
                isDownloadConnectionSucceeded = true;
            }
		} else {
            // A 404 or missing-file error means the server was reached but has no config, so it
            // counts as a successful connection.
            if(www.error.Contains("404") || www.error.Contains("java.io.FileNotFoundException")) {
                Debug.Log("GameConfig: Download GameConfig connection succeeded but there is no file on server.");
                isDownloadConnectionSucceeded = true;
            } else {
                Debug.Log ("GameConfig: Download GameConfig failed with error: " + www.error);
                isDownloadConnectionSucceeded = false;
            }
        }
		
		// Set whether the download succeeded or failed, so callers polling
		// IsConfigDownloadAttemptFinished are not left waiting.
		isDownloadAttemptFinished = true;
		// Trigger callbacks if newer config downloaded
		if (newConfigValuesDownloaded) {
            for(int i = 0; i < configUpdatedEvents.Count; i++) {
                if(configUpdatedEvents[i] != null) {
                    configUpdatedEvents[i]();
                }
            }
		}
		// Check downloaded language
		string sysLanCode = Trl.GetSystemLanguageID();
		string prefsAvailableKey = languageFilePrefix + sysLanCode + "_available";
		string prefsCheckedKey = languageFilePrefix + sysLanCode + "_syschecked";
		LocalizationInfo[] localizations = GetLocalizationsInfo(configValues);
		int idxLan = FindLanguageInConfig(localizations,sysLanCode);
		bool wasChecked = PlayerPrefs.HasKey(prefsCheckedKey);
		// Written before the branches, so only the very first run for this system language takes
		// the automatic download path.
		PlayerPrefs.SetInt(prefsCheckedKey,1);
		// Runs only when the active config lists the system language and it has not been marked
		// available.
		if (idxLan >= 0 
		    && PlayerPrefs.HasKey(prefsAvailableKey) == false) {
			if (Trl.GetCurrentLanguageCode() != sysLanCode) {
				// this is first time this language is downloaded and can be system is
				if (wasChecked == false) {
					// check/set this first time - check if there isn't localization on other language set and Locs not checked yet
					PlayerPrefs.SetInt(prefsAvailableKey,1);
					StartCoroutine(DownloadLanguageFromServer(sysLanCode,localizations[idxLan].version,true,false));
					// do not check Language inside now, new language is downloaded...-> on load will be awake again
					yield break;
				} else {
					newLanguageInfoCode = sysLanCode;
					newLanguageInfoVersion = localizations[idxLan].version;
					newLanguageInfoMessage = localizations[idxLan].changeLanguageQuestion;
				}
			} else {
				// Already the current language, so it is just marked available and no offer is
				// made.
				PlayerPrefs.SetInt(prefsAvailableKey,1);
			}
		}
		// Just to be sure that downloading of the missing language code is triggered, but not at start, only if available and needed
		CheckDownloadNewerLanguage(Trl.GetCurrentLanguageCode(),true,false);
	}
	
	protected void CheckDownloadNewerLanguage(string lan, bool setLanguageAfterDownload, bool setLanguageInPrefs) {
		string currLanVer = GetLanguageDataVersion(lan);
		int currLanVerNum = GameConfig.GetVersionNumber(currLanVer);
		string newestLanVer = GetLanguageVersionFromConfig(configValues,lan);
		int newestLanVerNum = GetVersionNumber(newestLanVer);
		Debug.Log("GameConfig: CheckDownloadNewerLanguage curr=" + lan + " verCurr=" + currLanVer + " verCurrNum=" + currLanVerNum + " verNew=" + newestLanVer + " verNewNum=" + newestLanVerNum);
		// E.g. a held version "1.0" (1000000) and a listed "1.1" (1010000) start a download; an
		// unlisted language gives "0", which never triggers one.
		if (newestLanVerNum > currLanVerNum) {
			// download newer
			StartCoroutine(DownloadLanguageFromServer(lan,newestLanVer,setLanguageAfterDownload,setLanguageInPrefs));
		}
	}

	protected IEnumerator DownloadLanguageFromServer(string locCode, string locVer, bool setLanguageAfterDownload, bool setLanguageInPrefs) {
		string locName = languageFilePrefix + locCode;
		string address = GetServerUrl() + "/" + locName + ".txt";
		Debug.Log ("GameConfig: Downloading localization file from: " + CloudSave_Utils.GetUrlWithSecureProtocol(address));
		using WWW www = new WWW(CloudSave_Utils.GetWebGLUrlProxy(CloudSave_Utils.GetUrlWithSecureProtocol(address)));
		yield return www;
		if (string.IsNullOrEmpty(www.error) == false) {
			Debug.Log ("GameConfig: Download localization file failed with error: " + www.error);			
		} else {
			Debug.Log ("GameConfig: Download localization file " + locName + " with version " + locVer + " succeeded.");
			string text = www.text;
			// The version stored is the one the config listed, not a value read from the file; a
			// failed download leaves both keys unchanged.
			PlayerPrefs.SetString(locName,text);
			PlayerPrefs.SetString(locName + "_ver",locVer);
			if (setLanguageAfterDownload == true) {
				Trl.SetDownloadedLanguage(locCode,setLanguageInPrefs);
			}
		}
	}
	

	protected static string GetConfigValue(List<KeyValuePair<string, string>> values, string key) {
		// A null list gives null, while a missing key gives an empty string.
		if (values == null) {
			return null;
		}
		for (int i = 0; i < values.Count; i++) {
			if (string.Equals(key, values[i].Key, StringComparison.OrdinalIgnoreCase) == true) {
				return values[i].Value;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Collects every value of a repeated key, which is how several "loc" entries are read.
	/// </summary>
	protected static string[] GetConfigValues(List<KeyValuePair<string, string>> values, string key) {
		Initialize();
		List<string> vals = new List<string>();
		for (int i = 0; i < values.Count; i++) {
			if (string.Equals(key, values[i].Key, StringComparison.OrdinalIgnoreCase) == true) {
				vals.Add(values[i].Value);
			}
		}
		return vals.ToArray();
	}

	protected static TwoStringArrays GetConfigKeysAndValuesStartingWith(List<KeyValuePair<string, string>> values, string key) {
		Initialize();
		List<string> valsK = new List<string>();
		List<string> valsV = new List<string>();
		for (int i = 0; i < values.Count; i++) {
			// StartsWith with a case-insensitive ordinal comparison, so "Shop" matches "shopItem1"
			// and "SHOP_price".
			if (values[i].Key.StartsWith(key,StringComparison.OrdinalIgnoreCase) == true) {
				valsK.Add(values[i].Key);
				valsV.Add(values[i].Value);
			}
		}
		return new TwoStringArrays(valsK.ToArray(),valsV.ToArray());
	}


	protected static LocalizationInfo[] GetLocalizationsInfo(List<KeyValuePair<string, string>> values) {
		// Each "loc" value holds space-separated fields: file name, version, display name, then a
		// question that takes the rest of the line. E.g. "locde.txt 1.2 Deutsch_Sprache Switch
		// now?" gives code "de", version "1.2", name "Deutsch Sprache" and question "Switch now?".
		string[] locs = GetConfigValues(values,languageFilePrefix);
		List<LocalizationInfo> locInfos = new List<LocalizationInfo>();
		for (int i = 0; i < locs.Length; i++) {
			string[] parts = locs[i].Split(' ');
			List<string> partsNe = new List<string>();
			for (int j = 0; j < parts.Length; j++) {
				// skip empty parts
				if (parts[j].Length == 0) {
					continue;
				}
				if (partsNe.Count == 4) {
					// rest belongs to the question
					partsNe[3] = partsNe[3] + " " + parts[j];
				} else {
					partsNe.Add(parts[j]);
				}
			}
			// Entries with fewer than four fields, or a file name that isn't nine characters, are
			// logged and left out, so the result can be shorter than the number of "loc" entries.
			if (partsNe.Count < 4) {
				Debug.LogError("GetLocalizationsInfo - not enough params in GameConfig loc=" + locs[i]);
			} else {
				LocalizationInfo locInfo = new LocalizationInfo();
				locInfo.fileName = partsNe[0];
				if (locInfo.fileName.Length == 9) {
					// Characters 3 and 4 of the file name, right after the three-letter prefix,
					// form the language code.
					locInfo.languageCode = locInfo.fileName.Substring(3,2);
				} else {
					Debug.LogError("GetLocalizationsInfo - invalid file name length in GameConfig loc=" + locs[i]);
					continue;
				}
				locInfo.version = partsNe[1];
				locInfo.name = partsNe[2].Replace("_"," ");
				locInfo.changeLanguageQuestion = partsNe[3];
				locInfos.Add(locInfo);
			}
		}
		return locInfos.ToArray();
	}

	protected static int FindLanguageInConfig(LocalizationInfo[] localizations, string languageCode) {
		for (int i = 0; i < localizations.Length; i++) {
			// Language codes match case-insensitively, and the first matching entry wins.
			if (string.Equals(languageCode,localizations[i].languageCode,StringComparison.OrdinalIgnoreCase) == true) {
				return i;
			}
		}
		return -1;
	}

	protected static string GetLanguageVersionFromConfig(List<KeyValuePair<string, string>> values, string languageCode) {
		LocalizationInfo[] localizations = GetLocalizationsInfo(values);
		int idx = FindLanguageInConfig(localizations,languageCode);
		if (idx >= 0) {
			return localizations[idx].version;
		} else {
			// "0" stands for "not listed" and ranks below any real version in GetVersionNumber.
			return "0";
		}
	}

}
