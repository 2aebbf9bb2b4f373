/*
 * Keeps a gun's shot record and the aim of its latest shot.
 */
using UnityEngine;

public class GunSource : MonoBehaviour {
	public Vector4[] shotHistory;
	public Vector4[] positionHistory;
	public int shotsfired;
	public Vector2 lastShotXY;
	public Vector3 lastShotSolution;
}
