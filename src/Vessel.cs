/*
 * Ties a ship's database entry to its UI and weapon sources.
 */
using UnityEngine;

public class Vessel : MonoBehaviour {
	public DatabaseShipData shipData;
	public UIFunctions uifunctions;
	public GunSource gunSource;
	public GunSource secondaryGunSource;
	public TorpedoSource torpedoSource;
}
