/*
 * Combat counters: lit star shells, and torpedoes done against those in water.
 */
using UnityEngine;

public class CombatAI : MonoBehaviour {
	public StarShell[] starshells = new StarShell[0];
	public int torpsDone;
	public int totalTorpsinWater;
}
