/*
 * Runs a fading scene load at 30 frames per second, with a scene builder that only makes a camera
 * object, and checks the fade value, the active scene and the time scale along the way.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class FadeTests
{
    [Fact]
    public void ASceneLoadButtonFadesOutLoadsThenTheNewSceneFadesIn()
    {
        Run.New();
        Engine.SceneBuilder = name => { new GameObject(name + " camera"); return true; };
        SceneManager.LoadScene("menu");
        Engine.Frame(1 / 30f);
        var button = new GameObject("ButtonStart").AddComponent<MUI_click_LoadScene_Fade>();
        button.sceneName = "base";
        PauseManager.SetTimeScale(0);

        button.SendMessage("Click");
        // Half a second in, the fade-out is about half done and the old scene is still active. The
        // time scale is back at 1 although it was 0 at the click.
        for (int i = 0; i < 15; i++) Engine.Frame(1 / 30f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
        Assert.InRange(Fade.GetVal(), 0.4f, 0.6f);
        Assert.False(Fade.IsFadingIn());

        for (int i = 0; i < 18; i++) Engine.Frame(1 / 30f);
        Assert.Equal("base", SceneManager.GetActiveScene().name);
        Assert.True(Fade.IsFadingIn());
        Assert.True(Fade.GetVal() > 0.9f);

        for (int i = 0; i < 31; i++) Engine.Frame(1 / 30f);
        Assert.False(Fade.IsFadingIn());
        Assert.Equal(0f, Fade.GetVal());
    }
}
