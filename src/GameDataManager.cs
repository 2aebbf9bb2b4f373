/*
 * Shared game settings and battle state. Most fields are static, so any code reads and writes them
 * without an instance: player navy, game modes, wind, the current projectile, camera follow and
 * turn flags. Each instance has only its option flags and a tonnage tally.
 */
using UnityEngine;

public class GameDataManager : MonoBehaviour {

	public bool[] optionsSettings = new bool[14];
	public int tonnageTally;

	public static int playerNavy;
	public static bool missionMode;
	public static bool chainMode;
	public static int ActiveShip;
	public static Vessel[] enemyvesselsonlevel;
	public static bool rnLion;
	public static bool kmH39;
	public static float windX;
	public static float windY;
	public static bool windOnShells;
	public static float currentvolume = 1f;
	public static GameObject currentProjectile;
	public static int currentProjectileType;
	public static bool HUDActive;
	public static float smokeAngle;
	public static bool followIJN;
	public static bool followIJNAutoRotate;
	public static ManualCameraZoom manualcamerazoom;
	public static bool ActionDone;
	public static bool PlayersTurn;
}
