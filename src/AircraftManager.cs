/*
 * Per-faction flags marking which aerial torpedo slots are in use.
 */
using UnityEngine;

public class AircraftManager : MonoBehaviour {
	public bool[] alliesAerialTorpsUsed;
	public bool[] axisAerialTorpsUsed;
}
