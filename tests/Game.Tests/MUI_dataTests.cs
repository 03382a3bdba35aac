/*
 * A checkbox click must show its mark and, once saved, reach a DeleteWhenCheck in the next run,
 * which then removes its own object.
 */
using System;
using UnityEngine;
using Xunit;

public class MUI_dataTests
{
    [Fact]
    public void ACheckClickedInTheMenuIsShownAndReadBackInTheNextRun()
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
        MUI_data.Save();

        Run.Again();
        var deleted = new GameObject("deleted when lowRes").AddComponent<DeleteWhenCheck>();
        deleted.check = eCheck.lowRes;
        Engine.Frame(1 / 30f);
        // Unity's == reports a destroyed object as null, and that is how the removal is seen.
        Assert.True(deleted == null);
    }
}
