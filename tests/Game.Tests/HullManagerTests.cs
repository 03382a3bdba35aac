/*
 * Builds a flak gun from bare components with hulls of each party around it. It then steps time in
 * tenths of a second to see which hull the gun's AI holds as its target.
 */
using System;
using UnityEngine;
using Xunit;

public class HullManagerTests
{
    static Hull MakeHull(string name, eParty party, Vector3 pos)
    {
        GameObject go = new GameObject(name);
        go.transform.position = pos;
        Hull h = go.AddComponent<Hull>();
        h.party = party;
        return h;
    }

    static void Seconds(float seconds)
    {
        // The float sum of 0.1 steps can round so that one extra frame runs.
        for (float t = 0; t < seconds; t += 0.1f) Engine.Frame(0.1f);
    }

    [Fact]
    public void AntiAircraftGunTakesTheNearestHullOfTheOtherParty()
    {
        Run.New();
        GameObject gun = new GameObject("aa");
        // Inactive while its parts are wired, so Unity runs their Awake only once barrel and flak
        // are set.
        gun.SetActive(false);
        gun.AddComponent<Hull>().party = eParty.friend;
        Transform barrel = new GameObject("barrel").transform;
        barrel.parent = gun.transform;
        Transform flash = new GameObject("flash").transform;
        flash.parent = barrel;
        gun.AddComponent<Cannon>().barrel = new[] { flash };
        CannonAI ai = gun.AddComponent<CannonAI>();
        ai.barrel = barrel;
        ai.flak = true;
        gun.SetActive(true);

        // The friend and the neutral hull are nearer than either enemy and must both be passed
        // over. Once the near enemy is destroyed, the far one becomes the target.
        MakeHull("friend", eParty.friend, new Vector3(0, 100, 50));
        MakeHull("neutral", eParty.none, new Vector3(0, 100, 20));
        Hull near = MakeHull("near", eParty.enemy, new Vector3(0, 100, 200));
        Hull far = MakeHull("far", eParty.enemy, new Vector3(0, 100, 400));
        Seconds(4.5f);
        Assert.Same(near, ai.target);

        UnityEngine.Object.Destroy(near.gameObject);
        Seconds(2.5f);
        Assert.Same(far, ai.target);
    }
}
