/*
 * Holds one shared colour, opaque white, as a static value.
 */
using UnityEngine;

public class Environment : MonoBehaviour {
	public static Color whiteLevel = new Color(1f, 1f, 1f, 1f);
}
