/*
 * Manages the player's chain between missions: counts the roster rows picked for it, releases
 * yellow-marked port ships by clearing their entries in the campaign's fleet arrays, and shows or
 * hides the mission screens. Each release pass saves the chain once, after its loop.
 */
using UnityEngine;

public class MissionManager : MonoBehaviour {

	public DynamicCampaign dynamiccampaign;
	public GameObject missionHighlight;
	public GameObject missionGUI;
	public int currentMission;

	// The ships chosen for the chain: blue rows for the Royal Navy, red ones for the Kriegsmarine.
	public int NumberofPlayerChain()
	{
		int chosen = 0;
		foreach ( ShipRosterObject shipRoster in dynamiccampaign.activeRosterObjects ) {
			// The test is an or, so a row counts once even when both of its toggles match.
			if ( shipRoster.shipToggle.Color == dynamiccampaign.colorBlue || shipRoster.shipToggle2.Color == dynamiccampaign.colorRed ) chosen++;
		}
		return chosen;
	}

	public void ReleaseChainRN()
	{
		foreach ( ShipRosterObject shipRoster in dynamiccampaign.activePortRosterObjects ) {
			if ( shipRoster.shipToggle.Color == dynamiccampaign.colorYellow ) ReleaseChainShip(shipRoster.shipIndex);
		}
		dynamiccampaign.uifunctions.database.dynamiccampaigndata.SaveChain();
	}

	public void ReleaseChainKM()
	{
		foreach ( ShipRosterObject shipRoster in dynamiccampaign.activePortRosterObjects ) {
			if ( shipRoster.shipToggle2.Color == dynamiccampaign.colorYellow ) ReleaseChainShip(shipRoster.shipIndex);
		}
		dynamiccampaign.uifunctions.database.dynamiccampaigndata.SaveChain();
	}

	/// <summary>
	/// Clears only these three arrays at this index; the other per-slot arrays that a shipyard buy
	/// fills keep their values.
	/// </summary>
	void ReleaseChainShip( int index )
	{
		dynamiccampaign.playerShipClasses[index] = -1;
		dynamiccampaign.playerShipInstances[index] = -1;
		dynamiccampaign.playerShipLocations[index] = -1;
	}

	public void LeaveMissionShipyard()
	{
		dynamiccampaign.fleetManager.SetActive(false);
		missionGUI.SetActive(true);
	}

	public void GenerateChainData()
	{
		currentMission = 0;
		dynamiccampaign.playerChainScores = new float[40];
	}

	public void InitialiseChain()
	{
		missionGUI.SetActive(true);
		missionHighlight.SetActive(true);
	}
}
