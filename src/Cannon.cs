/*
 * Fires missiles in rate-limited bursts and tracks heat. The time field is the earliest moment of
 * the next shot: each shot pushes it one shootDelay ahead, and the shot that completes a series
 * pushes it eight delays ahead. The CoolDown coroutine lowers the shot count while firing has
 * paused and recomputes temperature as shots/shotsInSeries. SingleShoot spawns the missile and
 * shows barrel 0 briefly as a flash.
 */
using UnityEngine;
using System.Collections;

public class Cannon : MonoBehaviour
{
    //info
    public eMissile missileType;
    public float shootDelay = .8f;
    public int shotsInSeries = 3;
    public int barrelsCount = 2;
    public Transform[] barrel;

    private int shots = 0;
    private float time = 0;
    private float audioTime = -1;
    private float audioDist = 400;
    private AudioSource audios;
    private Hull hull;
    private Transform target;

    private float temperature;

    public void Awake()
    {
        hull = Hull.Get(transform);
        foreach(Transform b in barrel)
        {
            b.gameObject.SetActive(false);
        }

        //auto add barrel if null
        if(barrel.Length < 1)
        {
            barrel = new Transform[1];
            barrel[0] = transform;
        }

        //add script to barrels
        foreach(Transform b in barrel)
        {
            // Every barrel, including the fallback, gets BarrelFireRotator and starts hidden. A
            // barrel is shown only during a shot.
            b.gameObject.AddComponent<BarrelFireRotator>();
            b.gameObject.SetActive(false);
        }

        // The first shot is allowed one shootDelay after Awake.
        time = Time.time + shootDelay;

        StartCoroutine(CoolDown());
    }

    public void OnEnable()
    {
        foreach(Transform b in barrel)
        {
            b.gameObject.SetActive(false);
        }
    }

    public Hull GetHull()
    {
        return hull;
    }

    public void ParentBarrel(Transform t)
    {
        foreach(Transform t2 in barrel)
        {
            t2.parent = t;
        }
    }

    public float GetTemperature()
    {
        return temperature;
    }

    public IEnumerator CoolDown()
    {
        yield return new WaitForSeconds(1);
        while(true)
        {
            if(shots > 0)
            {
                // The count drops only once time plus one delay has passed, which is about two
                // delays after the last shot, and then by one per delay.
                if(time + shootDelay < Time.time)
                {
                    shots--;
                }
            }
            temperature = shots * 1.0f / shotsInSeries;
            yield return new WaitForSeconds(shootDelay);
        }
    }

    public void Start()
    {
        audios = GetComponent<AudioSource>();
    }

    public void SetTarget(Transform t)
    {
        target = t;
    }

    public bool Shoot()
    {
        // A y of -100 means no aim point. SingleShoot aims at vTarget only when its y is above -10
        // and otherwise fires along the barrel.
        return Shoot(new Vector3(0, -100, 0));
    }

    //cooldown
    public bool CanShoot()
    {
        return time < Time.time;
    }

    public bool Shoot(Vector3 vTarget)
    {
        if(time > Time.time)//not shoot
        {
            return false;
        }

        //can shoot
        if(shots + 1 >= shotsInSeries)
        {
            temperature = 1;
            time = Time.time + shootDelay * 8;
        }
        else
        {
            time = Time.time + shootDelay;
            temperature = shots * 1.0f / shotsInSeries;
        }

        //far camera shhot
        if((PlaneCamera.t.position - transform.position).sqrMagnitude > 2250000)//1500m
        {
            // The cooldown set above is still spent, but no missile spawns.
            return false;
        }

        //shoot
        shots = Mathf.Min(shots + 1, shotsInSeries);
        StartCoroutine(SingleShoot(vTarget));
        // SingleShoot reads target before its first yield, so the missile still gets it even
        // though it is cleared here.
        target = null;

        //audio
        if((transform.position - PlaneSteering.Pos()).sqrMagnitude < audioDist * audioDist)
        {
            if(audios != null)
            {
                float v = MUI_data.GetFloat(eSlider.missileVolume);
                // At a volume of 0.1 or less the shot plays no sound.
                if(v > .1f)
                {
                    // Each audible shot keeps the sound alive for 0.2 s more. Update stops it once
                    // that time has passed.
                    audioTime = Time.time + 0.2f;
                    audios.volume = v;
                    if(!audios.isPlaying)
                    {
                        audios.Play();
                    }
                }
            }
        }

        return true;
    }

    public bool ShootBack(Vector3 vTarget)
    {
        // Clearing target first means the missile gets no target to follow.
        target = null;
        return Shoot(vTarget);
    }

    public IEnumerator SingleShoot(Vector3 vTarget)
    {
        barrel[0].gameObject.SetActive(true);

        Missile m = MissileManager.Get(missileType);
        if(m != null)
        {
            Transform t = barrel[0];
            Quaternion q;
            if(vTarget.y > -10)
            {
                q = Quaternion.LookRotation(vTarget - t.position, t.up);
            }
            else
            {
                q = t.rotation;
            }
            m.Setup(t.position, q, Vector3.zero, hull.party);
            // The missile starts 7 to 10 units ahead of the muzzle.
            m.transform.position += m.transform.forward * (7f + Random.Range(0f, 3f));

            if(target != null)
            {
                m.SetTarget(target);
            }
        }

        yield return new WaitForSeconds(0.07f);
        barrel[0].gameObject.SetActive(false);
    }

    public void Update()
    {
        if(audioTime > Time.time)
        {
            return;
        }

        if(audios != null)
        {
            if(audios.isPlaying)
            {
                audios.Stop();
            }
        }
    }
}
