/*
 * On enable, places the object speed*delay ahead on local z (140 with the defaults) and shows it.
 * Each frame it slides back toward its parent, and its renderer hides once z falls below 38.
 */
using UnityEngine;

public class FakeMissile : MonoBehaviour {
	private Renderer r;
	
	public float speed = 700;
	public float delay = 0.2f;
	public void Awake() {
		r = GetComponent<Renderer>();
	}
	public void OnEnable() {
		transform.localPosition = new Vector3(0, 0, speed*delay);
		r.enabled = true;
	}
	public void Update () {
		Vector3 p = transform.localPosition;
		p.z -= speed*Time.deltaTime;
		transform.localPosition = p;
		
		if(transform.localPosition.z < 38) {
			r.enabled = false;
		}
	}
}
