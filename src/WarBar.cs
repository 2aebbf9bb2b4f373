/*
 * Holds bar sprites with their colours; it has no behaviour.
 */
using UnityEngine;

public class WarBar : MonoBehaviour {
	public PackedSprite[] bars;
	public Color[] colors;
}
