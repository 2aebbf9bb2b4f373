/*
 * Holds one flag for each torpedo slot, marking it used.
 */
using UnityEngine;

public class TorpedoSource : MonoBehaviour {
	public bool[] torpedoSlotsUsed;
}
