/*
 * When the object moves more than 100 units in one frame (squared distance above 10,000), every
 * live particle of each listed system is shifted by the same offset, so the particles keep their
 * place relative to the object.
 */
using UnityEngine;

public class ParticleMover : MonoBehaviour {
	public ParticleSystem[] particle;

	private Vector3 lastPos;

	public ParticleSystem.Particle[] m_Particles;

	public void Awake() {
		lastPos = transform.position;
	}

	public void LateUpdate () {
		Vector3 delta = transform.position - lastPos;
		if (delta.sqrMagnitude > 10000) {
			foreach(ParticleSystem ps in particle) {
				MoveParticles (ps, delta);            
			}
		}

		lastPos = transform.position;
	}

	public void MoveParticles(ParticleSystem m_System, Vector3 offset) {
		// One buffer serves all systems and is regrown only when a system's maxParticles exceeds
		// its length.
		if (m_Particles == null || m_Particles.Length < m_System.main.maxParticles)
			m_Particles = new ParticleSystem.Particle[m_System.main.maxParticles];

		int numAlive = m_System.GetParticles (m_Particles);
		for (int i = 0; i < numAlive; i++) {
			m_Particles [i].position += offset;
		}
		m_System.SetParticles (m_Particles, numAlive);
	}
}
