/*
 * Destroys the object on wake when the player's nation differs; the component always removes
 * itself.
 */
using UnityEngine;

public class DeleteIfNotNation : MonoBehaviour {
	public eNation nation;
	public void Awake () {
		if(Player.GetNation() != (int)nation) {
			Destroy(gameObject);
		}
		Destroy(this);
	}
}
