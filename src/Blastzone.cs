/*
 * Blast volume of a projectile; Start takes its SphereCollider, shrinks it to radius 0.01 and
 * clears expand.
 */
using UnityEngine;

public class Blastzone : MonoBehaviour {

	public bool expand;
	public SphereCollider collisionvolume;
	public bool superstructurehit;
	public bool bouyancyhit;
	public bool damagedealt;
	public bool decalApplied;

	public void Start()
	{
		collisionvolume = GetComponent<SphereCollider>();
		collisionvolume.radius = 0.01f;
		expand = false;
	}
}
