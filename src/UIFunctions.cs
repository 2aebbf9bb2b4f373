/*
 * Drives the shipyard and end-of-level screens through DynamicCampaign, Database and
 * GameDataManager's statics. GameDataManager.ActiveShip is the shared cursor: StepShipClass moves
 * it along the navy's render order, CheckShipDate loads that class into enemyvesselsonlevel[0] and
 * shows when it becomes available, ShipPanelInit prints its figures, and BuyShip spends renown on
 * it. A playerNavy of 1 picks the KM tables, any other value the RN ones.
 */
using UnityEngine;

public class UIFunctions : MonoBehaviour {

	public DynamicCampaign dynamiccampaign;
	public Database database;
	public GameDataManager gamedatamanager;
	public CombatAI combatai;
	public AircraftManager aircraftmanager;
	public MissionManager missionmanager;
	public UIPanelManager panelManager;
	public GameObject campaignSelectScreen;
	public GameObject chainSelectScreen;
	public GameObject pacificmap;
	public GameObject marketingBox;
	public GameObject[] marketingPages;
	public int marketingBoxPageNumber;
	public SpriteText shipname;
	public SpriteText shipPanel;
	public int[] classInstanceStatus;
	public GameObject MainCamera;
	public AudioSource music;
	public AudioClip[] musicTracks;
	public GameObject starshellLight;
	public static float autoNextTimer;

	//End of Level
	public Transform endLevelScreen;
	public UIScrollList actionReportList;
	public ActionReportRosterObject[] actionReportRosterObjects;
	public SpriteText victoryText;
	public SpriteText previousTotal;
	public SpriteText totalPoints;
	public SpriteText earnedPoints;
	public PackedSprite[] victoryStars;

	public void SwitchMusicTrack( int track )
	{
		music.clip = musicTracks[track];
		music.Play();
	}

	public void BackToMain()
	{
		dynamiccampaign.campaignZones.SetActive(false);
		GameDataManager.ActiveShip = 0;
	}

	// The LITE version's end: shows page marketingBoxPageNumber of the marketing box.
	public void MarketingPage()
	{
		// Exactly one page stays active; a page number outside the array hides them all.
		for ( int i = 0; i < marketingPages.Length; i++ ) marketingPages[i].SetActive(i == marketingBoxPageNumber);
	}

	public void InitialiseEndOfLevelAutoResolve()
	{
		actionReportList.ClearList(false);
		foreach ( ActionReportRosterObject row in actionReportRosterObjects ) {
			row.statusPointsAllies.Text = string.Empty;
			row.statusPointsAxis.Text = string.Empty;
			row.gameObject.SetActive(false);
		}
	}

	//End of level screen's continue button: an auto-resolved encounter closes as a retreat does and the turn goes on
	void EndLevelContinue()
	{
		// The flag is cleared before the message goes out, so a repeated press returns here.
		if ( !DynamicCampaign.autoResolve ) return;
		DynamicCampaign.autoResolve = false;
		endLevelScreen.gameObject.SetActive(false);
		dynamiccampaign.SendMessage("RetreatFromEncounter");
	}

	public void ShipPanelInit( DatabaseShipData ship )
	{
		// Example: 35000 tons at 30 knots gives the line "35,000 tons  30 knots"; the #,0 pattern
		// groups thousands with the current culture's separator.
		shipPanel.Text = ship.shipDesignation + "\n" + string.Format("{0:#,0}",ship.displacement) + " tons  " + ship.speed + " knots\n";
		if ( ship.mainGunsNumber > 0 ) shipPanel.Text += ship.mainGunsNumber + " x " + ship.mainGunsCalibre + "in guns\n";
		if ( ship.torpedoNumber > 0 ) shipPanel.Text += ship.torpedoNumber + " torpedo tubes\n";
		if ( ship.numberofAircraft > 0 ) shipPanel.Text += ship.numberofAircraft + " aircraft\n";
	}

	public void CheckShipDate()
	{
		int[] availability = database.rnClassAvailability;
		DatabaseShipData[] ships = database.rnDatabaseShipData;
		if ( GameDataManager.playerNavy == 1 ) {
			availability = database.kmClassAvailability;
			ships = database.kmDatabaseShipData;
		}
		// StepShipClass feeds ShipPanelInit from this entry, so this method must run first.
		GameDataManager.enemyvesselsonlevel[0].shipData = ships[GameDataManager.ActiveShip];
		int turn = availability[GameDataManager.ActiveShip];
		dynamiccampaign.availableDate.Text = string.Empty;
		// Example: a class available from turn 12, seen in turn 10, shows "Available " plus
		// DateCalculator(12); from turn 12 on the text stays empty.
		if ( turn > dynamiccampaign.campaignTurn ) dynamiccampaign.availableDate.Text = "Available " + dynamiccampaign.DateCalculator(turn);
	}

