/*
 * One roster row; shipIndex is the slot it stands for in the campaign's fleet arrays.
 */
using UnityEngine;

public class ShipRosterObject : MonoBehaviour {
	public int shipIndex;
	public UIButton shipToggle;
	public UIButton shipToggle2;
	public SpriteText shipName;
	public SpriteText shipClass;
	public SpriteText shipDamage;
	public SpriteText shipLocation;
	public GameObject portIcon;
}
