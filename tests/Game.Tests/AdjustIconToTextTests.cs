/*
 * Checks that AdjustIconToText puts its icon beside a text mesh with the same margin on either
 * side, after one frame of a new run.
 */
using UnityEngine;
using Xunit;

public class AdjustIconToTextTests
{
    /// The x the icon (a unit box) is put at beside a 4 wide text centred on 0.
    static float IconX(bool toLeft)
    {
        Run.New();
        GameObject text = new GameObject("label");
        text.AddComponent<TextMesh>().text = "1000";
        text.AddComponent<MeshRenderer>();
        GameObject icon = new GameObject("icon");
        icon.SetActive(false);
        icon.AddComponent<MeshRenderer>();
        AdjustIconToText adjust = icon.AddComponent<AdjustIconToText>();
        adjust.textObject = text;
        adjust.toLeft = toLeft;
        adjust.margin = 0.5f;
        icon.SetActive(true);
        Engine.Frame(1 / 30f);
        return icon.transform.position.x;
    }

    [Fact]
    public void TheIconKeepsTheSameGapToTheTextOnEitherSide()
    {
        // The text's edges at 2 and -2, plus the 0.5 margin and the unit icon's half width of 0.5,
        // put the icon's centre at 3 or -3, checked to three decimals.
        Assert.Equal(3f, IconX(false), 3);
        Assert.Equal(-3f, IconX(true), 3);
    }
}
