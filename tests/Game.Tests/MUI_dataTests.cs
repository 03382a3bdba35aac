using System;
using UnityEngine;
using Xunit;

public class MUI_dataTests
{
    [Fact]
    public void SettingsChangedInTheMenuAreReadBackInTheNextRun()
    {
        Run.New();
        var go = new GameObject("lowRes");
        go.SetActive(false);
        var box = go.AddComponent<MUI_Checkbox>();
        box.check = eCheck.lowRes;
        box.checkMark = new GameObject("mark");
        go.SetActive(true);
        Assert.False(MUI_data.Get(eCheck.lowRes));
        Assert.True(MUI_data.Get(eCheck.subtitles));
        box.SendMessage("Click");
        Assert.True(box.checkMark.activeSelf);
        go = new GameObject("music");
        go.SetActive(false);
        go.AddComponent<BoxCollider>();
        var slider = go.AddComponent<MUI_Slider>();
        slider.slider = eSlider.music;
        slider.knob = new GameObject("knob").transform;
        go.SetActive(true);
        slider.SetVal(0.25f);
        MUI_data.Save();

        Run.Again();
        var deleted = new GameObject("deleted when lowRes").AddComponent<DeleteWhenCheck>();
        deleted.check = eCheck.lowRes;
        Engine.Frame(1 / 30f);
        Assert.True(deleted == null);
        Assert.Equal(0.25f, MUI_data.GetFloat(eSlider.music));
    }
}
