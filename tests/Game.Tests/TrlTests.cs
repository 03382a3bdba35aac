/*
 * Checks Trl lookups through TextMesh objects that carry Translate or TranslateFormat components;
 * each object is built inactive so its key and param are in place before it first runs. After one
 * frame in English, the test switches to German, translates one text again by hand, and shows that
 * a key without a German text falls back to English.
 */
using System;
using UnityEngine;
using Xunit;

public class TrlTests
{
    static TextMesh Text(string text)
    {
        var go = new GameObject("text");
        go.SetActive(false);
        TextMesh tm = go.AddComponent<TextMesh>();
        tm.text = text;
        return tm;
    }

    [Fact]
    public void TextsComeInTheChosenLanguageAndFallBack()
    {
        Run.New();
        Trl.SetLanguage("en");
        TextMesh intro = Text("t_IntroGER");
        Translate tr = intro.gameObject.AddComponent<Translate>();
        TextMesh update = Text("tAppUpdateAvailableInfo");
        // The param fills the version number into the formatted text; a key with no entry stays as
        // the key itself, and Has reports it absent.
        update.gameObject.AddComponent<TranslateFormat>().param = "2.0";
        TextMesh missing = Text("tNoSuchText");
        missing.gameObject.AddComponent<Translate>();
        foreach (TextMesh tm in new[] { intro, update, missing }) tm.gameObject.SetActive(true);
        Engine.Frame(1f / 30);

        Assert.StartsWith("Pilot, the squadron is yours.\n", intro.text);
        Assert.Equal("Version 2.0 is available.", update.text);
        Assert.Equal("tNoSuchText", missing.text);
        Assert.False(Trl.Has("tNoSuchText"));

        Trl.SetLanguage("de");
        tr.TranslateText();
        Assert.Equal("de", Trl.GetCurrentLanguageCode());
        Assert.StartsWith("Pilot, die Staffel gehört dir.\n", intro.text);
        Assert.True(Trl.Has("t_IntroJAP"));
        Assert.False(Trl.HasTranslated("t_IntroJAP"));
        Assert.Equal("Pilot, the squadron is yours.\nThe enemy fleet is near. Get into the air!", Trl.Get("t_IntroJAP"));
        // SetLanguage also stores the code in the profile prefs.
        Assert.Equal("de", PlayerPrefs.GetString(GameConfig.languagePlayerProfileKey));
    }
}
