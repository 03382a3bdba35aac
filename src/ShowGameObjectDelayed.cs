/*
 * Activates every object in objectToShow once, delayInSeconds after start, waiting in a coroutine
 * rather than blocking.
 */
using UnityEngine;
using System.Collections;

public class ShowGameObjectDelayed : MonoBehaviour
{
	public GameObject[] objectToShow;
	public int delayInSeconds = 3;

	System.Collections.IEnumerator Start()
	{
		yield return new WaitForSeconds(delayInSeconds);

		for (int i = 0; i < objectToShow.Length; i++)
			objectToShow[i].SetActive(true);
	}
}
