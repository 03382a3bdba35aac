/*
 * A pooled projectile that moves each frame, detects hits by raycast or sphere cast, applies
 * damage and spawns explosion effects. A setup call activates it and picks its flight: Setup for
 * straight or target-tracking shots with a range-based lifetime, SetupBomb for falling or
 * forward-accelerating bombs, and SetupTorpedo for drops that fall, enter the water and run level.
 * Update moves it, Hit decides the damage, Bum picks the effect, and Hide deactivates it so
 * MissileManager can reuse it.
 */
using UnityEngine;

public class Missile : MonoBehaviour
{
    public eMissile type;
    public float speed = 200;
    public float range = 600;
    public float damage = 100;
    public int bullets = 1;
    public eFX expl;
    public eFX explTimeOut;
    public eFX explGround;
    public eFX explWater;
    public float hitRange;
    
    private eParty party;
    private Vector3 vSpeed;
    public bool bomb = false;
    public bool torpedo = false;
    public GameObject dummy = null;
    public GameObject smoke = null;
    private Transform target = null;
    /// <summary>
    /// An absolute Time.time deadline after which Update times the missile out.
    /// </summary>
    private float time = 0.5f;
    private GameObject myPlane = null;
    private bool flyForward = false;
    private bool inWater = false;
    /// <summary>
    /// When above zero, hits are detected with a sphere cast of this radius instead of a ray.
    /// </summary>
    public int radius;
    #region Hidden, Setup, Hit, Bum, intro and actualize
    /// <summary>
    /// Inactive means the missile is free for MissileManager to reuse.
    /// </summary>
    public bool Hidden()
    {
        return !gameObject.activeSelf;
    }
    public void Setup(Vector3 pos, Quaternion rot, Vector3 vel, eParty p)
    {
        gameObject.SetActive(true);
        party = p;
        transform.rotation = rot;
        transform.position = pos;
        // Launch velocity is the muzzle speed along the facing plus the launcher's velocity; the
        // lifetime is range divided by speed, so 600 / 200 gives 3 seconds.
        vSpeed = transform.forward * speed;
        time = Time.time + range / speed;
        vSpeed += vel;
        target = null;
        if (dummy != null)
            dummy.SetActive(true);
    }
    public void SetTarget(Transform t)
    {
        target = t;
    }
    public void SetupBomb(Vector3 pos, Quaternion rot, Vector3 vel, eParty p, GameObject mp, bool iFlyForward)
    {
        flyForward = iFlyForward;
        myPlane = mp;
        gameObject.SetActive(true);
        party = p;
        transform.rotation = rot;
        transform.position = pos;
        vSpeed = vel;
        // A deadline 1000 seconds away means bombs effectively never time out.
        time = Time.time + 1000f;
        target = null;
        if (dummy != null)
            dummy.SetActive(true);
    }
    public void SetupTorpedo(Vector3 pos, Quaternion rot, Vector3 vel, eParty p, GameObject mp)
    {
        myPlane = mp;
        gameObject.SetActive(true);
        party = p;
        transform.rotation = rot;
        transform.position = pos;
        vSpeed = vel;
        time = Time.time + 1000f;
        target = null;
        // Reset here because a pooled torpedo may come back still flagged as in the water from an
        // earlier run.
        inWater = false;
        if (dummy != null)
            dummy.SetActive(true);
        if (smoke != null)
            smoke.SetActive(false);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Damages and removes the torpedo only when it touches a hull of another party; same-party
    /// hulls and non-hull colliders leave it moving.
    /// </summary>
    public void HitTorpedo(Collider other)
    {
        Hull h = other.gameObject.GetComponent<Hull>();
        if (h != null)
        {
            if (h.party == party)
                return;
            h.Hit(damage);
            Bum(null, h);
            Hide();
        }
        else
        {
            if(inWater)
                return;
        }
    }
    public void Hit(Collider other)
    {
        if (torpedo)
        {
            HitTorpedo(other);
            return;
        }
        Hull h = null;
        if (other != null)
        {
            h = other.gameObject.GetComponent<Hull>();
        }
        // Area shots damage the directly hit hull, hand it to HullManager for everything within
        // hitRange, and explode; this path makes no party check.
        if (hitRange > 0)
        {
            if (h != null)
                h.Hit(damage);
            HullManager.HitAllInRange(transform.position, damage, hitRange, h);
            Bum(null, null);
            Hide();
        }
        else
        {
            if (h != null)
            {
                // A same-party hit returns without hiding, so the missile keeps flying.
                if (h.party == party)
                    return;
                // Only planes get the effect attached so that it follows them.
                Bum((h.type == eHull.plane ? h.transform : null), h);
                // Damage is applied once per bullet, so 3 bullets of 100 make three Hit(100)
                // calls.
                int n = bullets;
                while (n-- > 0)
                    h.Hit(damage);
            }
            else
            {
                Bum(null, null);
            }
            Hide();
        }
    }
    public void Bum(Transform t, Hull hull)
    {
        // The branch order sets priority: a hull hit first, then layer 8, then low altitude as
        // water, then ground.
        if (hull != null && expl != eFX.none)
        {
            PlaneBody hitPlane = hull.GetComponent<PlaneBody>();
            FX_Effect effect = FX_Manager.Get(expl, transform.position);
            // For a plane, the effect moves to 2.5 units behind the plane along the missile's
            // heading, with up to 2 units of random sideways and vertical offset, and takes the
            // plane's rotation; other hulls leave it at the missile's position.
            if (hitPlane != null && effect != null)
            {
                effect.transform.position = hitPlane.transform.position - transform.forward * 2.5f + transform.right * Random.Range(-2f, 2f) + transform.up * Random.Range(-2f, 2f);
                effect.transform.rotation = hitPlane.transform.rotation;
                effect.Follow(t);
            }
        }
        else if (transform.gameObject.layer == 8 && expl > eFX.none)
        {
            FX_Manager.Get(expl, transform.position);
        }
        else if (transform.position.y < 5f && explWater != eFX.none)
        {
            FX_Manager.Get(explWater, transform.position);
        }
        else if (explGround != eFX.none)
        {
            FX_Manager.Get(explGround, transform.position);
        }
    }
    #endregion

    public void Update()
    {
        // A zero frame time, as when the game is paused, skips everything, including the timeout.
        if (Time.deltaTime == 0) return;

        // Timing out hides the missile, but the rest of this frame's update still runs.
        if (Time.time > time)
        {
            if (explTimeOut != eFX.none)
                FX_Manager.Get(explTimeOut, transform.position);
            Hide();
        }

        if (bomb) // don't track but gravity fall
        {
            if (flyForward)
            {
                // Forward-flying bombs gain 200 units per second squared along their current
                // heading; other bombs gain 200 units per second squared downward.
                vSpeed += vSpeed.normalized * Time.deltaTime * 200;
            }
            else
            {
                vSpeed.y -= Time.deltaTime * 200;
            }
        }
        else 
        {
            if (torpedo)
            {
                // True means the torpedo struck the shore and was hidden, so no movement follows.
                if (MoveTorpedo()) return;
            }
            else
            { // track
                if (target != null)
                {
                    // Tracking replaces the velocity each frame with one aimed straight at the
                    // target at full speed, so the launcher's added velocity is dropped once a
                    // target is set.
                    vSpeed = (target.position - transform.position).normalized * speed;
                    transform.LookAt(target);
                }
            }
        }
        RaycastHit hit = new RaycastHit();
        if (radius > 0)
        {
            // The cast starts one radius ahead and reaches as far as this frame's travel at base
            // speed.
            Vector3 ts = transform.position + transform.forward * radius;
            if (Physics.SphereCast(ts, radius, transform.forward, out hit, speed * Time.deltaTime, AIPilot.hullGroundLayerMask))
            {
                // Snaps to the hit point before calling Hit, so the explosion is placed there.
                transform.position = hit.point;  // next position
                Hit(hit.collider);
            }
        }
        else
        {
            if (torpedo && inWater)
                vSpeed.y = 0;
            float vSpeedMagnitude = vSpeed.magnitude;
            // The ray reaches twice this frame's travel, so 200 units per second at 0.02 seconds
            // checks 8 units for a 4-unit step.
            if (Physics.Raycast(transform.position, vSpeed / vSpeedMagnitude, out hit, vSpeedMagnitude * 2f * Time.deltaTime, AIPilot.hullGroundLayerMask))
            {
                transform.position = hit.point;  // next position
                // Ignores the launching plane's own collider.
                if (hit.collider.gameObject != myPlane)
                {
                    Hit(hit.collider);
                }
            }
            else
            {
                // With no hit, sinking below -3 counts as hitting nothing, so a water or ground
                // effect is chosen.
                if (transform.position.y < -3)
                {
                    Hit(null);
                }
            }
        }
        // Movement is applied after the hit checks, even on a frame where the missile was just
        // hidden.
        transform.position += vSpeed * Time.deltaTime;
    }
    public bool MoveTorpedo()
    {
        // Ground height is sampled at most twice a second.
        float gh = GetGroundH();
        Vector3 pos = Vector3.zero;
        if (inWater == false)
        {
            // Before entering the water, a torpedo falls at 98 units per second squared.
            vSpeed.y -= Time.deltaTime * 98;
            // Where no ground lies beneath, the height reads 0, so water entry happens on dropping
            // below y 0.
            if (transform.position.y < gh)
            {
                if (smoke != null)
                    smoke.SetActive(true);
                pos = transform.position;
                // On entry the torpedo snaps to the surface, loses its pitch, runs forward at full
                // speed and gets 90 seconds to live.
                pos.y = 0f;
                transform.position = pos;
                Vector3 euler = transform.localEulerAngles;
                euler.x = 0f;
                transform.localEulerAngles = euler;
                vSpeed = transform.forward * speed;
                inWater = true;
                time = Time.time + 90;
            }
        }
        if (inWater)
        {
            // Ground higher than 1 unit under a running torpedo counts as shore: the torpedo
            // explodes there and is hidden.
            if (gh > 1f)
            {
                pos = transform.position;
                pos.y = gh;
                transform.position = pos;
                Bum(null, null);
                Hide();
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Cache of the last ground height and the time it was sampled.
    /// </summary>
    float lastGetH, lastGetHTime;
    public float GetGroundH()
    {
        if (transform == null) return 0;
        if (Time.time - lastGetHTime < 0.5f)
        {
            return lastGetH;
        }
        lastGetHTime = Time.time;
        Vector3 p = transform.position;
        // Casts down 2000 units from height 2000 against ground layers only; a miss yields 0.
        p.y = 2000;
        RaycastHit hitInfo = new RaycastHit();
        if (Physics.Raycast(p, -Vector3.up, out hitInfo, 2000f, AIPilot.groundLayerMask))
        {
            lastGetH = hitInfo.point.y;
            return lastGetH;
        }
        lastGetH = 0;
        return 0;
    }
}
