/*
 * Puts damage smoke on a plane: on Awake the object registers itself as its parent PlaneBody's
 * smoke, or destroys itself if it has no parent. Smoke1 and Smoke2 each request at most one effect
 * from FX_Manager and parent it beside this object. Attach moves the smoke and its effects
 * together. The Detatch coroutine drops them into world space, waits two seconds, hides the
 * effects and destroys this object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlaneSmoke : MonoBehaviour {

    public bool bomber = false;

    bool ready;
    FX_Effect fx1;
    FX_Effect fx2;

    public void Awake ()
    {
        // no parent?
        if (transform.parent == null)
        {
            Destroy(gameObject);
            return;
        }

        // let parent know that they have a new child
        var body = transform.parent.GetComponent<PlaneBody>();
        if (body != null)
            body.smoke = this;
    }
        
    public void Smoke1()
    {
        if (fx1 != null)
            return;
        // Half the time, the emitter is mirrored to the other side on x before spawning.
        if (UnityEngine.Random.Range(0,2) > 0) {
            var lp = transform.localPosition;
            lp.x *= -1;
            transform.localPosition = lp;
        }
        int which = UnityEngine.Random.Range(0,2);
        // Picks smoke_Black or the enum value right after it.
        fx1 = FX_Manager.Get ((eFX)((int)eFX.smoke_Black + which), transform.position);
        if (fx1 != null) {
            fx1.transform.parent = transform.parent;
            fx1.transform.localRotation = Quaternion.identity;
        }
    }
    public void Smoke2()
    {
        if (fx2 != null)
            return;
        // Mirrors every call, which moves the second emitter to the opposite side from the current
        // one.
        var lp = transform.localPosition;
        lp.x *= -1;
        transform.localPosition = lp;
        eFX eff;
        if (bomber)
            eff = (eFX)((int)eFX.smoke_BlackFireBomber1 + UnityEngine.Random.Range(0, 2));
        else
            eff = eFX.smoke_BlackFire;
        fx2 = FX_Manager.Get (eff, transform.position);
        if (fx2 != null) {
            fx2.transform.parent = transform.parent;
            fx2.transform.localRotation = Quaternion.identity;
        }
    }

    public void Attach(Transform t)
    {
        transform.parent = t;
        if (fx1 != null)
            fx1.transform.parent = t;
        if (fx2 != null)
            fx2.transform.parent = t;
    }

    public System.Collections.IEnumerator Detatch()
    {
        if (!ready)
            yield break;
        // Cleared before yielding so a second call during the wait returns at once.
        ready = false;
        transform.parent = null;
        if (fx1 != null) {
            fx1.transform.parent = null;
        }
        if (fx2 != null) {
            fx2.transform.parent = null;
        }
        yield return new WaitForSeconds (2f);
        if (fx1 != null)
            fx1.Hide ();
        if (fx2 != null)
            fx2.Hide ();
        Destroy (gameObject);
    }
}
