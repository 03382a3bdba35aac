/*
 * Sinks its object with a rising speed and a slow roll, then destroys it once it is below y = -50.
 */
using UnityEngine;
using System.Collections;

public class SinkingShip : MonoBehaviour
{
	public void Start()
	{
		StartCoroutine(Sink());
	}

	public System.Collections.IEnumerator Sink()
	{
		float sinkSpeed = 0.0f;

		while (transform.position.y > -50f)
		{
			// The sink speed grows by 0.1 per second, so after 10 seconds the object falls about 1
			// unit per second.
			sinkSpeed += Time.deltaTime * 0.1f;
			Vector3 pos = transform.position;
			pos.y -= sinkSpeed * Time.deltaTime;
			transform.position = pos;

			transform.Rotate(Time.deltaTime, 0, Time.deltaTime * 5f);

			yield return null;
		}

		Destroy(gameObject);
	}
}
