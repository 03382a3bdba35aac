/*
 * Pooled one-shot effect: hidden from Awake, Show places and activates it, restarts its particles,
 * plays a possibly delayed sound and hides it after lifeTime seconds. While active, Update drifts
 * it with a decaying speed or pins it to a followed transform.
 */
using UnityEngine;
using System.Collections;

public class FX_Effect : MonoBehaviour {
	public eSoundFX sound;
	public float soundDelay;
	public float lifeTime = 2;
	public ParticleSystem[] particle;
	Vector3 speed;
	public bool useSpeed;
	Transform follow;
	Vector3 offset;
	public void Awake () {
		this.gameObject.SetActive (false);
	}
	public bool Hidden () {
		return !this.gameObject.activeSelf;
	}
	public void Update () {
		if (useSpeed) {
			transform.position += speed * Time.deltaTime;
			speed = Vector3.Lerp (speed, Vector3.zero, Time.deltaTime * 2);
		}
		if (follow != null) {
			transform.position = follow.position + offset;
		}
	}
	public void Show (Vector3 pos, Vector3 sp) {
		// Small speeds don't move it: (0.5, 0, 0) has squared length 0.25, so useSpeed is false.
		useSpeed = sp.sqrMagnitude > 1;
		speed = sp;
		follow = null;
		this.transform.position = pos;
		// Activation must precede StartCoroutine, which Unity rejects on inactive objects.
		gameObject.SetActive (true);
		StartCoroutine (PlaySound ());
		foreach (var curParticle in particle) {
			curParticle.time = 0;
			curParticle.Play ();
		}
		StartCoroutine (HideAfterLifeTime ());
	}
	IEnumerator HideAfterLifeTime () {
		yield return new WaitForSeconds (lifeTime);
		Hide ();
	}
	public IEnumerator PlaySound () {
		if (soundDelay > 0) {
			yield return new WaitForSeconds (soundDelay);
		}
		SoundManager.Play (sound, this.gameObject);
	}
	public void Hide () {
		follow = null;
		if (gameObject == null) {
			return;
		}
		gameObject.SetActive (false);
	}
	public void Follow (Transform t) {
		follow = t;
		// Call this after Show, which clears follow; the offset keeps the effect's current gap to
		// the target.
		offset = transform.position - follow.position;
	}
}
