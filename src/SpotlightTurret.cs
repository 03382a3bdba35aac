/*
 * Sweeps a spotlight at random: the turret turns at a random yaw speed and the barrel rocks up and
 * down within a pitch band. Both speeds are re-rolled every 5 to 14 seconds.
 */
using UnityEngine;

public class SpotlightTurret : MonoBehaviour 
{
	public Transform turret;
	public Transform barrel;

	Vector3 speedX;
	Vector3 speedY;
	float time = 0.0f;
	float dir = 1.0f;

	void Start()
	{
		// Integer Random.Range excludes its upper bound, so pitch starts between -80 and -41,
		// which reads back as 280 to 319.
		barrel.localEulerAngles = new Vector3(Random.Range(-80, -40), 0, 0);
		turret.localEulerAngles = new Vector3(0, Random.Range(0, 360), 0);

		time = Time.time - 1.0f;		
		speedX = Vector3.zero;
		speedY = Vector3.zero;
	}

	void Update()
	{
		if (time < Time.time)
		{
			time = Time.time + Random.Range(5, 15);

			speedY.y = Random.Range(-50, 50);
			speedX.x = Random.Range(1, 5);
		}

		// The direction flips below 290 and above 320, keeping the barrel rocking near that band.
		if (dir < 0 && barrel.localEulerAngles.x < 290)	
			dir = 1;
		else
		if (dir > 0 && barrel.localEulerAngles.x > 320)		
			dir = -1;

		barrel.localEulerAngles += speedX * Time.deltaTime * dir;
		turret.localEulerAngles += speedY * Time.deltaTime;
	}
}
