/*
 * After an optional delay, moves parentObject to this object's position, or moves this object's
 * own parent when none is set. It then destroys this object, so the move happens once.
 */
using UnityEngine;
using System.Collections;

public class ChangeParentPosition : MonoBehaviour
{
    public GameObject parentObject;
    public float delay;

	// Use this for initialization
	public void Start()
    {
        StartCoroutine(StartYielded());
	}

    private IEnumerator StartYielded()
    {
        if(delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        if(parentObject != null)
        {
            parentObject.transform.position = transform.position;
        }
        else
        {
            transform.parent.position = transform.position;
        }

        Destroy(gameObject);
    }
}
