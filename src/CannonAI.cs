/*
 * Aims and fires a Cannon at enemy hulls. FindTarget fills an empty target slot with the nearest
 * enemy of the allowed kind every 1.1 s. AttackTarget, run from Update, drops targets that are too
 * far away or below the turret and otherwise turns the turret and barrel and fires once aligned.
 * Flak turrets also run Flak, which places flak bursts near high air targets; the static
 * lastFlakTime is shared by every instance and spaces bursts at least 0.1 s apart.
 */
using UnityEngine;
using System.Collections;

public class CannonAI : MonoBehaviour
{
	public Transform turret;
	public Transform barrel;
    public Cannon cannon;

    public float rSpeed = 180;
    public float maxElevation = 45;

    public bool airTargets = true;
    public bool groundTargets = true;

    public Hull target;
    public Hull targetFlak;

    public bool flak;

    private float elevation = 0;

    private Hull hull;

    public bool moveBarrel = true;

    private static float lastFlakTime = 0;

	public void Awake()
	{
		hull = Hull.Get(transform);
        if(turret == null)
        {
            turret = transform;
        }
        if(cannon == null)
        {
            cannon = GetComponent<Cannon>();
        }
        // Parents the cannon's barrel transforms under the aimed barrel so they follow its
        // elevation.
        cannon.ParentBarrel(barrel);

        StartCoroutine(FindTarget());
        if(flak)
        {
            StartCoroutine(Flak());
        }

        // This overrides the Cannon's own delay: 0.2 s for a moving barrel and 0.3 s for a fixed
        // one.
        if(moveBarrel)
        {
            cannon.shootDelay = .2f;
        }
        else
        {
            cannon.shootDelay = .3f;
        }
	}

    /// <summary>
    /// This is a static value shared by all instances. Every Start rewrites it after 5 s from the
    /// cloud cover: above 30 gives 130, otherwise 170.
    /// </summary>
    public static int flakHitDist = 150;
    public IEnumerator Start()
    {
        if(Player.IsInBase())
        {
            // Disabling stops Update and therefore attacks, but the coroutines started in Awake
            // keep running.
            enabled = false;
        }

        yield return new WaitForSeconds(5);
        if(Weather.clouds > 30)
        {
            flakHitDist = 130;
        }
        else
        {
            flakHitDist = 170;
        }
    }

    public IEnumerator FindTarget()
    {
        // A random start delay spreads the searches of many cannons across frames.
        yield return new WaitForSeconds(Random.Range(0.0f, 3.0f));//set iterator randomly
        while(true)
        {
            if(target == null && !PlaneSteering.IsAICannonControlledByPlayer(this))
            {
                if(airTargets && groundTargets)
                {
                    target = HullManager.GetNearestEnemyHull(hull);
                }
                else if(airTargets)
                {
                    target = HullManager.GetNearestEnemyAirHull(hull);
                    // Only the air-only mode fills targetFlak, so Flak has a target only on such
                    // cannons.
                    targetFlak = target;
                }
                else if(groundTargets)
                {
                    target = HullManager.GetNearestEnemyGroundHull(hull);
                }
            }
            yield return new WaitForSeconds(1.1f);
        }
    }

    public IEnumerator Flak()
    {
        UnityEngine.Transform t;
        while(true)
        {
            if(lastFlakTime < Time.time && targetFlak != null)
            {
                if(targetFlak.transform.position.y > 250)
                {
                    t = targetFlak.transform;

                    // Bursts are spawned only for targets above a height of 250 and within 1250
                    // units.
                    if((t.position - turret.position).sqrMagnitude < 1250 * 1250)
                    {
                        lastFlakTime = Time.time + 0.1f;


                        // The burst lands 200 units ahead of the target plus up to 90 of random
                        // offset. The hit is judged 0.4 s later against the target's new position,
                        // so it counts only if the target has flown into it.
                        FX_Effect ef = FX_Manager.Get(eFX.flakExplosion, t.position + t.forward * 200 + Random.insideUnitSphere * 90, Vector3.zero);
                        ef.transform.LookAt(transform);

                        yield return new WaitForSeconds(0.4f);


                        if(targetFlak != null && ef != null)
                        {
                            if((ef.transform.position - targetFlak.transform.position).magnitude < flakHitDist)
                            {
                                // Damage is 1 plus the target's own flakAdd.
                                targetFlak.SendMessage("HitNoArmor", 1 + targetFlak.flakAdd);
                            }
                        }
                    }
                }
            }
            yield return new WaitForSeconds(Random.Range(1.0f, 3.0f));
        }
    }

    //attack target
    public void Update()
    {
        if(hull == null || !hull.IsAlive())
        {
            return;
        }

        if(target != null)
        {
            AttackTarget();
        }
    }

    public void AttackTarget()
    {
        // A fixed barrel checks alignment only while the cannon is ready to fire.
        if(!moveBarrel && !cannon.CanShoot())
        {
            return;
        }

        if(PlaneSteering.IsAICannonControlledByPlayer(this))
        {
            target = null;
            return;
        }

        // vector from turret to target
        Vector3 v = target.transform.position - turret.position;
        float d = v.magnitude;

        //too far
        if(d > 500)
        {
            target = null;
            return;
        }

        v /= d;

        // Targets below the turret's horizontal plane are dropped.
        if(Vector3.Dot(v, turret.up) < 0)
        {
            target = null;
            return;
        }

        //far
        float dot = Vector3.Dot(v, barrel.forward);
        if(!moveBarrel)
        {
            if(dot > .8f)
            {
                cannon.Shoot(target.transform.position);
            }
            return;
        }

        // A flak turret with a moving barrel aims here but never fires.
        if(dot > .92f && !flak)
        {
            cannon.Shoot(target.transform.position);
        }

        float step = rSpeed * Time.deltaTime;

        // The yaw per frame scales with the target's sideways component, so turning slows as the
        // turret lines up.
        turret.Rotate(0, Vector3.Dot(v, turret.right) * step, 0);

        // Negative x pitches the barrel up, so it can rise by up to maxElevation and tilt down by
        // at most 1 degree.
        elevation = Mathf.Clamp(elevation - step * Vector3.Dot(v, barrel.up), -maxElevation, 1);

        Vector3 rot = barrel.localEulerAngles;
        rot.x = elevation;
        barrel.localEulerAngles = rot;
    }

    public float ClampAngle(float a)
    {
        // Maps angles above 180 into the negative range, for example 350 to -10.
        return a > 180? a -= 360 : a;
    }
}