	public void LeaveShipyard()
	{
		MainCamera.camera.enabled = false;
	}

	//Shipyard class browser: steps through the navy's render order
	void NextShipClass()
	{
		StepShipClass(1);
	}

	void PreviousShipClass()
	{
		StepShipClass(-1);
	}

	void StepShipClass( int step )
	{
		int[] order = database.rnRenderOrder;
		if ( GameDataManager.playerNavy == 1 ) order = database.kmRenderOrder;
		// Adding order.Length keeps the dividend non-negative, as C#'s % keeps the sign: with five
		// entries, index 0 stepped by -1 gives (0-1+5)%5 = 4. A class missing from the order has
		// IndexOf -1 and lands on order[0] going forward or order[3] going back.
		int i = (System.Array.IndexOf(order, GameDataManager.ActiveShip) + step + order.Length) % order.Length;
		GameDataManager.ActiveShip = order[i];
		CheckShipDate();
		ShipPanelInit(GameDataManager.enemyvesselsonlevel[0].shipData);
		// Back to 0 before the list is rebuilt; BuyShip adds nextFifty × 50 to the instance
		// number, so instance 7 with nextFifty 2 is stored as 107.
		dynamiccampaign.nextFifty = 0;
		dynamiccampaign.PopulateShipClassInstances();
	}

	//Shipyard buy button: the chosen name joins the fleet in this zone for its displacement in renown,
	//as renown is earned as tons of enemy displacement sunk
	void BuyShip()
	{
		DynamicCampaign dc = dynamiccampaign;
		DatabaseShipData ship = database.rnDatabaseShipData[GameDataManager.ActiveShip];
		int[] availability = database.rnClassAvailability;
		if ( GameDataManager.playerNavy == 1 ) {
			ship = database.kmDatabaseShipData[GameDataManager.ActiveShip];
			availability = database.kmClassAvailability;
		}
		// At most 30 ships in the group, or 20 when options setting 13 is on.
		int limit = 30;
		if ( gamedatamanager.optionsSettings[13] ) limit = 20;
		int slot = dc.GetNextFreeFleetSlot(true);
		// Any failed check shows the error box and returns before renown or any slot array
		// changes: no name, no free slot, a group at the limit, too little renown, or a turn
		// before the class's availability.
		if ( shipname.Text == string.Empty || slot == -1 || dc.GetNumberInGroup(dc.playerShipClasses) >= limit || dc.currentRenown < ship.displacement || dc.campaignTurn < availability[ship.classID] ) {
			dc.dialogueErrorBox.SetActive(true);
			dc.fleetManager.SetActive(false);
			return;
		}
		// The cast drops any fraction: 40,000 renown buying a 35,000-ton class leaves 5,000.
		dc.currentRenown -= (int)ship.displacement;
		dc.playerShipClasses[slot] = ship.classID;
		dc.playerShipInstances[slot] = dc.currentShipInstance + dc.nextFifty * 50;
		dc.playerShipLocations[slot] = dc.currentZone;
		dc.playerShipStatus[slot] = 0;
		dc.playerShipRepairTime[slot] = 0;
		//Not assigned to the fleet: the ship waits in the patrol list, whose ships all count down a turn
		if ( !dc.assignToFleet ) {
			dc.playerShipStatus[slot] = 1;
			dc.playerShipRepairTime[slot] = 1;
		}
		dc.playerShipMoves[slot] = 0;
		dc.playerXP[slot] = 0f;
		dc.playerPrimaryAmmo[slot] = ship.primaryAmmo;
		dc.playerSecondaryAmmo[slot] = ship.secondaryAmmo;
		dc.playerTorpedoAmmo[slot] = ship.torpedoAmmo;
		int[] damage = database.GetRosterShipDamage(slot, "player");
		for ( int j = 0; j < damage.Length; j++ ) damage[j] = 0;
		dc.GenerateShipIndexOrder(GameDataManager.playerNavy);
		dc.SetFleetManagerData();
		dc.renownDisplay.Text = "Renown " + string.Format("{0:#,0}",dc.currentRenown);
		dc.PopulateShipClassInstances();
		dc.buyShipDialogue.SetActive(true);
		dc.fleetManager.SetActive(false);
	}

	public void StarShell( Vector3 position )
	{
		starshellLight.transform.position = position;
	}

	public void SetStarshellLight()
	{
		// The light shows only while the combat AI holds at least one star shell.
		starshellLight.SetActive(combatai.starshells.Length > 0);
	}
}
