/*
 * Builds a small paint shop out of bare GameObjects: a current plane with one renderer, color
 * slots, and swatch buttons under a PaintDecalList. It clicks them in the shop's order, slot first
 * and then swatch. It checks that picked paint drops the preset colorID to -1 and that the plane's
 * save string reads back to the same colors, decals and string.
 */
using System;
using UnityEngine;
using Xunit;

public class PlaneColorSetupTests
{
    static ColorTypePick Slot(eColorSetup type)
    {
        GameObject go = new GameObject("slot");
        // The object stays inactive while its fields are set; Unity runs Awake and OnEnable of
        // components added to an inactive object only on activation, so the component starts with
        // its type and renderer in place.
        go.SetActive(false);
        ColorTypePick pick = go.AddComponent<ColorTypePick>();
        pick.type = type;
        pick.color = go.AddComponent<MeshRenderer>();
        go.SetActive(true);
        return pick;
    }

    static ColorButton Button(Transform list)
    {
        GameObject go = new GameObject("button");
        go.transform.parent = list;
        ColorButton b = go.AddComponent<ColorButton>();
        // One renderer serves as both the color and the decal preview.
        b.colorR = b.decalR = go.AddComponent<MeshRenderer>();
        b.padlock = new GameObject("padlock");
        b.padlock.SetActive(false);
        return b;
    }

    [Fact]
    public void PaintPickedInTheShopReplacesThePresetAndIsSavedAndReadBackWithThePlane()
    {
        Run.New();
        PlayerPlane pp = new PlayerPlane { prefabID = "PaintTestPlane", colorID = 20, state = 0, HP = 100 };
        PlayerPlanes.playerPlane = pp;
        PlayerPlanes.currentPlane = new GameObject("plane");
        Renderer body = PlayerPlanes.currentPlane.AddComponent<MeshRenderer>();
        PlayerPlanes.currentPlane.AddComponent<ChangeMaterial>().renderers = new[] { body };
        Transform list = new GameObject("list").AddComponent<PaintDecalList>().transform;

        Slot(eColorSetup.colorB1).Click();
        ColorButton red = Button(list);
        red.SetPaintColor(new Color(1f, 0.4f, 0f, 1f));
        red.Click();
        Slot(eColorSetup.decal2_tail).Click();
        ColorButton decal = Button(list);
        decal.SetDecal(3);
        decal.Click();
        // Picked paint replaces the preset colorID 20 with -1.
        Assert.Equal(-1, pp.colorID);
        Assert.NotNull(body.material);

        PlayerPlane loaded = new PlayerPlane();
        loaded.LoadFromString(pp.GetSaveString());
        Color c = loaded.colorSetup.colors[(int)eColorSetup.colorB1];
        Assert.Equal(0.4f, c.g, 2);
        Assert.Equal(1f, c.r, 2);
        // A slot that was never painted reads back as white.
        Assert.Equal(Color.white, loaded.colorSetup.colors[(int)eColorSetup.colorA1]);
        // The decals array is indexed by the slot's value less 6.
        Assert.Equal(3, loaded.colorSetup.decals[(int)eColorSetup.decal2_tail - 6]);
        // Saving the loaded plane yields the identical string, so the round trip loses nothing.
        Assert.Equal(pp.GetSaveString(), loaded.GetSaveString());
    }

    [Fact]
    public void ASwatchClickedBeforeAnySlotPaintsThePlaneWithoutASlotPreview()
    {
        Run.New();
        PlayerPlane pp = new PlayerPlane { prefabID = "PaintTestPlane", colorID = 20, state = 0, HP = 100 };
        PlayerPlanes.playerPlane = pp;
        PlayerPlanes.currentPlane = new GameObject("plane");
        PlayerPlanes.currentPlane.AddComponent<ChangeMaterial>().renderers = new Renderer[] { PlayerPlanes.currentPlane.AddComponent<MeshRenderer>() };
        ColorButton red = Button(new GameObject("list").AddComponent<PaintDecalList>().transform);
        red.SetPaintColor(new Color(1f, 0f, 0f, 1f));
        // No slot was clicked before the swatch, yet the swatch still replaces the preset colorID.
        red.Click();
        Assert.Equal(-1, pp.colorID);
    }
}
