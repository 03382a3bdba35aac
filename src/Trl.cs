using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Texts in the player's language. A language's file (from GameConfig: downloaded or in Resources)
/// holds "key=text" lines, with \n for a line break. A key missing in the language is taken from
/// defaultLang, and a key missing there too is shown as it is.
/// </summary>
public static class Trl {
	public static string defaultLang = "en";
	static string systemLanguageKey = "SystemLanguage";

	static string language = string.Empty;
	static Dictionary<string, string> texts;
	static Dictionary<string, string> defaultTexts;

	/// <summary>
	/// The language is the one the player chose, else the system's, else defaultLang, whichever
	/// has data first.
	/// </summary>
	static void Load() {
		if (texts != null)
			return;
		string lan = PlayerPrefs.GetString(GameConfig.languagePlayerProfileKey, string.Empty);
		if (!GameConfig.HaveLanguageData(lan))
			lan = GetSystemLanguageID();
		if (!GameConfig.HaveLanguageData(lan))
			lan = defaultLang;
		Use(lan);
	}

	static void Use(string lan) {
		defaultTexts = Read(GameConfig.GetLanguageData(defaultLang));
		language = lan;
		texts = lan == defaultLang ? defaultTexts : Read(GameConfig.GetLanguageData(lan));
	}

	static Dictionary<string, string> Read(string data) {
		Dictionary<string, string> d = new Dictionary<string, string>();
		foreach (string l in data.Replace("\r\n", "\n").Split('\n')) {
			string line = l.Trim();
			int i = line.IndexOf('=');
			if (line.StartsWith("//") || i <= 0)
				continue;
			d[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim().Replace("\\n", "\n");
		}
		return d;
	}

	public static string Get(string key) {
		Load();
		string t;
		if (texts.TryGetValue(key, out t) || defaultTexts.TryGetValue(key, out t))
			return t;
		return key;
	}

	public static string GetFormat(string key, params object[] args) {
		return string.Format(Get(key), args);
	}

	public static bool Has(string key) {
		Load();
		return texts.ContainsKey(key) || defaultTexts.ContainsKey(key);
	}

	/// <summary>
	/// True only when the current language itself has the text.
	/// </summary>
	public static bool HasTranslated(string key) {
		Load();
		return texts.ContainsKey(key);
	}

	public static void SetLanguage(string lan) {
		PlayerPrefs.SetString(GameConfig.languagePlayerProfileKey, lan);
		texts = null;
		Load();
	}

	/// <summary>
	/// Takes a language whose file GameConfig has just stored, reading it again, and shows the texts
	/// on screen in it.
	/// </summary>
	public static void SetDownloadedLanguage(string lan, bool setLanguageInPrefs) {
		if (setLanguageInPrefs)
			PlayerPrefs.SetString(GameConfig.languagePlayerProfileKey, lan);
		Use(lan);
		foreach (Translate t in Resources.FindObjectsOfTypeAll(typeof(Translate)))
			t.TranslateText();
	}

	public static string GetCurrentLanguageCode() {
		Load();
		return language;
	}

	public static string GetLanguage() {
		return GetCurrentLanguageCode();
	}

	public static string GetSystemLanguageID() {
		return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
	}

	/// <summary>
	/// When the system language differs from the one seen last run, the player's earlier choice is
	/// dropped so that the game follows the new system language. It reads no texts, as GameConfig
	/// calls it while it starts.
	/// </summary>
	public static void UpdateChangedSystemLanguageID() {
		string sys = GetSystemLanguageID();
		if (PlayerPrefs.GetString(systemLanguageKey, sys) != sys) {
			PlayerPrefs.DeleteKey(GameConfig.languagePlayerProfileKey);
			texts = null;
		}
		PlayerPrefs.SetString(systemLanguageKey, sys);
	}
}
