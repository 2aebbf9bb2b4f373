/*
 * Roster row for action reports: allied and axis point texts.
 */
using UnityEngine;

public class ActionReportRosterObject : MonoBehaviour {
	public SpriteText statusPointsAllies;
	public SpriteText statusPointsAxis;
}
