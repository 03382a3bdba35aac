/*
 * Drives a ship's wake particle effects from the ship's speed. Start waits a frame, then looks up
 * the Hull and the parent Ship. Without a Ship it destroys the effect; otherwise it builds the
 * left side by mirroring the right and rightEnd systems, then starts Idle. Idle runs every frame,
 * scaling emission by speed and aligning particle rotation with the heading. Destroyed detaches
 * the effect, stops all emission and removes it after 25 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Killwater : MonoBehaviour
{
    /// <summary>
    /// Multiplies emission for the side and centre systems; the bow systems use a fixed factor of 2
    /// instead.
    /// </summary>
    public float                rate = 0.1f;
    
    // particle systems
    public ParticleSystem       bowRight;
    public ParticleSystem       bowLeft;
    public ParticleSystem       center;
    public ParticleSystem       right;
    public ParticleSystem       rightEnd;
    /// <summary>
    /// These exist only when right or rightEnd was set, which is why every use of them sits behind
    /// a check on the right-side field.
    /// </summary>
    private ParticleSystem      left;   // symmetrically filled by Start
    private ParticleSystem      leftEnd;

    private Ship                ship;
    private Hull                hull;


    public IEnumerator Start()
    {
        yield return null;  // wait for Ship to boot

        hull = Hull.Get(transform);
        hull.SetDestroyCallback(gameObject);

        ship = transform.parent.GetComponent<Ship>();

        Vector3 pos = Vector3.zero;
        GameObject g = null;

        // Without a parent Ship, the effect removes itself and Idle never starts.
        if (ship == null) 
            Destroy(gameObject);
        
        else
        {
            if (right != null)
            {
                g = (GameObject) Instantiate(right.gameObject, right.transform.position, right.transform.rotation);
                g.transform.parent = transform;

                // The copy keeps the original's placement; negating its local X mirrors it to the
                // other side, and negating the start speed sends its particles out toward that
                // side.
                pos = g.transform.localPosition;
                pos.x *= -1;
                g.transform.localPosition = pos;

                left = g.GetComponent<ParticleSystem>();
                var main = left.main;
                main.startSpeedMultiplier *= -1;
            }

            if (rightEnd != null)
            {
                g = (GameObject) Instantiate(rightEnd.gameObject, rightEnd.transform.position, rightEnd.transform.rotation);
                g.transform.parent = transform;

                pos = g.transform.localPosition;
                pos.x *= -1;
                g.transform.localPosition = pos;
                
                leftEnd = g.GetComponent<ParticleSystem>();
                var main = leftEnd.main;
                main.startSpeedMultiplier *= -1;
            }
            
            StartCoroutine(Idle());
        }
    }


    public IEnumerator Idle()
    {
        while (true)
        {
            // Set rotation along the ship for all 4 sides
            // *******************************************
            
            float shipSpeed;
            
            // After Destroyed clears ship, speed 0 keeps every rate at 0 while this loop keeps
            // running.
            if (ship != null) 
                shipSpeed = ship.GetSpeed();
            else
                shipSpeed = 0;  // ship is destroyed
            
            float rateMul;  // emission rate multiplier
            
            // Below 0.4 the wake is off; above that, emission scales linearly with speed, so speed
            // 10 with rate 0.1 gives 1 particle per second on the sides and centre and 20 on each
            // bow.
            if (shipSpeed < 0.4f) rateMul = 0;
            else rateMul = shipSpeed;
            
            // The heading in radians; the mirrored left systems get it plus pi, a half turn.
            float rot = Mathf.Deg2Rad * transform.eulerAngles.y;
            
            if (right != null)
            {
                var main = right.main;
                main.startRotation = rot;
                
                main = left.main;
                main.startRotation = rot + Mathf.PI;
                
                var emission = right.emission;
                emission.rateOverTime = rateMul * rate;
                
                emission = left.emission;
                emission.rateOverTime = rateMul * rate;
            }

            if (rightEnd != null) 
            {
                var main = rightEnd.main;
                main.startRotation = rot;

                main = leftEnd.main;
                main.startRotation = rot + Mathf.PI;
                
                var emission = rightEnd.emission;
                emission.rateOverTime = rateMul * rate;
                
                emission = leftEnd.emission;
                emission.rateOverTime = rateMul * rate;
            }

            var cemission = center.emission;
            cemission.rateOverTime = rateMul * rate;

            var bremission = bowRight.emission;
            bremission.rateOverTime = rateMul * 2;

            var blemission = bowLeft.emission;
            blemission.rateOverTime = rateMul * 2;

            yield return null;
        }
    }


    public void Destroyed()
    {
        // Detaching keeps the effect where it is when the parent goes; with emission at 0,
        // particles already out stay visible until the object is removed 25 seconds later.
        transform.parent = null;
        ship = null;
        hull = null;
        
        if (right != null) 
        {
            var emission = right.emission;
            emission.rateOverTime = 0;
            
            emission = left.emission;
            emission.rateOverTime = 0;
        }
        
        if (rightEnd != null) 
        {
            var emission = rightEnd.emission;
            emission.rateOverTime = 0;
            
            emission = leftEnd.emission;
            emission.rateOverTime = 0;
        }
        
        var cemission = center.emission;
        cemission.rateOverTime = 0;

        var bremission = bowRight.emission;
        bremission.rateOverTime = 0;

        var blemission = bowLeft.emission;
        blemission.rateOverTime = 0;

        Destroy(gameObject, 25);
    }
}
