/*
 * At start, keeps the object only if the player's nation is in the list, dropping just this
 * component; an empty list destroys the object.
 */
using UnityEngine;

public class DeleteIfNotNations : MonoBehaviour {
	public eNation []nations;
	public void Start() {
		foreach(eNation n in nations) {
			if(Player.GetNation() == (int)n) {
				Destroy(this);
				return;
			}
		}
		Destroy(gameObject);
	}
}
