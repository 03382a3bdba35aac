/*
 * On each enable, keeps the renderer and collider on only when the player's nation matches an
 * entry in nations; an empty list hides them.
 */
using UnityEngine;

public class ShowWhenNation : MonoBehaviour
{
	public eNation[] nations;

	public void OnEnable()
	{
		Renderer r = GetComponent<Renderer>();		
		Collider c = GetComponent<Collider>();

		if (r != null)
			r.enabled = true;

		if (c != null)
			c.enabled = true;

		foreach (eNation n in nations)
			if (Player.GetNation() == (int)n)
				return;

		if (r != null)
			r.enabled = false;
		
		if (c != null)
			c.enabled = false;
	}
}
