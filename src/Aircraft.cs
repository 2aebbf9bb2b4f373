/*
 * Aircraft state: a long timer and its smoke particle systems.
 */
using UnityEngine;

public class Aircraft : MonoBehaviour {
	public float timerLong;
	public ParticleSystem[] smoke;
}
