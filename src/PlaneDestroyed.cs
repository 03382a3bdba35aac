using UnityEngine;

/// <summary>
/// A plane's wreck: an inactive child of the plane prefab that, when the plane is shot down, is
/// let loose with the plane's speed and falls until it is below the water line.
/// </summary>
public class PlaneDestroyed : MonoBehaviour
{
	private Vector3 velocity;

	/// <summary>
	/// False when the plane has no wreck; then the plane itself falls.
	/// </summary>
	public static bool SetupWreck(PlaneBody p)
	{
		PlaneDestroyed wreck = p.GetComponentInChildren<PlaneDestroyed>(true);
		if (wreck == null) return false;
		wreck.transform.parent = null;
		wreck.velocity = p.speed * p.transform.forward;
		wreck.gameObject.SetActive(true);
		return true;
	}

	public void Update()
	{
		velocity.y -= 9.81f * Time.deltaTime;
		transform.position += velocity * Time.deltaTime;
		if (transform.position.y < 0) Destroy(gameObject);
	}
}
