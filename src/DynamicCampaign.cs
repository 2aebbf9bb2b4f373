/*
 * Runs the turn-based naval campaign map. Both fleets are held as parallel arrays with one entry
 * per fleet slot, 40 slots each: class, instance, zone, status, repair time and ammo. The class
 * draws them as per-zone map icons and as scroll-list rosters, and advances the war one turn at a
 * time. A saved game goes through Camp0 or Camp3 into LoadCampaign. A new game goes through a Camp
 * method, VerifyCampaign and CampaignVerifyYES into InitialiseCampaign. Each NextTurn moves enemy
 * ships first; CheckZones then either raises one event or encounter and returns early, or the
 * clock, convoys, weather, repairs and enemy purchases advance and the state is saved. Most
 * methods read the static GameDataManager.playerNavy to decide whether navy 0 or navy 1 is the
 * player and which ship database table applies.
 */
using UnityEngine;

public class DynamicCampaign : MonoBehaviour {

	/// <summary>
	/// Hub through which this class reaches the ship database, the save data, the mission manager,
	/// the panel manager and shared UI text; almost every method dereferences it, so it must be
	/// assigned before Start runs.
	/// </summary>
	public UIFunctions uifunctions;
		
	public PortBackdrop portbackdrop;
	public GameObject campaignZones;
	public ShipRosterObject shiprosterobject;
	/// <summary>
	/// Rows of the zone list, the player side of an encounter, or the war-summary list, depending
	/// on which Populate method ran last. Array positions are row numbers; each row's shipIndex
	/// holds the fleet slot, or a class index for convoy merchant rows.
	/// </summary>
	public ShipRosterObject[] activeRosterObjects;
	/// <summary>
	/// Rows of the port list. RepairShips, ReleaseShipsY, SelectAll and SelectNone walk these while
	/// isInPort is true.
	/// </summary>
	public ShipRosterObject[] activePortRosterObjects;
	/// <summary>
	/// Rows of ships in the current port whose status is 1, filled by PopulatePatrolShips; their
	/// toggles use shipToggle2, so ShipToggle flips them between 0 and 1.
	/// </summary>
	public ShipRosterObject[] activePatrolRosterObjects;
	/// <summary>
	/// Enemy side of the current encounter, filled by PopulateCombatEnemyShips; CheckCombatShips
	/// rejects the encounter if this is empty or has null entries.
	/// </summary>
	public ShipRosterObject[] activeCombatRosterObjects;
	/// <summary>
	/// Shipyard instance rows for one page of up to 50 names; entries for instances that are not
	/// offered stay null.
	/// </summary>
	public ShipRosterObject[] activeShipInstancesObjects;
	public UIScrollList playerList;
	public UIScrollList portList;
	public UIScrollList patrolList;
	public UIScrollList classInstanceList;
	public UIScrollList combatEnemyList;
	/// <summary>
	/// Active map layer: 0 ships, 1 weather, 2 convoys, 3 names and ports, 4 ships under repair.
	/// SwitchFilter sets it and SetFilter replays it.
	/// </summary>
	public int currentFilter;
	public GameObject campaignVerify;
	/// <summary>
	/// Which Camp method started the session; VerifyCampaign reads values 4 and 5 to choose the
	/// navy name in its prompt.
	/// </summary>
	public static int campaignPlaying;
	public SpriteText campaignVerifyText;
	/// <summary>
	/// StateNum 0 starts a new game with the 20-ship starting fleet from the database; state 1
	/// starts with an empty fleet, a larger renown stake, and opens the shipyard at once.
	/// </summary>
	public UIStateToggleBtn defaultShips;
	public GameObject warSummaryObject;
	public GameObject sunkListObject;
	public GameObject sunkListSliderObject;
	public SpriteText[] sunkListTexts;
	public SpriteText summaryDate;
	public SpriteText playerNavyLost;
	public SpriteText playerNavyTonnage;
	public SpriteText playerMerchantLost;
	public SpriteText playerMerchantTonnage;
	public SpriteText enemyNavyLost;
	public SpriteText enemyNavyTonnage;
	public SpriteText enemyMerchantLost;
	public SpriteText enemyMerchantTonnage;
	public SpriteText alliesMerchantRate;
	public SpriteText alliesTargetRate;
	public SpriteText summaryRosterNumbers;
	public SpriteText summaryRenown;
	public ShipRosterObject summaryRosterObject;
	public UIScrollList summaryScrollList;
	/// <summary>
	/// Loss tallies. p counters grow when navy-0-side or player ships are sunk, e counters on the
	/// other side. pMerchantTons (player navy 0) or eMerchantTons (player navy 1) feeds
	/// GetCampaignScore and so the war bar.
	/// </summary>
	public int pShipsSunk;
	public int pShipTons;
	public int eShipsSunk;
	public int eShipTons;
	public int pMerchantsSunk;
	public int pMerchantTons;
	public int eMerchantsSunk;
	public int eMerchantTons;
	/// <summary>
	/// Row index of the highlighted ship in the war-summary list; ShipSummaryToggle moves it, and
	/// GotoSummaryShip jumps to that ship's zone.
	/// </summary>
	public int summaryIndex;
	public PackedSprite pSummaryFlag;
	public PackedSprite eSummaryFlag;
	/// <summary>
	/// Set by CheckCampaignOver; once true, NextTurn only shows the marketing box and never
	/// advances the turn.
	/// </summary>
	public bool campaignOver;
	public bool campaignOverChecked;
	public WarBar warbar;

	/// <summary>
	/// Turn numbers at which the ports behind zones 10 and 22 open. CheckZones raises the matching
	/// event on the exact turn, UpdateClock sets hasPort once the turn is passed, and SwitchFilter
	/// shows the port groups from then on.
	/// </summary>
	public int norwayOwned;
	public int franceOwned;
	public GameObject norwayPorts;
	public GameObject francePorts;
	/// <summary>
	/// Three map markers shown on the names layer only when the player is navy 1.
	/// </summary>
	public GameObject[] resupplyVessels;
	/// <summary>
	/// Set by the scripted events on turns 303 and 353 so that each event is shown only once.
	/// </summary>
	public bool hasHedgehogs;
	public bool hasSquid;

	public GameObject zoneInfoPanel;
	public GameObject portInfoPanel;
	public GameObject zoneInfoToolbar;
	public SpriteText zoneInfoName;
	public SpriteText portInfoName;
	public PackedSprite zoneInfoWeather;
	public PackedSprite portInfoWeather;
	public SpriteText zoneInfoTime;
	public SpriteText portInfoTime;
	/// <summary>
	/// Display name per zone. Its Length also sizes the per-zone arrays that CheckZones rebuilds
	/// each call.
	/// </summary>
	public string[] zoneInfoNames;
	public GameObject portButton;
	public Transform map;
	public GameObject filterBar;
	public GameObject zonePortX;
	
	/// <summary>
	/// Several of these colours double as selection state. ShipToggle and RepairShips read a row's
	/// current colour, for example yellow meaning "chosen in port", so changing a colour value
	/// changes behaviour.
	/// </summary>
	public Color32 colorGray;
	public Color32 colorHalfGray;
	public Color32 colorBlue;
	public Color32 colorYellow;
	public Color32 colorRed;
	public Color32 colorGreen;
	public Color32 colorOrange;
	public Color32 colorIconRed;
	public Color32 colorIconBlue;
	public Color32 colorIconGreen;
	
	public UIStateToggleBtn selectToggleButtonZ;
	public UIStateToggleBtn selectToggleButtonP;
	public UIStateToggleBtn selectToggleButtonE;
	
	public SpriteText globalDate;
	
	public UISlider[] xpBars;	
	
	/// <summary>
	/// Damage label per fleet slot: empty, Light, Medium or Heavy. SetDamageNames rebuilds it from
	/// the roster damage totals; GetRepairTime and MoveEnemyOnMap read it.
	/// </summary>
	public string[] playerDamageStatus;
	public string[] enemyDamageStatus;

	//Fleet Data
	public Vector2[] airCover;
	/// <summary>
	/// GenerateWeather clamps values to 0–5 and then may add 2 for snow, so 6 and 7 only appear in
	/// zones where snow was applied.
	/// </summary>
	public int[] zoneWeather; //0- Clear, 1- Overcast, 2- Fog, 3- Light Rain, 4- Rain, 5- Heavy Rain, 6- Storm, 7- Heavy Storm
	/// <summary>
	/// Per zone: the navy index that may use a port there, 2 for a port either navy may use, or -1
	/// for none. ZoneDelegate shows the port button only on a match.
	/// </summary>
	public int[] hasPort;
	/// <summary>
	/// Grid position per zone. DistanceToZone measures along these coordinates, and MoveEnemyOnMap
	/// uses the y value to decide whether a damaged ship heads north-west or north.
	/// </summary>
	public Vector2[] zoneCoordinates;
	public int currentZone;
	/// <summary>
	/// True while a zone's ship list is open; the next click on a neighbouring zone moves every
	/// ship toggled to 1 into that zone.
	/// </summary>
	public bool isNavigating;
	public bool isInPort;
	public bool isCombatEvent;
	/// <summary>
	/// Neighbours of currentZone in the order NW, N, NE, SW, S, SE, with -1 where there is no
	/// neighbour; ZoneDelegate ends navigation if the clicked zone is not in it.
	/// </summary>
	public int[] surroundingZones;

	public SpriteText[] fleetNumber;
	public SpriteText[] patrolNumber;
	public SpriteText[] patrolDisplay;

	public GameObject portErrorBox;
	public GameObject dialogueErrorBox;
	public SpriteText portErrorMessage;
	public GameObject quitCampaignButton;

	//Renown Data
	public int currentRenown;
	public SpriteText renownDisplay;

	//Fleet Manager
	public GameObject fleetManager;
	/// <summary>
	/// Position, within the current page of 50, of the highlighted shipyard instance row.
	/// </summary>
	public int currentShipInstance;
	public UIButton assignFleet;
	public UIButton assignPatrol;
	public bool assignToFleet;
	public static int currentShipToRender;
	public GameObject releaseShipsBox;
	public GameObject buyShipDialogue;
	public GameObject shipyardOnly;
	public GameObject notInCombat;
	public GameObject nextFiftyButton;
	/// <summary>
	/// Page index into class instance lists longer than 50 names; page n covers names n*50 to
	/// n*50+49.
	/// </summary>
	public int nextFifty;
	public SpriteText availableDate;

	//Event Stuff
	public static bool infoMode;
	public GameObject rndEventPage;
	public SpriteText rndEventTitle;
	public SpriteText rndEventDate;
	public SpriteText rndEventText;
	public Material randomEventMaterial;
    public Renderer rndEventRenderer;
    public Renderer infoBackRenderer;
	/// <summary>
	/// Once true, the war-bar target rises from 300,000 to 700,000 and port bombing events use
	/// different backgrounds. LoadCampaign also sets it for any save past turn 217.
	/// </summary>
	public bool pearlHarbour;

	//Combat
	public GameObject combatBox;
	/// <summary>
	/// Number of zones where combat began in the current CheckZones pass.
	/// </summary>
	public int combatZones;
	//Initiative
	public PackedSprite initiativeFlag;
	//Combat Checking
	public int[] playerInZones;
	public int[] enemyInZones;
	/// <summary>
	/// Per zone: 1 while combat is open there, -1 when the combat check was rejected, 0 otherwise.
	/// CloseInfo reads it to close the combat box.
	/// </summary>
	public int[] encounterInZones;
	/// <summary>
	/// Per zone and per turn: 0 not yet checked, -1 no contact, 1 surface contact, 2 submarine
	/// contact, 10 merchant check done. NextTurn clears it once the turn really advances, so each
	/// zone is resolved at most once per turn even though CheckZones runs again after every event.
	/// </summary>
	public int[] encounterInZonesDone;
	/// <summary>
	/// Per zone, what has been seen of the enemy: 1 warships, 2 submarines, 3 both. FilterS reveals
	/// enemy icons from it and SetEnemyDisturbed resets enemy idle counters from it.
	/// </summary>
	public int[] encounterReport;
	/// <summary>
	/// Ensures only one port bombing roll happens per turn.
	/// </summary>
	public bool airchecked;
	public int[] encounterList;
	public GameObject retreatButton;
	public static bool autoResolve;

	//Combat Auto Data
	public int missionTimeindex;
	public SpriteText missionTime;
	public int turnsShadowing;
	/// <summary>
	/// Lets NextTurn move the enemy only once per turn, although NextTurn is entered again after
	/// every event page is closed.
	/// </summary>
	public bool enemyMoved;

	public GameObject activeCombatMenu;
	public GameObject passiveCombatMenu;
	public SpriteText whoAttacked;
	/// <summary>
	/// Whether each side meets the encounter with surface ships (true) or submarines; the
	/// air-attack flags limit each side to one random air attack per turn.
	/// </summary>
	public bool psurface, esurface, pAirAttack, eAirAttack;
	/// <summary>
	/// Convoy merchants added to each side's encounter roster; PopulateZoneShips and
	/// PopulateCombatEnemyShips roll these counts.
	/// </summary>
	public int pConvoyMerchants, eConvoyMerchants;

	//Encounter Vessels
	public DatabaseShipData[] playerEncounterShips;
	public DatabaseShipData[] enemyEncounterShips;
	public int[] playerEncounterIndexes;
	public int[] enemyEncounterIndexes;

	public int[] playerShipClasses; //-1 = Ship does not exist or is retired
	/// <summary>
	/// Index into the class's instancesInClass names; class plus instance identifies the named
	/// ship.
	/// </summary>
	public int[] playerShipInstances; 
	/// <summary>
	/// Record of each sunk warship. ApplyRandomDamage grows these arrays one entry at a time, and
	/// SetClassInstanceAvailability reads them so that sunk names cannot be bought again.
	/// </summary>
	public int[] playerShipClassesSunk;
	public int[] playerShipInstancesSunk;
	/// <summary>
	/// Zone of each slot, or -1 for an empty slot.
	/// </summary>
	public int[] playerShipLocations;
	/// <summary>
	/// Moves made this turn per slot. NextTurn resets it to 0; a ship with a move cannot be
	/// selected again.
	/// </summary>
	public int[] playerShipMoves;
	/// <summary>
	/// Per-slot selection: 0 none, 1 chosen to move or chosen on the patrol list, 2 chosen in port,
	/// -1 locked. Zone and port changes replace it with a new zeroed array.
	/// </summary>
	public int[] playerShipToggles;
	//0 zone, 1 port, 2 activeCombat, 3 passiveCombat
	public int[] playerShipStatus;
	/// <summary>
	/// Per-zone count of status-1 ships, rebuilt by FilterR for the repair layer.
	/// </summary>
	public int[] playershipsInZone;
	public int[] playerWarshipsInZone;
	public int[] playerSubmarinesInZone;
	/// <summary>
	/// Turns left in port while positive. When the count reaches 0 NextTurn stores -campaignTurn
	/// instead, so any value below 1 means the ship is available.
	/// </summary>
	public int[] playerShipRepairTime;
	/// <summary>
	/// Fleet slots in display order, grouped by designation and then by name, with -1 padding after
	/// the last ship. GenerateShipIndexOrder builds it and every roster list walks it.
	/// </summary>
	public int[] playerIndexOrder;
	//Encounter temporary Ammo Counter
	public int[] playerPrimaryAmmo;
	public int[] playerSecondaryAmmo;
	public int[] playerTorpedoAmmo;
	//XP
	public float[] playerXP;
	public float[] playerChainScores;
	
	public int[] enemyShipClasses; //-1 = Ship does not exist or is retired
	public int[] enemyShipInstances; 
	public int[] enemyShipClassesSunk;
	public int[] enemyShipInstancesSunk;
	public int[] enemyShipLocations;
	//0 zone, 1 port, 2 activeCombat, 3 passiveCombat
	public int[] enemyShipStatus;
	public int[] enemyWarshipsInZone;
	public int[] enemySubmarinesInZone;
	public int[] enemyShipRepairTime;
	public int[] enemyIndexOrder;
	/// <summary>
	/// Formation partner slot per enemy ship, or -1. The partner is moved into the leader's zone
	/// after the leader moves.
	/// </summary>
	public int[] enemyInFormationWith;
	//Encounter temporary Ammo Counter
	public int[] enemyPrimaryAmmo;
	public int[] enemySecondaryAmmo;
	public int[] enemyTorpedoAmmo;
	/// <summary>
	/// Turns since the enemy ship's zone was last reported. MoveEnemyOnMap only sends a ship to
	/// port once this is at least the distance to that port.
	/// </summary>
	public int[] enemyLastDisturbed;
	
	/// <summary>
	/// Each turn is half a week: UpdateClock advances eight turns per month.
	/// </summary>
	public int campaignTurn;
	/// <summary>
	/// The first element counts 1–8 within the month; Start resets it to 0 so the first UpdateClock
	/// call gives turn 1.
	/// </summary>
	public int[] dateTime; //Turn no., Month, Year
	
	//Convoy Stuff
	public float[] convoyZones; //Strength of convoy, or how likely to detect it
	/// <summary>
	/// For convoy i, it is active from convoyStart[i] to convoyEnd[i] inclusive; while active,
	/// convoyFrequency[i] is added to each zone on the path that GetConvoyPath(i) returns.
	/// </summary>
	public int[] convoyStart;
	public int[] convoyEnd;
	public float[] convoyFrequency;
	public int[] convoyPaths;
	public int[] aPath; public int[] bPath; public int[] cPath; public int[] dPath;
	public int[] fPath; public int[] gPath; public int[] hPath; public int[] iPath;
	public int[] jPath; public int[] kPath;
	
	//Create a UIButton to represent each zone
	public UIButton[] zoneButton;
	//Create a GameObject Highlight to showl locations
	public PackedSprite[] zoneHighlight;
	public Color32 zoneHighlightGray;
	public Color32 zoneHighlightBlue;
	public float zoneHighlightSize;
	//Create a UIIconButton/Text to show location names, ship locations, weather icons, convoy icons
	public SpriteText[] zoneName;
	public SpriteText[] playerShips;
	public SpriteText[] playerSubs;
	public PackedSprite[] playerShipIcon;
	public PackedSprite[] playerSubIcon;
	public PackedSprite[] enemyShipIcon;
	public PackedSprite[] enemySubIcon;
	//Add an icon for weather status
	public PackedSprite[] weatherIcon;
	public PackedSprite[] convoyIcon;
	//Groups so we can supress them
	public GameObject nameGroup;
	public GameObject weatherGroup;
	public GameObject convoyGroup;
	public GameObject shipsGroup;
	public GameObject colliderGroup;
	
	//Db to hold out individual instances for each level, 
	//Vessel objects must have at least their shipData defined before they can be passed to the Ship Panel for display.
	public Vessel[] playerVessels;
	public Vessel[] enemyVessels;
	//Also store the data for the levels, 
	//pull a database entry in based on a vessels classID property and populate the data for the Ship Panel
	public DatabaseShipData[] playerDatabaseShipData;
	public DatabaseShipData[] enemyDatabaseShipData;
	//Create a Render Order for each of the Roster ships
	public int[] playerRenderOrder;
	public int[] enemyRenderOrder;
	
	//Player Ship Array Data
	public int[]	p0d; public int[]	p1d; public int[]	p2d; public int[]	p3d; public int[]	p4d;
	public int[]	p5d; public int[]	p6d; public int[]	p7d; public int[]	p8d; public int[]	p9d;
	public int[]	p10d; public int[]	p11d; public int[]	p12d; public int[]	p13d; public int[]	p14d;
	public int[]	p15d; public int[]	p16d; public int[]	p17d; public int[]	p18d; public int[]	p19d;
	public int[]	p20d; public int[]	p21d; public int[]	p22d; public int[]	p23d; public int[]	p24d;
	public int[]	p25d; public int[]	p26d; public int[]	p27d; public int[]	p28d; public int[]	p29d;
	public int[]	p30d; public int[]	p31d; public int[]	p32d; public int[]	p33d; public int[]	p34d;
	public int[]	p35d; public int[]	p36d; public int[]	p37d; public int[]	p38d; public int[]	p39d;
	
	public int[]	e0d; public int[]	e1d; public int[]	e2d; public int[]	e3d; public int[]	e4d;
	public int[]	e5d; public int[]	e6d; public int[]	e7d; public int[]	e8d; public int[]	e9d;
	public int[]	e10d; public int[]	e11d; public int[]	e12d; public int[]	e13d; public int[]	e14d;
	public int[]	e15d; public int[]	e16d; public int[]	e17d; public int[]	e18d; public int[]	e19d;
	public int[]	e20d; public int[]	e21d; public int[]	e22d; public int[]	e23d; public int[]	e24d;
	public int[]	e25d; public int[]	e26d; public int[]	e27d; public int[]	e28d; public int[]	e29d;
	public int[]	e30d; public int[]	e31d; public int[]	e32d; public int[]	e33d; public int[]	e34d;
	public int[]	e35d; public int[]	e36d; public int[]	e37d; public int[]	e38d; public int[]	e39d;
	
	/// <summary>
	/// Puts the map UI into its idle state and wires the zone buttons. LoadCampaign and
	/// InitialiseCampaign call it first, so every campaign begins from this state.
	/// </summary>
	private void Start()
	{
		// Resets the date so the UpdateClock replay that follows in LoadCampaign or
		// InitialiseCampaign counts forward from the first campaign turn.
		dateTime = new int[]{ 0, 9, 1939 };
		// Ports in zones 10 and 22 start closed; they open through CheckZones events or through
		// UpdateClock once the norwayOwned or franceOwned turn has passed.
		hasPort[10] = -1; hasPort[22] = -1;
		int i = 0;
		foreach ( UIButton b in zoneButton ) {
			b.Data = i;
			b.SetValueChangedDelegate(ZoneDelegate);
			i++;
		}
		// Reparents each marker into its layer group so that SwitchFilter can show or hide a whole
		// layer by toggling one object.
		foreach ( PackedSprite p in convoyIcon ) p.transform.parent = convoyGroup.transform;
		foreach ( PackedSprite p in weatherIcon ) p.transform.parent = weatherGroup.transform;
		foreach ( SpriteText s in zoneName ) s.transform.parent = nameGroup.transform;
		foreach ( PackedSprite p in playerShipIcon ) p.transform.parent = shipsGroup.transform;
		foreach ( PackedSprite p in playerSubIcon ) p.transform.parent = shipsGroup.transform;
		foreach ( PackedSprite p in enemyShipIcon ) p.transform.parent = shipsGroup.transform;
		foreach ( PackedSprite p in enemySubIcon ) p.transform.parent = shipsGroup.transform;
		foreach ( UIButton b in zoneButton ) b.transform.parent = colliderGroup.transform;
		// Highlights start gray and at a fixed size; OpenZone, GetSurroundingZones and CheckZones
		// recolour them later.
		foreach ( PackedSprite b in zoneHighlight ) {
			b.SetColor(zoneHighlightGray);
			b.SetSize(zoneHighlightSize,zoneHighlightSize);
		}
		SetHighlights(false);
		portInfoPanel.SetActive(false);
		zoneInfoPanel.SetActive(false);
		fleetManager.SetActive(false);
		campaignVerify.SetActive(false);
		releaseShipsBox.SetActive(false);
		assignToFleet = true;
		DismissPortError();
		fleetManager.SetActive(false);
		buyShipDialogue.SetActive(false);
		dialogueErrorBox.SetActive(false);
		currentFilter = 0;
		combatBox.SetActive(false);
		filterBar.SetActive(false);
		uifunctions.campaignSelectScreen.SetActive(false);
		uifunctions.missionmanager.missionHighlight.SetActive(false);
		rndEventPage.SetActive(false);
		infoMode = false;
		warSummaryObject.SetActive(false);
		sunkListObject.SetActive(false);
	}
	
	/// <summary>
	/// Leaves the campaign for the main menu. Emptying the roster arrays stops later loops such as
	/// SelectAll or CheckCombatShips from touching rows of the abandoned campaign.
	/// </summary>
	void BackToMain()
	{
		uifunctions.SwitchMusicTrack(0);
		playerList.ClearList(true);
		portList.ClearList(true);
		patrolList.ClearList(true);
		classInstanceList.ClearList(true);
		combatEnemyList.ClearList(true);
		activeRosterObjects = new ShipRosterObject[0];
		activePortRosterObjects = new ShipRosterObject[0];
		activePatrolRosterObjects = new ShipRosterObject[0];
		activeCombatRosterObjects = new ShipRosterObject[0];
		activeShipInstancesObjects = new ShipRosterObject[0];
		currentZone = 0;
		uifunctions.campaignSelectScreen.SetActive(false);
		uifunctions.pacificmap.SetActive(false);
		filterBar.SetActive(false);
		uifunctions.panelManager.BringInImmediate("Main Menu");
		uifunctions.BackToMain();
	}

	/// <summary>
	/// Resumes a saved campaign. The save is loaded first; convoys and zone counts are then derived
	/// from the loaded arrays, and the clock is replayed so that the date text and port ownership
	/// match campaignTurn.
	/// </summary>
	public void LoadCampaign() {
		Start();
		filterBar.SetActive(true);
		campaignZones.SetActive(true);
		uifunctions.database.dynamiccampaigndata.Load();
		SetConvoys();
		CalculatePlayerUnitsInZones();
		CalculateEnemyUnitsInZones();
		// Runs campaignTurn + 1 times from the reset date. For example, turn 9 takes 10 calls,
		// leaving dateTime at {2, 10, ...}, which is shown as "Week 1" of month 10.
		for ( int i = 0; i <= campaignTurn; i++ ) UpdateClock();
		globalDate.Text = zoneInfoTime.Text;
		LeaveShipyard();
		ClosePort();
		CloseInfo();
		uifunctions.missionmanager.missionGUI.SetActive(false); //Disable Mission GUI
		FilterW();
		//Copy zone weather back into sprites
		for ( int i = 0; i < zoneWeather.Length; i++ ) weatherIcon[i].PlayAnim(zoneWeather[i]);
		FilterS();
		quitCampaignButton.SetActive(true);
		// Saves straight back, so the state written matches what the load and replay produced.
		uifunctions.database.dynamiccampaigndata.Save();
		SetDamageNames();
		// Builds both display orders, because later roster lists walk playerIndexOrder and
		// enemyIndexOrder.
		GenerateShipIndexOrder(0); GenerateShipIndexOrder(1);
		// A save past turn 217 has already passed the event that sets this flag, so the higher
		// war-bar target must be restored here.
		if ( campaignTurn > 217 ) pearlHarbour = true;
	}
	
	/// <summary>
	/// Starts a new campaign from the starting fleets. The order matters: fleets and the display
	/// order must exist before the zone counts and the ClosePort roster list use them.
	/// </summary>
	public void InitialiseCampaign()
	{
		//Call when we start a new campaign
		//Initialise all clock and zone data
		Start();
		filterBar.SetActive(true);
		campaignZones.SetActive(true);
		// Starting renown; InitialisePlayerData overwrites it with 380,000 or 280,000 when the
		// game starts with an empty fleet.
		currentRenown = 10000;
		InitialisePlayerData();
		pShipsSunk = 0;
		pShipTons = 0;
		eShipsSunk = 0;
		eShipTons = 0;
		pMerchantsSunk = 0;
		pMerchantTons = 0;
		eMerchantsSunk = 0;
		eMerchantTons = 0;
		// Fresh move counters for all 40 slots.
		playerShipMoves = new int[40];
		SetConvoys();
		GenerateShipIndexOrder(0); GenerateShipIndexOrder(1);
		CalculatePlayerUnitsInZones();
		CalculateEnemyUnitsInZones();
		for ( int i = 0; i <= campaignTurn; i++ ) UpdateClock();
		globalDate.Text = zoneInfoTime.Text;
		LeaveShipyard();
		ClosePort();
		CloseInfo();
		uifunctions.missionmanager.missionGUI.SetActive(false); //Disable Mission GUI
		//Reset Ammo Stats based on class from Database
		for ( int i = 0; i < playerShipClasses.Length; i++ ) {
			if ( playerShipClasses[i] != -1 ) {
				playerPrimaryAmmo[i] = playerDatabaseShipData[playerShipClasses[i]].primaryAmmo;
				playerSecondaryAmmo[i] = playerDatabaseShipData[playerShipClasses[i]].secondaryAmmo;
				playerTorpedoAmmo[i] = playerDatabaseShipData[playerShipClasses[i]].torpedoAmmo;
			}
			if ( enemyShipClasses[i] != -1 ) {
				enemyPrimaryAmmo[i] = enemyDatabaseShipData[enemyShipClasses[i]].primaryAmmo;
				enemySecondaryAmmo[i] = enemyDatabaseShipData[enemyShipClasses[i]].secondaryAmmo;
				enemyTorpedoAmmo[i] = enemyDatabaseShipData[enemyShipClasses[i]].torpedoAmmo;
			}
		}	
		// One report entry per map zone (45), all "unseen".
		encounterReport = new int[45];
		// true fills every zone with new random weather before the usual per-turn drift.
		GenerateWeather(true);
		FilterS();
		quitCampaignButton.SetActive(true);
		uifunctions.database.dynamiccampaigndata.Save();
	}
	
	/// <summary>
	/// Recounts available player units per zone into fresh arrays sized to the zone count. Ships
	/// under repair (time of 1 or more) and empty slots are not counted. Submarine classes depend
	/// on the navy's table: class 29 for navy 0, classes 13 and 14 for navy 1.
	/// </summary>
	void CalculatePlayerUnitsInZones()
	{
		playerWarshipsInZone = new int[zoneWeather.Length];
		playerSubmarinesInZone = new int[zoneWeather.Length];
		if ( GameDataManager.playerNavy == 0 ) {
			for ( int i = 0; i < playerShipClasses.Length; i++ ) {
				if ( playerShipRepairTime[i] < 1 ) {
					if ( playerShipClasses[i] == 29 ) playerSubmarinesInZone[playerShipLocations[i]]++;
					else if ( playerShipClasses[i] != -1 )playerWarshipsInZone[playerShipLocations[i]]++;
				}
			}
		} else {
			for ( int i = 0; i < playerShipClasses.Length; i++ ) {
				if ( playerShipRepairTime[i] < 1 ) {
					if ( playerShipClasses[i] == 13 || playerShipClasses[i] == 14 ) playerSubmarinesInZone[playerShipLocations[i]]++;
					else if ( playerShipClasses[i] != -1 )playerWarshipsInZone[playerShipLocations[i]]++;
				}
			}
		}
	}
	
	/// <summary>
	/// Same count for the enemy fleet. When the player is navy 1 the enemy uses the navy-0 table,
	/// so class 29 is its submarine class; otherwise classes 13 and 14 are.
	/// </summary>
	void CalculateEnemyUnitsInZones()
	{
		enemyWarshipsInZone = new int[zoneWeather.Length];
		enemySubmarinesInZone = new int[zoneWeather.Length];
		if ( GameDataManager.playerNavy == 1 ) {
			for ( int i = 0; i < enemyShipClasses.Length; i++ ) {
				if ( enemyShipRepairTime[i] < 1 ) {
					if ( enemyShipClasses[i] == 29 ) enemySubmarinesInZone[enemyShipLocations[i]]++;
					else if ( enemyShipClasses[i] != -1 ) enemyWarshipsInZone[enemyShipLocations[i]]++;
				}
			}
		} else {
			for ( int i = 0; i < enemyShipClasses.Length; i++ ) {
				if ( enemyShipRepairTime[i] < 1 ) {
					if ( enemyShipClasses[i] == 13 || enemyShipClasses[i] == 14 ) enemySubmarinesInZone[enemyShipLocations[i]]++;
					else if ( enemyShipClasses[i] != -1 ) enemyWarshipsInZone[enemyShipLocations[i]]++;
				}
			}
		}		
	}
		
	/// <summary>
	/// Clears all 40 player slots to empty (class and zone -1) and empty sunk lists, then
	/// optionally fills the first 20 slots from the navy's starting tables. It also sets up the
	/// enemy fleet through InitialiseEnemyData.
	/// </summary>
	void InitialisePlayerData()
	{
		//Initialise Player Data
		playerShipClasses = new int[40];
		playerShipInstances = new int[40];
		playerShipLocations = new int[40];
		playerShipRepairTime = new int[40];
		playerXP = new float[40];
		playerShipClassesSunk = new int[0];
		playerShipInstancesSunk = new int[0];
		playerShipStatus = new int[40];
		for ( int i = 0; i < playerShipClasses.Length; i++ ) {
			playerShipClasses[i] = -1;
			playerShipLocations[i] = -1;
		}
		// State 0 takes the starting fleet; any other state leaves the fleet empty and gives
		// renown to buy ships instead.
		if ( defaultShips.StateNum == 0 ) {
			for ( int i = 0; i < 20; i++ ) {
				if ( GameDataManager.playerNavy == 0 ) {
					playerShipClasses[i] = uifunctions.database.rn39Classes[i];
					playerShipInstances[i] = uifunctions.database.rn39Instances[i];
					playerShipLocations[i] = uifunctions.database.rn39Positions[i];
				} else {
					playerShipClasses[i] = uifunctions.database.km39Classes[i];
					playerShipInstances[i] = uifunctions.database.km39Instances[i];
					playerShipLocations[i] = uifunctions.database.km39Positions[i];
				}
			}		
		} else {
			if ( GameDataManager.playerNavy == 0 ) currentRenown = 380000;
			else currentRenown = 280000;
		}
		p0d = new int[30]; p1d = new int[30]; p2d = new int[30]; p3d = new int[30]; p4d = new int[30];
		p5d = new int[30]; p6d = new int[30]; p7d = new int[30]; p8d = new int[30]; p9d = new int[30];
		p10d = new int[30]; p11d = new int[30]; p12d = new int[30]; p13d = new int[30]; p14d = new int[30];
		p15d = new int[30]; p16d = new int[30]; p17d = new int[30]; p18d = new int[30]; p19d = new int[30];
		p20d = new int[30]; p21d = new int[30]; p22d = new int[30]; p23d = new int[30]; p24d = new int[30];
		p25d = new int[30]; p26d = new int[30]; p27d = new int[30]; p28d = new int[30]; p29d = new int[30];
		p30d = new int[30]; p31d = new int[30]; p32d = new int[30]; p33d = new int[30]; p34d = new int[30];
		p35d = new int[30]; p36d = new int[30]; p37d = new int[30]; p38d = new int[30]; p39d = new int[30];
	
		InitialiseEnemyData();
	}
	
	/// <summary>
	/// The enemy always receives its 20-ship starting fleet from the other navy's tables, whatever
	/// the defaultShips setting.
	/// </summary>
	void InitialiseEnemyData()
	{
		//Initialise Enemy Data
		enemyShipClasses = new int[40];
		enemyShipInstances = new int[40];
		enemyShipLocations = new int[40];
		enemyShipRepairTime = new int[40];
		enemyShipClassesSunk = new int[0];
		enemyShipInstancesSunk = new int[0];
		enemyShipStatus = new int[40];
		for ( int i = 0; i < enemyShipClasses.Length; i++ ) {
			enemyShipClasses[i] = -1;
			enemyShipLocations[i] = -1;
		}
		for ( int i = 0; i < 20; i++ ) {
			if ( GameDataManager.playerNavy == 0 ) {
				enemyShipClasses[i] = uifunctions.database.km39Classes[i];
				enemyShipInstances[i] = uifunctions.database.km39Instances[i];
				enemyShipLocations[i] = uifunctions.database.km39Positions[i];
			} else {
				enemyShipClasses[i] = uifunctions.database.rn39Classes[i];
				enemyShipInstances[i] = uifunctions.database.rn39Instances[i];
				enemyShipLocations[i] = uifunctions.database.rn39Positions[i];
			}
		}
		e0d = new int[30]; e1d = new int[30]; e2d = new int[30]; e3d = new int[30]; e4d = new int[30];
		e5d = new int[30]; e6d = new int[30]; e7d = new int[30]; e8d = new int[30]; e9d = new int[30];
		e10d = new int[30]; e11d = new int[30]; e12d = new int[30]; e13d = new int[30]; e14d = new int[30];
		e15d = new int[30]; e16d = new int[30]; e17d = new int[30]; e18d = new int[30]; e19d = new int[30];
		e20d = new int[30]; e21d = new int[30]; e22d = new int[30]; e23d = new int[30]; e24d = new int[30];
		e25d = new int[30]; e26d = new int[30]; e27d = new int[30]; e28d = new int[30]; e29d = new int[30];
		e30d = new int[30]; e31d = new int[30]; e32d = new int[30]; e33d = new int[30]; e34d = new int[30];
		e35d = new int[30]; e36d = new int[30]; e37d = new int[30]; e38d = new int[30]; e39d = new int[30];
		
		//Set default formations
		for ( int i = 0; i < enemyInFormationWith.Length; i++ ) {
			enemyInFormationWith[i] = -1;
		}
		if ( GameDataManager.playerNavy == 0 ) {
			enemyInFormationWith[0] = 1;
			enemyInFormationWith[1] = 0;
		} else {
			enemyInFormationWith[2] = 0;
			enemyInFormationWith[4] = 3;
			enemyInFormationWith[6] = 5;
			enemyInFormationWith[7] = 5;
		}
	}

	/// <summary>
	/// Click handler for every zone button. A click outside the open neighbour set cancels
	/// navigation, so OpenZone will not move ships. A second click on the open zone enters the port
	/// when the port belongs to the player's navy or is shared.
	/// </summary>
	void ZoneDelegate( IUIObject control )
	{
		UIButton z = (UIButton)control;
		globalDate.gameObject.SetActive(false);
		if ( isNavigating ) {
			bool foundZone = false;
			foreach( int number in surroundingZones ) {
				if ( (int)z.Data == number ) foundZone = true;
			}
			if ( !foundZone ) isNavigating = false;
		}
		// hasPort 2 marks a port either navy may use.
		if ( hasPort[(int)z.Data] == GameDataManager.playerNavy || hasPort[(int)z.Data] == 2 ) {
			portButton.SetActive(true);
			if ( currentZone == (int)z.Data && zoneInfoPanel.activeSelf ) { //Clicked on current zone again
				// Clears selections before entering the port, so that toggles made on the zone
				// list are not read as port choices.
				playerShipToggles = new int[playerShipClasses.Length];
				OpenPort();
				return;
			}
		} else portButton.SetActive(false);
		currentZone = (int)z.Data;
		OpenZone();
	}
	
	/// <summary>
	/// Shows the info panel for currentZone, centring the map on it with a fixed offset. If
	/// navigation was pending, toggled ships are first moved into this zone and marked as moved.
	/// </summary>
	void OpenZone()
	{
		Vector3 position = zoneButton[currentZone].transform.localPosition;
		map.localPosition = new Vector3(-position.x + 14, -position.y + 68, map.localPosition.z);
		zoneInfoPanel.SetActive(true);
		quitCampaignButton.SetActive(false);
		zoneInfoName.Text = zoneInfoNames[currentZone];
		zoneInfoWeather.PlayAnim(weatherIcon[currentZone].CurAnimIndex);
		SetHighlights(false);
		selectToggleButtonZ.SetToggleState(0);
		if ( isNavigating ) {
			// Moves only ships toggled to 1 on the previous zone's list; each gets one move, which
			// blocks it from moving again this turn.
			foreach( ShipRosterObject shipRoster in activeRosterObjects ) {
				if ( playerShipToggles[shipRoster.shipIndex] == 1 ) {
					playerShipLocations[shipRoster.shipIndex] = currentZone;
					playerShipMoves[shipRoster.shipIndex]++;
					playerShipToggles[shipRoster.shipIndex] = 0;
				}
			}
			isNavigating = false;
			for ( int i = 0; i < playerShipClasses.Length; i++ ) {
				if ( playerShipClasses[i] == 29 ) playerSubmarinesInZone[playerShipLocations[i]]++;
				else if ( playerShipClasses[i] != -1 )playerWarshipsInZone[playerShipLocations[i]]++;
			}	
			// Recomputes the counts from scratch, so the map numbers reflect the new positions.
			CalculatePlayerUnitsInZones();
			if ( currentFilter == 0 ) FilterS();
			else if ( currentFilter == 4 ) FilterR();
		}
		// Filter 0 counts status-0 ships, which sizes the roster array.
		int numberofPlayerShipsInZone = NumberPlayerShipsInZone(currentZone,0);
		playerList.ClearList(true);
		// PopulateZoneShips ends by calling CampaignNavigation, which sets isNavigating again and
		// highlights the neighbours in blue once any rows exist.
		if ( numberofPlayerShipsInZone > 0 ) PopulateZoneShips(numberofPlayerShipsInZone,false);
		// This runs after GetSurroundingZones has reset the highlights, so the current zone stays
		// marked in gray.
		zoneHighlight[currentZone].SetColor(zoneHighlightGray);
		zoneHighlight[currentZone].gameObject.SetActive(true);
		// New selections start empty for each zone opened.
		playerShipToggles = new int[playerShipClasses.Length];
	}
	
	/// <summary>
	/// Fills the six sunk-list columns. Columns 0–2 always list navy-0 ships and columns 3–5 navy-1
	/// ships, so the player's losses go on the left when the player is navy 0 and on the right
	/// otherwise. Each row shows designation, name and displacement with thousands grouping, e.g.
	/// 35000 as "35,000" in an English culture.
	/// </summary>
	void OpenSunkList()
	{
		// Scrolls the list back to its top position before it is refilled.
		sunkListSliderObject.transform.localPosition = new Vector3(sunkListSliderObject.transform.localPosition.x, 17.71573f, sunkListSliderObject.transform.localPosition.z);
		sunkListObject.SetActive(true);
		warSummaryObject.SetActive(false);
		sunkListTexts[0].Text = string.Empty;
		sunkListTexts[1].Text = string.Empty;
		sunkListTexts[2].Text = string.Empty;
		sunkListTexts[3].Text = string.Empty;
		sunkListTexts[4].Text = string.Empty;
		sunkListTexts[5].Text = string.Empty;
			
		if ( GameDataManager.playerNavy == 0 ) {
			for ( int i = 0; i < playerShipClassesSunk.Length; i++ ) {
				sunkListTexts[0].Text += playerDatabaseShipData[playerShipClassesSunk[i]].shipDesignation + "\n";
				sunkListTexts[1].Text += playerDatabaseShipData[playerShipClassesSunk[i]].instancesInClass[playerShipInstancesSunk[i]] + "\n";
				sunkListTexts[2].Text += string.Format("{0:#,0}",playerDatabaseShipData[playerShipClassesSunk[i]].displacement) + "\n";
			}
			for ( int j = 0; j < enemyShipClassesSunk.Length; j++ ) {
				sunkListTexts[3].Text += enemyDatabaseShipData[enemyShipClassesSunk[j]].shipDesignation + "\n";
				sunkListTexts[4].Text += enemyDatabaseShipData[enemyShipClassesSunk[j]].instancesInClass[enemyShipInstancesSunk[j]] + "\n";
				sunkListTexts[5].Text += string.Format("{0:#,0}",enemyDatabaseShipData[enemyShipClassesSunk[j]].displacement) + "\n";
			}
		} else {
		
			for ( int i = 0; i < playerShipClassesSunk.Length; i++ ) {
				sunkListTexts[3].Text += playerDatabaseShipData[playerShipClassesSunk[i]].shipDesignation + "\n";
				sunkListTexts[4].Text += playerDatabaseShipData[playerShipClassesSunk[i]].instancesInClass[playerShipInstancesSunk[i]] + "\n";
				sunkListTexts[5].Text += string.Format("{0:#,0}",playerDatabaseShipData[playerShipClassesSunk[i]].displacement) + "\n";
			}	
			for ( int i = 0; i < enemyShipClassesSunk.Length; i++ ) {
				sunkListTexts[0].Text += enemyDatabaseShipData[enemyShipClassesSunk[i]].shipDesignation + "\n";
				sunkListTexts[1].Text += enemyDatabaseShipData[enemyShipClassesSunk[i]].instancesInClass[enemyShipInstancesSunk[i]] + "\n";
				sunkListTexts[2].Text += string.Format("{0:#,0}",enemyDatabaseShipData[enemyShipClassesSunk[i]].displacement) + "\n";
			}
		}
	}
		
	void CloseSunkList()
	{
		sunkListObject.SetActive(false);
		warSummaryObject.SetActive(true);
	}
	
	/// <summary>
	/// Puts the war bar back under filterBar; WarSummary moved it into the summary panel.
	/// </summary>
	void CloseWarSummary()
	{
		summaryScrollList.ClearList(true);
		warSummaryObject.SetActive(false);
		warbar.transform.parent = filterBar.transform;
		filterBar.SetActive(true);
	}
	
	/// <summary>
	/// Jumps from the war summary to the zone of the highlighted ship and opens that zone's panel.
	/// </summary>
	void GotoSummaryShip()
	{
		CloseWarSummary();
		// summaryIndex is a row index, and the row's shipIndex gives the fleet slot.
		int shipno = activeRosterObjects[summaryIndex].shipIndex;
		currentZone = playerShipLocations[shipno];
		playerShipToggles = new int[playerShipClasses.Length];
		OpenZone();
		globalDate.gameObject.SetActive(false);
		FilterS();	
	}
	
	/// <summary>
	/// Builds the war-summary list in display order, with one row per occupied slot.
	/// shipToggle2.data holds the row number rather than the slot, so ShipSummaryToggle can index
	/// activeRosterObjects directly.
	/// </summary>
	void PopulateSummaryShips()
	{
		int shipsNumber = GetNumberInGroup(playerShipClasses);
		activeRosterObjects = new ShipRosterObject[shipsNumber];
		int indexcount = 0;
			
		foreach ( int i in playerIndexOrder ) {
			if ( i != -1 ) {
				//Add to Scrolllist...
				ShipRosterObject roster = ObjectPoolManager.CreatePooled(summaryRosterObject.gameObject, transform.position, Quaternion.identity).GetComponent<ShipRosterObject>();
				activeRosterObjects[indexcount] = roster;
				roster.shipToggle2.data = indexcount;
				roster.shipIndex = i;
				roster.shipName.Text = playerDatabaseShipData[playerShipClasses[i]].instancesInClass[playerShipInstances[i]];
				roster.shipClass.Text = playerDatabaseShipData[playerShipClasses[i]].shipDesignation;
				roster.shipDamage.Text = playerDamageStatus[i];
				if ( playerShipRepairTime[i] > 0 ) {
					roster.portIcon.SetActive(true);
					// Ships in repair show a port icon, the remaining turns placed after padding
					// spaces, and the port name instead of the zone name.
					roster.shipDamage.Text = "       " + playerShipRepairTime[i].ToString();
					roster.shipLocation.Text = GetPortName( playerShipLocations[i] );
				} else {
					roster.portIcon.SetActive(false);
					roster.shipLocation.Text = zoneInfoNames[playerShipLocations[i]];
				}
				roster.shipToggle2.gameObject.SetActive(true);
				roster.shipToggle2.SetColor(colorGray);
				roster.shipToggle2.SetValueChangedDelegate(ShipSummaryToggle);
				summaryScrollList.AddItem(roster.gameObject);
				indexcount++;
			}
		}
		// The first row starts green, matching the summaryIndex of 0 that WarSummary sets
		// afterwards.
		if ( indexcount > 0) activeRosterObjects[0].shipToggle2.SetColor(colorGreen);
	}
	
	/// <summary>
	/// Rebuilds playerList for currentZone. Outside combat it lists every available ship, in
	/// display order. In combat it lists only surface ships or only submarines (by the "SS"
	/// designation, following psurface), at most 10 rows, and on the surface may add random convoy
	/// merchants.
	/// </summary>
	void PopulateZoneShips(int numberofPlayerShipsInZone, bool inCombat)
	{
		playerList.ClearList(true);
		
		int newZoneShips = numberofPlayerShipsInZone;
		if ( inCombat ) {
			if ( psurface ) newZoneShips = playerWarshipsInZone[currentZone];
			else newZoneShips = playerSubmarinesInZone[currentZone];
			// Encounters show at most 10 ships per side.
			if ( newZoneShips > 10 ) newZoneShips = 10;
		}
		
		int indexcount = 0;

		if ( !inCombat ) { 
			activeRosterObjects = new ShipRosterObject[newZoneShips];		
			foreach ( int i in playerIndexOrder ) {
				// Ships in repair are left out even when they sit in the zone.
				if ( i != -1 && playerShipLocations[i] == currentZone && playerShipRepairTime[i] < 1 ) {				
					//Add to Scrolllist...
					ShipRosterObject roster = ObjectPoolManager.CreatePooled(shiprosterobject.gameObject, transform.position, Quaternion.identity).GetComponent<ShipRosterObject>();
					activeRosterObjects[indexcount] = roster;
					roster.shipToggle.data = i;
					roster.shipIndex = i;
					roster.shipToggle.SetValueChangedDelegate(ShipToggle);
					roster.shipName.Text = playerDatabaseShipData[playerShipClasses[i]].instancesInClass[playerShipInstances[i]];
					roster.shipClass.Text = playerDatabaseShipData[playerShipClasses[i]].shipDesignation;
					roster.shipDamage.Text = playerDamageStatus[i];
					roster.shipToggle.gameObject.SetActive(true);
					roster.shipToggle2.gameObject.SetActive(false);
					// Moved or locked ships are dimmed; ShipToggle refuses to select them.
					if ( playerShipToggles[i] == -1 || playerShipMoves[i] > 0 ) roster.shipToggle.SetColor(colorHalfGray);
					else roster.shipToggle.SetColor(colorGray);
					playerList.AddItem(roster.gameObject);
					indexcount++;
				}
			}
		} else {
			if ( psurface ) {
				Color32 whichColor = colorBlue;
				if ( GameDataManager.playerNavy == 1 ) whichColor = colorRed;
				pConvoyMerchants = 0;
				int playerWarships = playerWarshipsInZone[currentZone];
				if ( playerWarships > 10 ) playerWarships = 10;
				// Merchant rolls for a navy-0 player: in a convoy zone there is a 30% chance of
				// joining merchants, elsewhere 5% outside zones 0, 1, 6, 7, 16 and 17.
				// Random.Range(0, 11 - warships) gives 0 to 10 - warships merchants, e.g. 0–6 with
				// 4 warships, so the roster stays within 10.
				if ( GameDataManager.playerNavy == 0 ) {
					if ( convoyZones[currentZone] > 0f ) {
						if ( Random.value < 0.3f ) pConvoyMerchants = Random.Range(0,11-playerWarships);
					} else {
						if ( Random.value < 0.05f ) {
							if ( currentZone != 0 && currentZone != 1 && currentZone != 6 && currentZone != 7 && currentZone != 16 && currentZone != 17 ) pConvoyMerchants = Random.Range(0,11-playerWarships);
						}
					}
				} else {
					// For a navy-1 player, merchants only join in zones 4, 10, 16, 17, 22, 29 and
					// 30, with a 5% chance.
					if ( Random.value < 0.05f ) {
						if ( currentZone == 4 || currentZone == 10 || currentZone == 22 || currentZone == 29 || currentZone == 30 || currentZone == 16 || currentZone == 17 ) pConvoyMerchants = Random.Range(0,11-playerWarships);
					}
				}
				// Sized for warships plus merchants. Any position not filled because of the 10-row
				// cap stays null, and CheckCombatShips treats a null entry as not ready for
				// combat.
				activeRosterObjects = new ShipRosterObject[newZoneShips+pConvoyMerchants];
				foreach ( int i in playerIndexOrder ) {
					if ( i != -1 ) {
						if ( indexcount < 10 ) {
							if ( playerShipLocations[i] == currentZone && playerShipRepairTime[i] < 1 && playerDatabaseShipData[playerShipClasses[i]].shipDesignation != "SS" ) {	
								//Add to Scrolllist...
								ShipRosterObject roster = ObjectPoolManager.CreatePooled(shiprosterobject.gameObject, transform.position, Quaternion.identity).GetComponent<ShipRosterObject>();
								activeRosterObjects[indexcount] = roster;
								roster.shipToggle.data = i;
								roster.shipIndex = i;
								roster.shipToggle.SetValueChangedDelegate(ShipToggle);
								roster.shipName.Text = playerDatabaseShipData[playerShipClasses[i]].instancesInClass[playerShipInstances[i]];
								roster.shipClass.Text = playerDatabaseShipData[playerShipClasses[i]].shipDesignation;
								roster.shipDamage.Text = playerDamageStatus[i];
								roster.shipToggle.gameObject.SetActive(true);
								roster.shipToggle2.gameObject.SetActive(false);
								roster.shipToggle.SetColor(whichColor);
								playerList.AddItem(roster.gameObject);
								indexcount++;							
							}
						}
					}
				}
				// Merchant rows carry a class index from GetConvoyMerchant in shipIndex, not a
				// fleet slot, and the class text "MS". AutoResolveEncounter uses that text to look
				// the class up directly.
				if ( pConvoyMerchants > 0 ) {
					for ( int i = newZoneShips; i < newZoneShips+pConvoyMerchants; i++ ) {
						if ( indexcount < 10 ) {
							int randomMerchantIndex = GetConvoyMerchant("player");
							ShipRosterObject roster = ObjectPoolManager.CreatePooled(shiprosterobject.gameObject, transform.position, Quaternion.identity).GetComponent<ShipRosterObject>();
							activeRosterObjects[indexcount] = roster;
							roster.shipIndex = randomMerchantIndex;
							roster.shipToggle.SetValueChangedDelegate(ShipToggle);
							roster.shipName.Text = playerDatabaseShipData[randomMerchantIndex].instancesInClass[0];
							roster.shipClass.Text = "MS";
							roster.shipDamage.Text = string.Empty;
							roster.shipToggle.gameObject.SetActive(true);
							roster.shipToggle2.gameObject.SetActive(false);
							roster.shipToggle.SetColor(whichColor);
							playerList.AddItem(roster.gameObject);
							indexcount++;
						}
					}
				}
				
			} else {
				Color32 whichColor = colorBlue;
				if ( GameDataManager.playerNavy == 1 ) whichColor = colorRed;
				activeRosterObjects = new ShipRosterObject[newZoneShips];		
				foreach ( int i in playerIndexOrder ) {
					if ( i != -1 ) {
						if ( indexcount < 10 ) {
							if ( playerShipLocations[i] == currentZone && playerShipRepairTime[i] < 1 && playerDatabaseShipData[playerShipClasses[i]].shipDesignation == "SS" ) {
								//Add to Scrolllist...
								ShipRosterObject roster = ObjectPoolManager.CreatePooled(shiprosterobject.gameObject, transform.position, Quaternion.identity).GetComponent<ShipRosterObject>();
								activeRosterObjects[indexcount] = roster;
								roster.shipToggle.data = i;
								roster.shipIndex = i;
								roster.shipToggle.SetValueChangedDelegate(ShipToggle);
								roster.shipName.Text = playerDatabaseShipData[playerShipClasses[i]].instancesInClass[playerShipInstances[i]];
								roster.shipClass.Text = playerDatabaseShipData[playerShipClasses[i]].shipDesignation;
								roster.shipDamage.Text = playerDamageStatus[i];
								roster.shipToggle.gameObject.SetActive(true);
								roster.shipToggle2.gameObject.SetActive(false);
								roster.shipToggle.SetColor(whichColor);
								playerList.AddItem(roster.gameObject);
								indexcount++;
							}
						}
					}
				}
			}
		}
		// Any listed ship enables navigation from this zone.
		if ( activeRosterObjects.Length > 0 ) CampaignNavigation();
	}
	
	/// <summary>
	/// Picks a merchant class index for the given side. For navy-0 merchants the pool grows with
	/// the campaign turn: 30–32 up to turn 44; then 30–33 or 35 (a roll of 34 becomes 35); after
	/// turn 140, 30–35 with a 15% chance of class 39. Navy-1 merchants are class 15 or 16. The
	/// upper bound of Random.Range for ints is excluded.
	/// </summary>
	private int GetConvoyMerchant(string navy)
	{
		int randomSelect = 0;
		if ( navy == "player" ) {
			if ( GameDataManager.playerNavy == 0 ) {
				if ( campaignTurn > 140 ) {
					randomSelect = Random.Range(30,36);
					if ( Random.value < 0.15f ) randomSelect = 39;
				} else if ( campaignTurn > 44 ) {
					randomSelect = Random.Range(30,35);
					if ( randomSelect == 34 ) randomSelect++;
				} else randomSelect = Random.Range(30,33);
			} else {
				randomSelect = Random.Range(15,17);			
			}
		} else {
			if ( GameDataManager.playerNavy == 0 ) {
				randomSelect = Random.Range(15,17);
			} else {
				if ( campaignTurn > 140 ) {
					randomSelect = Random.Range(30,36);
					if ( Random.value < 0.15f ) randomSelect = 39;
				} else if ( campaignTurn > 44 ) {
					randomSelect = Random.Range(30,35);
					if ( randomSelect == 34 ) randomSelect++;
				} else randomSelect = Random.Range(30,33);			
			}
		}
		return randomSelect;
	}
	
	/// <summary>
	/// Lists available ships in the current port. Rows use shipToggle, so in port ShipToggle
	/// switches them between 0 and 2 (yellow) for repair or release.
	/// </summary>
	void PopulatePortShips()
	{
		portList.ClearList(true);
		int numberofPlayerShipsInZone = NumberPlayerShipsInZone(currentZone,0);
		activePortRosterObjects = new ShipRosterObject[numberofPlayerShipsInZone];
		
		int indexcount = 0;
			
		foreach ( int i in playerIndexOrder ) {
			if ( i != -1 ) {
				if ( playerShipLocations[i] == currentZone && playerShipRepairTime[i] < 1 ) {	
					//Add to Scrolllist...
					ShipRosterObject roster = ObjectPoolManager.CreatePooled(shiprosterobject.gameObject, transform.position, Quaternion.identity).GetComponent<ShipRosterObject>();
					activePortRosterObjects[indexcount] = roster;
					roster.shipToggle.data = i;
					roster.shipIndex = i;
					roster.shipToggle.SetValueChangedDelegate(ShipToggle);
					roster.shipName.Text = playerDatabaseShipData[playerShipClasses[i]].instancesInClass[playerShipInstances[i]];
					roster.shipClass.Text = playerDatabaseShipData[playerShipClasses[i]].shipDesignation;
					roster.shipToggle.gameObject.SetActive(true);
					roster.shipToggle2.gameObject.SetActive(false);
					roster.shipToggle.SetColor(colorGray);
					roster.shipDamage.Text = playerDamageStatus[i];
					portList.AddItem(roster.gameObject);
					indexcount++;
				}
			}
		}
	}
	
	/// <summary>
	/// Lists ships in the current zone with status 1, i.e. in repair, showing the remaining repair
	/// turns in the damage column. Rows use shipToggle2, so selecting one sets its toggle to 1
	/// (orange) for release.
	/// </summary>
	void PopulatePatrolShips()
	{
		patrolList.ClearList(true);
		int numberofPlayerShipsInZone = NumberPlayerShipsInZone(currentZone,1);
		activePatrolRosterObjects = new ShipRosterObject[numberofPlayerShipsInZone];
		
		int indexcount = 0;
			
		foreach ( int i in playerIndexOrder ) {
			if ( i != -1 ) {
				if ( playerShipLocations[i] == currentZone && playerShipStatus[i] == 1 ) {	
					//Add to Scrolllist...
					ShipRosterObject roster = ObjectPoolManager.CreatePooled(shiprosterobject.gameObject, transform.position, Quaternion.identity).GetComponent<ShipRosterObject>();
					activePatrolRosterObjects[indexcount] = roster;
					roster.shipToggle2.data = i;
					roster.shipIndex = i;
					roster.shipToggle2.SetValueChangedDelegate(ShipToggle);
					roster.shipName.Text = playerDatabaseShipData[playerShipClasses[i]].instancesInClass[playerShipInstances[i]];
					roster.shipClass.Text = playerDatabaseShipData[playerShipClasses[i]].shipDesignation;
					roster.shipToggle2.gameObject.SetActive(true);
					roster.shipToggle.gameObject.SetActive(false);
					roster.shipToggle2.SetColor(colorGray);
					roster.shipDamage.Text = playerShipRepairTime[i].ToString();
					patrolList.AddItem(roster.gameObject);
					indexcount++;
				}
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the enemy side of the encounter, mirroring PopulateZoneShips: up to 10 surface
	/// ships plus possible convoy merchants when esurface is true, otherwise up to 10 submarines.
	/// Merchant odds mirror the player's, with the navy roles swapped.
	/// </summary>
	void PopulateCombatEnemyShips()
	{
		combatEnemyList.ClearList(true);
		int newZoneShips;
		if ( esurface ) newZoneShips = enemyWarshipsInZone[currentZone];
		else newZoneShips = enemySubmarinesInZone[currentZone];
		if ( newZoneShips > 10 ) newZoneShips = 10;
		int indexcount = 0;
		Color32 whichColor = colorRed;
		if ( GameDataManager.playerNavy == 1 ) whichColor = colorBlue;
		if ( esurface ) {
			eConvoyMerchants = 0;
			int enemyWarships = enemyWarshipsInZone[currentZone];
			if ( enemyWarships > 10 ) enemyWarships = 10;
			// Convoy-zone merchants join the enemy side only when the player is navy 1, i.e. when
			// the enemy is navy 0.
			if ( GameDataManager.playerNavy == 1 ) {
				if ( convoyZones[currentZone] > 0f ) {
					if ( Random.value < 0.3f ) eConvoyMerchants = Random.Range(0,11-enemyWarships);
				} else {
					if ( Random.value < 0.05f ) {
						if ( currentZone != 0 && currentZone != 1 && currentZone != 6 && currentZone != 7 && currentZone != 16 && currentZone != 17 ) eConvoyMerchants = Random.Range(0,11-enemyWarships);
					}
				}
			} else {
				if ( Random.value < 0.05f ) {
					if ( currentZone == 4 || currentZone == 10 || currentZone == 22 || currentZone == 29 || currentZone == 30 || currentZone == 16 || currentZone == 17 ) eConvoyMerchants = Random.Range(0,11-enemyWarships);
				}
			}
			
			//PreInstantiate and add the merchants
			activeCombatRosterObjects = new ShipRosterObject[newZoneShips+eConvoyMerchants];
			foreach ( int i in enemyIndexOrder ) {
				if ( i != -1 ) {
					if ( indexcount < 10) {					
						if ( enemyShipLocations[i] == currentZone && enemyShipRepairTime[i] < 1 && enemyDatabaseShipData[enemyShipClasses[i]].shipDesignation != "SS" ) {
							ShipRosterObject roster = ObjectPoolManager.CreatePooled(shiprosterobject.gameObject, transform.position, Quaternion.identity).GetComponent<ShipRosterObject>();
							activeCombatRosterObjects[indexcount] = roster;
							roster.shipToggle2.data = i;
							roster.shipIndex = i;
							roster.shipToggle2.SetValueChangedDelegate(ShipToggle);
							roster.shipClass.Text = enemyDatabaseShipData[enemyShipClasses[i]].shipDesignation;
							roster.shipName.Text = enemyDatabaseShipData[enemyShipClasses[i]].instancesInClass[enemyShipInstances[i]];
							roster.shipToggle2.gameObject.SetActive(true);
							roster.shipToggle.gameObject.SetActive(false);
							roster.shipToggle2.SetColor(whichColor);
							roster.shipDamage.Text = enemyDamageStatus[i];
							combatEnemyList.AddItem(roster.gameObject);
							indexcount++;
						}
					}
				}
			}
			//Add the Convoy Merchants
			if ( eConvoyMerchants > 0 ) {
				for ( int i = newZoneShips; i < newZoneShips+eConvoyMerchants; i++ ) {
					if ( indexcount < 10) {					
						int randomMerchantIndex = GetConvoyMerchant("enemy");
						ShipRosterObject roster = ObjectPoolManager.CreatePooled(shiprosterobject.gameObject, transform.position, Quaternion.identity).GetComponent<ShipRosterObject>();
						activeCombatRosterObjects[indexcount] = roster;
						roster.shipIndex = randomMerchantIndex;
						roster.shipToggle.SetValueChangedDelegate(ShipToggle);
						roster.shipName.Text = enemyDatabaseShipData[randomMerchantIndex].instancesInClass[0];
						roster.shipClass.Text = "MS";
						roster.shipDamage.Text = string.Empty;
						roster.shipToggle.gameObject.SetActive(false);
						roster.shipToggle2.gameObject.SetActive(true);
						roster.shipToggle2.SetColor(whichColor);
						combatEnemyList.AddItem(roster.gameObject);
						indexcount++;
					}
				}
			}
		} else {
			activeCombatRosterObjects = new ShipRosterObject[newZoneShips];
			foreach ( int i in enemyIndexOrder ) {
				if ( i != -1 ) {
					if ( indexcount < 10 ) {
						// The submarine branch selects by enemyShipStatus 0 rather than by repair
						// time.
						if ( enemyShipLocations[i] == currentZone && enemyShipStatus[i] == 0 && enemyDatabaseShipData[enemyShipClasses[i]].shipDesignation == "SS" ) {
							ShipRosterObject roster = ObjectPoolManager.CreatePooled(shiprosterobject.gameObject, transform.position, Quaternion.identity).GetComponent<ShipRosterObject>();
							activeCombatRosterObjects[indexcount] = roster;
							roster.shipToggle2.data = i;
							roster.shipIndex = i;
							roster.shipToggle2.SetValueChangedDelegate(ShipToggle);
							roster.shipClass.Text = enemyDatabaseShipData[enemyShipClasses[i]].shipDesignation;
							roster.shipName.Text = enemyDatabaseShipData[enemyShipClasses[i]].instancesInClass[enemyShipInstances[i]];
							roster.shipToggle2.gameObject.SetActive(true);
							roster.shipToggle.gameObject.SetActive(false);
							roster.shipToggle2.SetColor(whichColor);
							roster.shipDamage.Text = enemyDamageStatus[i];
							if ( indexcount < 10 ) combatEnemyList.AddItem(roster.gameObject);
							indexcount++;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Moves to the next page of 50 instance names. For example, with 120 names the pages start at
	/// 0, 50 and 100; a fourth press gives 150 ≥ 120 and wraps back to page 0.
	/// </summary>
	void NextFiftyInstances()
	{
		nextFifty++;
		int size = 0;
		if ( GameDataManager.playerNavy == 0 ) size = uifunctions.database.rnDatabaseShipData[GameDataManager.enemyvesselsonlevel[0].shipData.classID].instancesInClass.Length;
		else size = uifunctions.database.kmDatabaseShipData[GameDataManager.enemyvesselsonlevel[0].shipData.classID].instancesInClass.Length;
		if ( (nextFifty * 50) >= size ) nextFifty = 0;
		PopulateShipClassInstances();
		if ( GameDataManager.playerNavy == 0 ) uifunctions.shipname.Text = uifunctions.database.rnDatabaseShipData[GameDataManager.ActiveShip].instancesInClass[nextFifty*50];
		else uifunctions.shipname.Text = uifunctions.database.kmDatabaseShipData[GameDataManager.ActiveShip].instancesInClass[nextFifty*50];
	}
	
	/// <summary>
	/// Fills the shipyard list with one page of instance names for the class of the first vessel on
	/// level. In campaign mode only free instances (status 0) are listed, and merchant classes are
	/// never listed; in mission mode every name is shown. The first listed row is highlighted and
	/// becomes the default ship name.
	/// </summary>
	public void PopulateShipClassInstances()
	{
		classInstanceList.ClearList(true);
		string[] instancesArray;
		if ( GameDataManager.playerNavy == 0 ) instancesArray = uifunctions.database.rnDatabaseShipData[GameDataManager.enemyvesselsonlevel[0].shipData.classID].instancesInClass;
		else instancesArray = uifunctions.database.kmDatabaseShipData[GameDataManager.enemyvesselsonlevel[0].shipData.classID].instancesInClass;
		int currentClassID = GameDataManager.enemyvesselsonlevel[0].shipData.classID;
		int distance = 0;
		if ( instancesArray.Length > 50 ) {
			nextFiftyButton.SetActive(true);
			// distance is the end index of the page. On the last page it is clamped to the list
			// length, so with 120 names, page 2 covers 100–119 and makes 20 rows.
			distance = (nextFifty+1)*50;
			if ( distance >= instancesArray.Length ) {
				distance = instancesArray.Length - (nextFifty*50) + (nextFifty*50);
			}
		} else {
			nextFiftyButton.SetActive(false);
			distance = instancesArray.Length;
		}
		
		activeShipInstancesObjects = new ShipRosterObject[distance-(nextFifty*50)];
		
		//0 = free 1 = taken 2 = sunk
		if ( GameDataManager.chainMode ) {
			uifunctions.classInstanceStatus = GetInstancesOfClassInFleet(currentClassID,true);
		} else if ( !GameDataManager.missionMode ) uifunctions.classInstanceStatus = SetClassInstanceAvailability(currentClassID,true);
	
		bool firstAvailableFunctioning = false;
		uifunctions.shipname.Text = string.Empty;
		currentShipInstance = 0;
		for ( int i = 0; i < activeShipInstancesObjects.Length; i++ ) {
			bool toCreate = true;
			if ( !GameDataManager.missionMode ) {
				if ( uifunctions.classInstanceStatus[i+(nextFifty*50)] == 0 && GameDataManager.enemyvesselsonlevel[0].shipData.shipDesignation != "MS" ) toCreate = true;
				else toCreate = false;
			}
			if ( toCreate ) {
				ShipRosterObject roster = ObjectPoolManager.CreatePooled(shiprosterobject.gameObject, transform.position, Quaternion.identity).GetComponent<ShipRosterObject>();
				activeShipInstancesObjects[i] = roster;
				// The row's data is page-relative; ShipInstanceToggle adds nextFifty * 50 to find
				// the name.
				roster.shipToggle2.data = i;
				roster.shipIndex = i;
				roster.shipToggle2.SetValueChangedDelegate(ShipInstanceToggle);
				roster.shipName.Text = "                  " + instancesArray[i+(nextFifty*50)];
				roster.shipClass.Text = string.Empty;
				roster.shipDamage.Text = string.Empty;
				roster.shipToggle.gameObject.SetActive(false);
				roster.shipToggle2.gameObject.SetActive(true);
				roster.shipToggle2.SetColor(colorGray);
				classInstanceList.AddItem(roster.gameObject);
				if ( !firstAvailableFunctioning ) {
					activeShipInstancesObjects[i].shipToggle2.SetColor(colorGreen);
					uifunctions.shipname.Text = instancesArray[i+(nextFifty*50)];
					currentShipInstance = i;
					firstAvailableFunctioning = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns one entry per instance name of the class, from the player's or the enemy's table,
	/// with 1 wherever a fleet slot already holds that class and instance. Empty slots hold class
	/// -1, so they never match.
	/// </summary>
	private int[] GetInstancesOfClassInFleet(int classIndex, bool playerFleet)
	{
		int arraySize = 0;
		if ( playerFleet ) {
			if ( GameDataManager.playerNavy == 0 ) arraySize = uifunctions.database.rnDatabaseShipData[classIndex].instancesInClass.Length;
			else arraySize = uifunctions.database.kmDatabaseShipData[classIndex].instancesInClass.Length;
		}
		else {
			if ( GameDataManager.playerNavy == 0 ) arraySize = uifunctions.database.kmDatabaseShipData[classIndex].instancesInClass.Length;
			else arraySize = uifunctions.database.rnDatabaseShipData[classIndex].instancesInClass.Length;
		}
		int[] returnArray = new int[arraySize];
		if ( playerFleet ) {
			for ( int i = 0; i < playerShipClasses.Length; i++ ) {
				if ( playerShipClasses[i] == classIndex ) {
					returnArray[playerShipInstances[i]] = 1;
				}
			}		
		} else {
			for ( int i = 0; i < enemyShipClasses.Length; i++ ) {
				if ( enemyShipClasses[i] == classIndex ) {
					returnArray[enemyShipInstances[i]] = 1;
				}
			}				
		}
		return returnArray;
	}
	
	/// <summary>
	/// Sends every port row coloured yellow into repair: status 1, selection cleared, repair time
	/// from GetRepairTime. It then rebuilds both port lists and the zone counts, so the repaired
	/// ships drop off the map.
	/// </summary>
	void RepairShips()
	{
		foreach ( ShipRosterObject shipRoster in activePortRosterObjects ) {
			if ( shipRoster.shipToggle.Color == colorYellow ) {
				playerShipStatus[shipRoster.shipIndex] = 1;
				shipRoster.shipToggle.SetColor(colorGray);
				playerShipToggles[shipRoster.shipIndex] = 0;
				playerShipRepairTime[shipRoster.shipIndex] = GetRepairTime(shipRoster.shipIndex, playerShipClasses[shipRoster.shipIndex], "player");
			}
		}
		PopulatePortShips();
		PopulatePatrolShips();
		CalculatePlayerUnitsInZones();
	}
	
	/// <summary>
	/// Repair turns are a base for the designation multiplied by the damage level: Light ×2, Medium
	/// ×3, Heavy ×4, undamaged ×1. For example, a CA with Medium damage needs 3 × 3 = 9 turns. A
	/// designation not in the table gives 0.
	/// </summary>
	private int GetRepairTime(int index, int classNumber, string navy)
	{
		int repairTime = 0;
		string designation = string.Empty;
		string damage = string.Empty;
		if ( navy == "player" ) {
			if ( GameDataManager.playerNavy == 0 ) designation = uifunctions.database.rnDatabaseShipData[classNumber].shipDesignation;
			else designation = uifunctions.database.kmDatabaseShipData[classNumber].shipDesignation;
			damage = playerDamageStatus[index];
		} else {
			if ( GameDataManager.playerNavy == 0 ) designation = uifunctions.database.kmDatabaseShipData[classNumber].shipDesignation;
			else designation = uifunctions.database.rnDatabaseShipData[classNumber].shipDesignation;
			damage = enemyDamageStatus[index];
		}
		switch ( designation ) {
		case "SS": repairTime = 1; break;
		case "DD": repairTime = 1; break;
		case "CL": repairTime = 2; break;
		case "CVE": repairTime = 2; break;
		case "CA": repairTime = 3; break;
		case "BB": repairTime = 4; break;
		case "CV": repairTime = 4; break;
		case "BC": repairTime = 4; break;
		case "TB": repairTime = 1; break;
		case "HK": repairTime = 2; break;
		case "DC": repairTime = 1; break;
		}
		switch ( damage ) {
		case "Light": repairTime *= 2; break;
		case "Medium": repairTime *= 3; break;
		case "Heavy": repairTime *= 4; break;
		}
		return repairTime;
	}
	
	void SelectToggleZ()
	{
		if ( selectToggleButtonZ.StateNum == 1 ) SelectAll();
		else SelectNone();
	}
	
	void SelectToggleP()
	{
		if ( selectToggleButtonP.StateNum == 1 ) SelectAll();
		else SelectNone();
	}
	
	/// <summary>
	/// Selects or clears every repair-list row at once; 1 marks it for release in ReleaseShipsY.
	/// </summary>
	void SelectToggleE()
	{
		if ( selectToggleButtonE.StateNum == 1 ) {
			foreach ( ShipRosterObject shipRoster in activePatrolRosterObjects ) {
				playerShipToggles[shipRoster.shipIndex] = 1;
				shipRoster.shipToggle2.SetColor(colorOrange);
			}
		} else {
			foreach ( ShipRosterObject shipRoster in activePatrolRosterObjects ) {
				playerShipToggles[shipRoster.shipIndex] = 0;
				shipRoster.shipToggle2.SetColor(colorGray);
			}
		}
	}
	
	/// <summary>
	/// Out of port, selects every listed ship that has not moved this turn for movement. In port,
	/// selects every status-0 ship (toggle 2, yellow) for repair or release.
	/// </summary>
	void SelectAll()
	{
		if ( !isInPort ) {
			foreach ( ShipRosterObject shipRoster in activeRosterObjects )   {
				if ( playerShipMoves[shipRoster.shipIndex] < 1 ) {
					playerShipToggles[shipRoster.shipIndex] = 1;
					shipRoster.shipToggle.SetColor(colorBlue);
				}
			}
		} else {
			foreach ( ShipRosterObject shipRoster in activePortRosterObjects ) {
				if ( playerShipStatus[shipRoster.shipIndex] == 0 ) {
					playerShipToggles[shipRoster.shipIndex] = 2;
					shipRoster.shipToggle.SetColor(colorYellow);
				}
			}
		}
	}
	
	void ReleaseShips()
	{
		releaseShipsBox.SetActive(true);
	}
	
	void ReleaseShipsN()
	{
		releaseShipsBox.SetActive(false);
	}
	
	/// <summary>
	/// After confirmation, empties the slots of port rows toggled to 2 and repair rows toggled to
	/// 1. The display order, lists, fleet counts and zone counts are then rebuilt and saved. Chain
	/// mode hands the release to the mission manager instead.
	/// </summary>
	void ReleaseShipsY()
	{
		releaseShipsBox.SetActive(false);
		if ( GameDataManager.chainMode ) {
			if ( GameDataManager.playerNavy == 0 ) uifunctions.missionmanager.ReleaseChainRN();
			else uifunctions.missionmanager.ReleaseChainKM();
		} else {
			foreach ( ShipRosterObject shipRoster in activePortRosterObjects ) {
				if ( playerShipToggles[shipRoster.shipIndex] == 2 ) {
					playerShipToggles[shipRoster.shipIndex] = 0;
					playerShipClasses[shipRoster.shipIndex] = -1;
					playerShipInstances[shipRoster.shipIndex] = -1;
					playerShipLocations[shipRoster.shipIndex] = -1;
					playerShipRepairTime[shipRoster.shipIndex] = 0;
				}
			}
			foreach ( ShipRosterObject shipRoster in activePatrolRosterObjects ) {
				if ( playerShipToggles[shipRoster.shipIndex] == 1 ) {
					playerShipToggles[shipRoster.shipIndex] = 0;
					playerShipClasses[shipRoster.shipIndex] = -1;
					playerShipInstances[shipRoster.shipIndex] = -1;
					playerShipLocations[shipRoster.shipIndex] = -1;
					playerShipRepairTime[shipRoster.shipIndex] = 0;
					playerShipStatus[shipRoster.shipIndex] = 0;
				}
			}
			GenerateShipIndexOrder(GameDataManager.playerNavy);
			PopulatePortShips();
			PopulatePatrolShips();
			SetFleetManagerData();
			CalculatePlayerUnitsInZones();
			uifunctions.database.dynamiccampaigndata.Save();
		}
	}
	
	/// <summary>
	/// Clears all selections in the open list, restoring the dimmed colour for ships that have
	/// already moved.
	/// </summary>
	void SelectNone()
	{
		if ( !isInPort ) {
			foreach ( ShipRosterObject shipRoster in activeRosterObjects ) {
				playerShipToggles[shipRoster.shipIndex] = 0;
				if ( playerShipMoves[shipRoster.shipIndex] < 1 ) shipRoster.shipToggle.SetColor(colorGray);
				else shipRoster.shipToggle.SetColor(colorHalfGray);
			}
		} else {
			foreach ( ShipRosterObject shipRoster in activePortRosterObjects ) {
				playerShipToggles[shipRoster.shipIndex] = 0;
				shipRoster.shipToggle.SetColor(colorGray);
			}
		}
	}
	
	/// <summary>
	/// Reselects ships with exactly one move this turn.
	/// </summary>
	void SelectMoved()
	{
		foreach ( ShipRosterObject shipRoster in activeRosterObjects ) {
			if ( playerShipMoves[shipRoster.shipIndex] == 1 ) {
				playerShipToggles[shipRoster.shipIndex] = 1;
				shipRoster.shipToggle.SetColor(colorBlue);
			}
		}
	}
	
	/// <summary>
	/// Counts slots in the zone with the given status; a filter of -1 counts every status except 3.
	/// Empty slots hold zone -1, so they never match a real zone.
	/// </summary>
	private int NumberPlayerShipsInZone( int zoneNumber, int filter)
	{
		int shipsNumber = 0;
		if ( filter == -1 ) {
			for ( int i = 0; i < playerShipLocations.Length; i++ ) {
				if ( playerShipStatus[i] != 3 && playerShipLocations[i] == zoneNumber ) shipsNumber++;
			}		
		} else {
			for ( int i = 0; i < playerShipLocations.Length; i++ ) {
				if ( playerShipStatus[i] == filter && playerShipLocations[i] == zoneNumber ) shipsNumber++;
			}
		}
		return shipsNumber;
	}

	void SetHighlights( bool status ) {
		foreach ( PackedSprite h in zoneHighlight ) h.gameObject.SetActive(status);
	}
	
	void FilterN()
	{
		//No filter required
		SwitchFilter(3);
	}
	
	/// <summary>
	/// Shows a convoy icon in each zone with convoy strength, tinted bluer as strength rises: f =
	/// strength / 2, capped at 0.6. For example, strength 0.5 gives f = 0.25 and colour (0.75,
	/// 0.75, 1); any strength from 1.2 upward gives (0.4, 0.4, 1).
	/// </summary>
	void FilterC()
	{
		int i = 0;
		foreach ( PackedSprite p in convoyIcon ) {
			if ( convoyZones[i] > 0f ) {
				p.gameObject.SetActive(true);
				float f = convoyZones[i] / 2f;
				if ( f > 0.6f ) f = 0.6f;
				p.SetColor(new Color(1f-f,1f-f,1f,1f));
			} else p.gameObject.SetActive(false);
			i++;
		}
		SwitchFilter(2);
	}
	
	void ClearShipDisplays()
	{
		foreach ( PackedSprite s in playerShipIcon ) s.gameObject.SetActive(false);
		foreach ( PackedSprite s in playerSubIcon ) s.gameObject.SetActive(false);
		foreach ( PackedSprite s in enemyShipIcon ) s.gameObject.SetActive(false);
		foreach ( PackedSprite s in enemySubIcon ) s.gameObject.SetActive(false);	
	}
	
	/// <summary>
	/// Repair layer: counts status-1 ships per zone and shows each count in yellow on the ship
	/// icon.
	/// </summary>
	void FilterR()
	{
		ClearShipDisplays();
		playershipsInZone = new int[45];
		for ( int i = 0; i < playerShipLocations.Length; i++ ) {
			if ( playerShipStatus[i] == 1 ) playershipsInZone[playerShipLocations[i]]++;
		}
		int idx = 0;
		foreach ( int i in playershipsInZone ) {
			if ( i > 0 ) {
				playerShipIcon[idx].gameObject.SetActive(true);
				playerShips[idx].Text = i.ToString();
				playerShips[idx].SetColor(new Color32(175,175,0,255));
			}
			idx++;
		}
		SwitchFilter(4);
	}
	
	/// <summary>
	/// Ships layer: shows player warship and submarine counts per zone. Enemy icons appear only
	/// where encounterReport records that the enemy was seen (1 warships, 2 submarines, 3 both) and
	/// the enemy still has that kind of unit there.
	/// </summary>
	void FilterS()
	{
		ClearShipDisplays();
		Color iconColor = colorIconRed;
		if ( GameDataManager.playerNavy == 1 ) iconColor = colorIconBlue;
		for ( int i = 0; i < zoneWeather.Length; i++ ) {
			if ( playerWarshipsInZone[i] > 0 ) {
				playerShips[i].Text = playerWarshipsInZone[i].ToString();
				playerShipIcon[i].gameObject.SetActive(true);
			}
			if ( playerSubmarinesInZone[i] > 0 ) {
				playerSubs[i].Text = playerSubmarinesInZone[i].ToString();
				playerSubIcon[i].gameObject.SetActive(true);
			}
			if ( encounterReport[i] == 1 ) {
				if ( enemyWarshipsInZone[i] != 0 ) {
					enemyShipIcon[i].gameObject.SetActive(true);
					enemyShipIcon[i].SetColor(iconColor);
				}
			} else if ( encounterReport[i] == 2 ) {
				if ( enemySubmarinesInZone[i] != 0 ) {
					enemySubIcon[i].gameObject.SetActive(true);
					enemySubIcon[i].SetColor(iconColor);
				}
			} else if ( encounterReport[i] == 3 ) {
				if ( enemySubmarinesInZone[i] != 0 ) {
					enemySubIcon[i].gameObject.SetActive(true);
					enemySubIcon[i].SetColor(iconColor);
				}
				if ( enemyWarshipsInZone[i] != 0 ) {
					enemyShipIcon[i].gameObject.SetActive(true);
					enemyShipIcon[i].SetColor(iconColor);
				}			}
		}
		SwitchFilter(0);
	}
	
	void FilterW()
	{
		SwitchFilter(1);
	}
	
	/// <summary>
	/// Closes the zone panel and any combat open in currentZone, ends navigation, refreshes the
	/// active ship layer and returns to the map view.
	/// </summary>
	private void CloseInfo()
	{
		if ( encounterInZones[currentZone] != 0 ) CombatBox(false,false);
		globalDate.gameObject.SetActive(true);
		zoneHighlight[currentZone].gameObject.SetActive(false);
		zoneInfoPanel.SetActive(false);
		SetHighlights(false);
		isNavigating = false;
		if ( currentFilter == 0 ) FilterS();
		else if ( currentFilter == 4 ) FilterR();
		quitCampaignButton.SetActive(true);
	}
	
	/// <summary>
	/// Enters the port of currentZone. CloseInfo runs first so that navigation and the zone panel
	/// are shut before isInPort switches roster handling to port mode.
	/// </summary>
	private void OpenPort()
	{
		CloseInfo();
		uifunctions.pacificmap.SetActive(false);
		SetFleetManagerData();
		portInfoTime.Text = zoneInfoTime.Text;
		portInfoName.Text = GetPortName(currentZone);
		zoneInfoPanel.SetActive(false);
		filterBar.SetActive(false);
		portInfoPanel.SetActive(true);
		portInfoWeather.PlayAnim(weatherIcon[currentZone].CurAnimIndex);
		portbackdrop.SetupPortBackground(weatherIcon[currentZone].CurAnimIndex);
		zoneHighlight[currentZone].SetColor(zoneHighlightGray);
		zoneHighlight[currentZone].gameObject.SetActive(true);
		PopulatePortShips();
		PopulatePatrolShips();
		isInPort = true;
	}
	
	/// <summary>
	/// Returns from port to the zone view. Selections are cleared, and the port backdrop textures
	/// are released by setting them to null.
	/// </summary>
	private void ClosePort()
	{
		portInfoPanel.SetActive(false);
		filterBar.SetActive(true);
		globalDate.gameObject.SetActive(false);
		zoneInfoPanel.SetActive(true);
		uifunctions.pacificmap.SetActive(true);
		zoneInfoWeather.PlayAnim(weatherIcon[currentZone].CurAnimIndex);
		int numberofPlayerShipsInZone = NumberPlayerShipsInZone(currentZone,0);
		PopulateZoneShips(numberofPlayerShipsInZone,false);
		if ( currentFilter == 0 ) FilterS();
		quitCampaignButton.SetActive(false);
		isInPort = false;
		playerShipToggles = new int[playerShipClasses.Length];
		portbackdrop.waterLayerMaterial.SetTexture("_MainTex",null);
		portbackdrop.cloudLayerMaterial.SetTexture("_MainTex",null);
	}
	
	/// <summary>
	/// Display name for the port zones; any other zone gives an empty string.
	/// </summary>
	string GetPortName(int zone)
	{
		string name = string.Empty;
		switch ( zone ) {
		case 16: name = "Kiel/Wilhelmshaven"; break;
		case 10: name = "Bergen/Trondheim/Narvik"; break;
		case 22: name = "Brest/Lorient"; break;
		case 15: name = "Liverpool/Portsmouth"; break;
		case 18: name = "Halifax/Sydney"; break;
		case 9: name = "Scapa Flow"; break;
		case 30: name = "Alexandria"; break;
		case 29: name = "Gibraltar"; break;
		}
		return name;
	}

	private void CampaignNavigation()
	{
		isNavigating = true;
		surroundingZones = GetSurroundingZones(currentZone,true);
	}
	
	/// <summary>
	/// Shows exactly one map layer after hiding them all. Layer 3 also shows the late-opening port
	/// groups once their turns are reached, and shows the resupply markers only for a navy-1
	/// player.
	/// </summary>
	private void SwitchFilter( int index )
	{
		ClearFilters();
		switch ( index ) {
		case 0: shipsGroup.SetActive(true); currentFilter = 0; break;
		case 1: weatherGroup.SetActive(true); currentFilter = 1; break;
		case 2: convoyGroup.SetActive(true); currentFilter = 2; break;
		case 3:
			nameGroup.SetActive(true);
			currentFilter = 3;
			if ( campaignTurn >= norwayOwned ) norwayPorts.SetActive(true);
			else norwayPorts.SetActive(false);
			if ( campaignTurn >= franceOwned ) francePorts.SetActive(true);
			else francePorts.SetActive(false);
			if ( GameDataManager.playerNavy == 0 ) {
				resupplyVessels[0].SetActive(false);
				resupplyVessels[1].SetActive(false);
				resupplyVessels[2].SetActive(false);
			} else {
				resupplyVessels[0].SetActive(true);
				resupplyVessels[1].SetActive(true);
				resupplyVessels[2].SetActive(true);
			}
			break;
		case 4: shipsGroup.SetActive(true); currentFilter = 4; break;
		case 5: shipsGroup.SetActive(true); currentFilter = 5; break;
		}
	}
	
	/// <summary>
	/// Handles a click on any roster toggle; the data holds the fleet slot. Mission and chain modes
	/// only cycle colours, which the mission manager reads as selection. In the campaign, "toggle"
	/// rows switch between 0 and 2 in port, or between 0 and 1 (move) on the map, while "toggle2"
	/// rows switch between 0 and 1 (orange).
	/// </summary>
	public void ShipToggle( IUIObject control )
	{
		UIButton b = (UIButton)control;
		int i = (int)b.Data;
		if ( GameDataManager.missionMode ) {
			if (  uifunctions.missionmanager.currentMission == 0 ) {
				if ( b.name == "toggle" ) {
					if ( b.Color == colorBlue ) b.SetColor(colorYellow);
					else b.SetColor(colorBlue);
				} else {
					if ( b.Color == colorRed ) b.SetColor(colorYellow);
					else b.SetColor(colorRed);
				}
			}
			return;
		}
		if ( GameDataManager.chainMode ) {
			if ( b.name == "toggle" && GameDataManager.playerNavy == 0 ) {
				if ( b.Color == colorBlue ) {
					b.SetColor(colorYellow);
				} else if ( b.Color == colorYellow ) {
					b.SetColor(colorGray);
				} else {
					// In chain mode a gray row returns to the navy colour only while fewer than 3
					// ships are chosen; otherwise it goes to yellow.
					if ( uifunctions.missionmanager.NumberofPlayerChain() < 3 ) b.SetColor(colorBlue);
					else b.SetColor(colorYellow);
				}
			} else if ( b.name == "toggle2" && GameDataManager.playerNavy == 1 ) {
				if ( b.Color == colorRed ) {
					b.SetColor(colorYellow);
				} else if ( b.Color == colorYellow ) {
					b.SetColor(colorGray);
				} else  {
					if ( uifunctions.missionmanager.NumberofPlayerChain() < 3 ) b.SetColor(colorRed);
					else b.SetColor(colorYellow);
				}
			}		
			return;
		}
		// Red rows and any click while the combat box is open are ignored.
		if ( b.Color == colorRed || combatBox.activeSelf ) return; //Can't select a damaged ship
		if ( b.name == "toggle" ) {
			if ( isInPort ) { //If we are in port, toggle on / off
				if ( playerShipToggles[i] != 0 ) {
					b.SetColor(colorGray);
					playerShipToggles[i] = 0;
				} else {
					b.SetColor(colorYellow);
					playerShipToggles[i] = 2;
				}
			} else {
				// Ships that are locked, have already moved, or are in repair cannot be chosen for
				// movement.
				if ( playerShipToggles[i] == -1 || playerShipMoves[i] == 1 || playerShipStatus[i] == 1 ) return; //Can't move a moved ship, or one in combat
				if ( playerShipToggles[i] != 0) { //Emergency toggle off option
					playerShipToggles[i] = 0;
					b.SetColor(colorGray);					
				} else {
					// Selection for movement needs an open navigation state, which
					// PopulateZoneShips sets up.
					if ( isNavigating ) {
						playerShipToggles[i] = 1; //Select for movement
						b.SetColor(colorBlue);
					}
				}
			}
		} else {
			if ( playerShipToggles[i] != 0) {
				playerShipToggles[i] = 0;
				b.SetColor(colorGray);					
			} else {
				playerShipToggles[i] = 1;
				b.SetColor(colorOrange);
			}
		}
	}
	
	/// <summary>
	/// Moves the green highlight to the clicked summary row; the data holds the row index.
	/// </summary>
	void ShipSummaryToggle( IUIObject control )
	{
		UIButton b = (UIButton)control;
		int i = (int)b.Data;
		activeRosterObjects[summaryIndex].shipToggle2.SetColor(colorGray);
		activeRosterObjects[i].shipToggle2.SetColor(colorGreen);
		summaryIndex = i;
	}
	
	/// <summary>
	/// Highlights the clicked instance and shows its name. The data is page-relative, so nextFifty
	/// * 50 is added to index the full name list.
	/// </summary>
	void ShipInstanceToggle( IUIObject control )
	{
		UIButton shipInstanceToggle = (UIButton)control;
		int i = (int)shipInstanceToggle.Data;
		activeShipInstancesObjects[currentShipInstance].shipToggle2.SetColor(colorGray);
		if ( GameDataManager.playerNavy == 0 ) uifunctions.shipname.Text = uifunctions.database.rnDatabaseShipData[GameDataManager.ActiveShip].instancesInClass[i+(nextFifty*50)];
		else uifunctions.shipname.Text = uifunctions.database.kmDatabaseShipData[GameDataManager.ActiveShip].instancesInClass[i+(nextFifty*50)];
		activeShipInstancesObjects[i].shipToggle2.SetColor(colorGreen);
		currentShipInstance = i;
	}
	
	/// <summary>
	/// Ends the campaign on turn 32 or later by showing the end-of-campaign event page and setting
	/// campaignOver, which turns every later NextTurn into the marketing screen.
	/// </summary>
	private bool CheckCampaignOver()
	{
		if ( campaignTurn >= 32 ) {
			EventDisplay(15);
			rndEventTitle.Text = "Battle of the Atlantic LITE Complete";
			rndEventText.Text = "\nPurchase the FULL VERSION for NO ADVERTISEMENTS, NO IN-APP PURCHASES\nand the following additional features...";
			randomEventMaterial.SetTexture("_MainTex",(Texture)Resources.Load("background/event_surface_raider_3"));
			campaignOver = true;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Average monthly merchant tonnage of the navy-0 side, with months = turn / 8 + 1. For
	/// example, turn 20 gives 3 months, and 450,000 tons gives a score of 150,000.
	/// </summary>
	private int GetCampaignScore()
	{
		int months = campaignTurn / 8 + 1;
		int score = 0;
		if ( GameDataManager.playerNavy == 0 ) score = pMerchantTons / months;
		else score = eMerchantTons / months;
		return score;
	}
	
	/// <summary>
	/// Advances the campaign. Enemy movement runs once per turn, guarded by enemyMoved. CheckZones
	/// may stop the turn to show one event or encounter; closing it calls NextTurn again, which
	/// resumes here without moving the enemy twice. Only when CheckZones finds nothing more does
	/// the turn counter, clock and the rest advance.
	/// </summary>
	public void NextTurn()
	{
		if ( campaignOver ) {
			filterBar.SetActive(false);
			uifunctions.marketingBox.SetActive(true);
			uifunctions.marketingBoxPageNumber = 0;
			uifunctions.MarketingPage();
			rndEventPage.SetActive(false);
			return;
		}
		if ( !campaignOver ) {
			if ( !enemyMoved ) {
				MoveEnemyOnMap();
				CalculateEnemyUnitsInZones();	
				// The enemy has moved, so all sightings from the last turn are cleared.
				encounterReport = new int[45];
				enemyMoved = true;
			}
			// Per-turn check markers persist until this returns false, so already-resolved zones
			// are skipped on re-entry.
			if ( CheckZones() ) return;
			UpdateClock();
			enemyMoved = false;
			campaignTurn++;
			globalDate.gameObject.SetActive(true);
			// Resets the once-per-turn markers only after the turn is committed.
			encounterInZonesDone = new int[45];
			airchecked = false;
			pAirAttack = false;
			eAirAttack = false;
			SetConvoys();
			for ( int i = 0; i < playerShipMoves.Length; i++ ) playerShipMoves[i] = 0;
			GenerateWeather(false);	
			if ( !isInPort ) {
				int numberofPlayerShipsInZone = NumberPlayerShipsInZone(currentZone,0);
				if ( numberofPlayerShipsInZone > 0 ) PopulateZoneShips(numberofPlayerShipsInZone,false);
			} else { //wouldn't have let us get here unless there are ships in port
				int numberofPlayerShipsInZone = NumberPlayerShipsInZone(currentZone,-1);
				if ( numberofPlayerShipsInZone > 0 ) PopulateZoneShips(numberofPlayerShipsInZone,false);
			}
			//Count down damage times by 1
			for ( int i = 0; i < playerShipRepairTime.Length; i++ ) {
				if ( playerShipRepairTime[i] > 0 ) {
					playerShipRepairTime[i]--;
					if ( playerShipRepairTime[i] == 0 ) { //No longer damaged, repaired, move back to port
						playerShipRepairTime[i] = -campaignTurn;
						playerShipStatus[i] = 0;
						//Reset player ship damage stuff
						int[] rosterShipDamage = uifunctions.database.GetRosterShipDamage(i, "player");
						for ( int j = 0; j < rosterShipDamage.Length; j++ ) rosterShipDamage[j] = 0;
						playerPrimaryAmmo[i] = playerDatabaseShipData[playerShipClasses[i]].primaryAmmo;
						playerSecondaryAmmo[i] = playerDatabaseShipData[playerShipClasses[i]].secondaryAmmo;
						playerTorpedoAmmo[i] = playerDatabaseShipData[playerShipClasses[i]].torpedoAmmo;						
					}
				}
			}
			for ( int i = 0; i < enemyShipRepairTime.Length; i++ ) {
				if ( enemyShipRepairTime[i] > 0 ) {
					enemyShipRepairTime[i]--;
					if ( enemyShipRepairTime[i] == 0 ) { //No longer damaged, repaired, move back to port
						enemyShipRepairTime[i] = -campaignTurn;
						enemyShipStatus[i] = 0;
						//Reset enemy ship damage stuff
						int[] rosterShipDamage = uifunctions.database.GetRosterShipDamage(i, "enemy");
						for ( int j = 0; j < rosterShipDamage.Length; j++ ) rosterShipDamage[j] = 0;
						enemyPrimaryAmmo[i] = enemyDatabaseShipData[enemyShipClasses[i]].primaryAmmo;
						enemySecondaryAmmo[i] = enemyDatabaseShipData[enemyShipClasses[i]].secondaryAmmo;
						enemyTorpedoAmmo[i] = enemyDatabaseShipData[enemyShipClasses[i]].torpedoAmmo;						
					}
				}
			}		
			// Checked after repairs, so the final turn's state is complete before the end screen.
			if ( CheckCampaignOver() ) return;
		} else if ( campaignOver ) {
			filterBar.SetActive(false);
			uifunctions.marketingBox.SetActive(true);
			uifunctions.marketingBoxPageNumber = 0;
			uifunctions.MarketingPage();
			rndEventPage.SetActive(false);
			return;		
		}
		// The AI fleet may buy reinforcements each turn, from the navy the player is not using.
		if ( GameDataManager.playerNavy == 0 ) EnemyBuyAxisShips();
		else EnemyBuyAlliedShips();
		CloseInfo();
		SetWarBar();
		CalculatePlayerUnitsInZones();
		CalculateEnemyUnitsInZones();
		SetEnemyDisturbed();
		RestockAmmo();
		SetDamageNames();
		FilterS();
		SetHighlights(false);
		// Saves after every committed turn.
		uifunctions.database.dynamiccampaigndata.Save();
		campaignOverChecked = false;
		quitCampaignButton.SetActive(true);
		randomEventMaterial.SetTexture("_MainTex",null);
		// Event backgrounds are loaded with Resources.Load, so unused textures are released once
		// the event page closes.
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Updates each enemy ship's idle counter from this turn's sightings: 1 if its kind was seen in
	/// its zone (both kinds on report 3), otherwise one more turn.
	/// </summary>
	private void SetEnemyDisturbed()
	{
		for ( int i = 0; i < enemyShipClasses.Length; i++ ) {
			if ( enemyShipClasses[i] != -1 ) {
				if ( encounterReport[enemyShipLocations[i]] == 3 ) enemyLastDisturbed[i] = 1;
				else if ( encounterReport[enemyShipLocations[i]] == 1 ) {
					if ( !enemyDatabaseShipData[enemyShipClasses[i]].isSubmarine ) enemyLastDisturbed[i] = 1;
					else enemyLastDisturbed[i]+=1;
				} else if ( encounterReport[enemyShipLocations[i]] == 2 ) {
					if ( enemyDatabaseShipData[enemyShipClasses[i]].isSubmarine ) enemyLastDisturbed[i] = 1;
					else enemyLastDisturbed[i]+=1;
				} else enemyLastDisturbed[i]+=1;					
			}
		}
	}
	
	/// <summary>
	/// Refills ammunition for the navy-1 fleet in zones 12, 26 and 39. That fleet is the enemy when
	/// the player is navy 0, and the player's fleet otherwise.
	/// </summary>
	void RestockAmmo()
	{
		if ( GameDataManager.playerNavy == 0 ) { //Enemy Restock 12,26,39
			for ( int i = 0; i < enemyShipLocations.Length; i++ ) {
				if ( enemyShipLocations[i] == 12 || enemyShipLocations[i] == 26 || enemyShipLocations[i] == 39 ) {
					enemyPrimaryAmmo[i] = enemyDatabaseShipData[enemyShipClasses[i]].primaryAmmo;
					enemySecondaryAmmo[i] = enemyDatabaseShipData[enemyShipClasses[i]].secondaryAmmo;
					enemyTorpedoAmmo[i] = enemyDatabaseShipData[enemyShipClasses[i]].torpedoAmmo;				
				}
			}
		} else {
			for ( int i = 0; i < playerShipLocations.Length; i++ ) {
				if ( playerShipLocations[i] == 12 || playerShipLocations[i] == 26 || playerShipLocations[i] == 39 ) {
					playerPrimaryAmmo[i] = playerDatabaseShipData[playerShipClasses[i]].primaryAmmo;
					playerSecondaryAmmo[i] = playerDatabaseShipData[playerShipClasses[i]].secondaryAmmo;
					playerTorpedoAmmo[i] = playerDatabaseShipData[playerShipClasses[i]].torpedoAmmo;				
				}
			}
		}
	}
	
	/// <summary>
	/// Lights up to 20 war-bar segments: score / target × 20, scaled down linearly before turn 100.
	/// For example, a score of 150,000 against 300,000 at turn 50 gives 10 × 0.5 = 5, so segments
	/// 0–4 are lit.
	/// </summary>
	private void SetWarBar()
	{
		int playerScore = GetCampaignScore();
		int gamescore = 300000;
		if ( pearlHarbour ) gamescore = 700000;
		float scaleValue = (float)playerScore / gamescore * 20;
		if ( campaignTurn < 100 ) scaleValue *= campaignTurn/100f;
		for ( int i = 0; i < 20; i++ ) {
			if ( i < scaleValue ) warbar.bars[i].SetColor(warbar.colors[1]);
			else warbar.bars[i].SetColor(warbar.colors[0]);
		}
	}

	/// <summary>
	/// Rebuilds both damage label arrays from element 29 of each occupied slot's roster damage
	/// array.
	/// </summary>
	void SetDamageNames()
	{
		playerDamageStatus = new string[playerShipClasses.Length];
		enemyDamageStatus = new string[enemyShipClasses.Length];
		for( int i = 0; i < playerShipClasses.Length; i++ ) {
			if ( playerShipClasses[i] != -1 ) {
				int[] rosterShipDamage = uifunctions.database.GetRosterShipDamage(i, "player");
				playerDamageStatus[i] = GetDamageName( rosterShipDamage[29] );
			}
			if ( enemyShipClasses[i] != -1 ) {
				int[] rosterShipDamage = uifunctions.database.GetRosterShipDamage(i, "enemy");
				enemyDamageStatus[i] = GetDamageName( rosterShipDamage[29] );
			}
		}
	}
	
	/// <summary>
	/// Damage total to label: 0 none, 1–75 Light, 76–150 Medium, above 150 Heavy. For example, 140
	/// is Medium.
	/// </summary>
	string GetDamageName(int amount)
	{
		string returnString = string.Empty;
		if ( amount == 0 ) returnString = string.Empty;
		else if ( amount <= 75 ) returnString = "Light";
		else if ( amount <= 150 ) returnString = "Medium";
		else returnString = "Heavy";
		return returnString;
	}
	
	/// <summary>
	/// The navy-1 AI makes two purchase attempts per turn, with a fleet limit of 30, or 40 with
	/// option 5. The count loop stops at the first empty slot, which becomes spot. If there is no
	/// empty slot, the count is 40 and no purchase is made, so spot = -1 is never used. Each
	/// purchase takes the first free instance of its class and starts in zone 16 with full
	/// ammunition.
	/// </summary>
	void EnemyBuyAxisShips()
	{
		//count number of axis ships
		int shipsNumber = 0;
		int spot = -1;
		bool updated = false;
		int limit = 30;
		if ( uifunctions.gamedatamanager.optionsSettings[5] ) limit = 40;
		for ( int i = 0; i < enemyShipClasses.Length; i++ ) {
			if ( enemyShipClasses[i] != -1 ) shipsNumber++;
			else {
				if ( spot == -1 ) {
					spot = i;
					break;
				}
			}
		}
		int randomShip = -1;
		if ( shipsNumber < limit ) {
			shipsNumber++;
			// The first attempt always picks class 13 or 14, the classes counted as navy-1
			// submarines.
			randomShip = Random.Range(13,15);
		}
		if ( randomShip != -1 ) {
			uifunctions.classInstanceStatus = SetClassInstanceAvailability(randomShip,false);
			for ( int i = 0; i < uifunctions.classInstanceStatus.Length; i++ ) {
				if ( uifunctions.classInstanceStatus[i] == 0 ) {
					enemyShipClasses[spot] = randomShip;
					enemyShipInstances[spot] = i;
					enemyShipLocations[spot] = 16;
					enemyShipStatus[spot] = 0;
					enemyShipRepairTime[spot] = 0;
					enemyPrimaryAmmo[spot] = enemyDatabaseShipData[randomShip].primaryAmmo;
					enemySecondaryAmmo[spot] = enemyDatabaseShipData[randomShip].secondaryAmmo;
					enemyTorpedoAmmo[spot] = enemyDatabaseShipData[randomShip].torpedoAmmo;
					updated = true;
					break;
				}
			}
		}
		
		shipsNumber = 0;
		spot = -1;
		randomShip = -1;
		for ( int i = 0; i < enemyShipClasses.Length; i++ ) {
			if ( enemyShipClasses[i] != -1 ) shipsNumber++;
			else {
				if ( spot == -1 ) {
					spot = i;
					break;
				}
			}
		}
		if ( shipsNumber < limit ) {
			shipsNumber++;
			randomShip = Random.Range(0,18);
			// The second attempt draws from the buyable list and is dropped if the class's
			// availability turn has not yet been reached.
			int[] buyableClasses = new int[]{0,1,2,3,4,5,6,7,8,9,10,11,12,13,14,17,18,19};
			randomShip = buyableClasses[randomShip];
			if ( campaignTurn < uifunctions.database.kmClassAvailability[randomShip] ) randomShip = -1;
		}
		if ( randomShip != -1 && randomShip != 15 && randomShip != 16 ) {
			uifunctions.classInstanceStatus = SetClassInstanceAvailability(randomShip,false);
			for ( int i = 0; i < uifunctions.classInstanceStatus.Length; i++ ) {
				if ( uifunctions.classInstanceStatus[i] == 0 ) {
					enemyShipClasses[spot] = randomShip;
					enemyShipInstances[spot] = i;
					enemyShipLocations[spot] = 16;
					enemyShipStatus[spot] = 0;
					enemyShipRepairTime[spot] = 0;
					enemyPrimaryAmmo[spot] = enemyDatabaseShipData[randomShip].primaryAmmo;
					enemySecondaryAmmo[spot] = enemyDatabaseShipData[randomShip].secondaryAmmo;
					enemyTorpedoAmmo[spot] = enemyDatabaseShipData[randomShip].torpedoAmmo;
					updated = true;
					break;
				}
			}
		}
		// New ships need a place in the enemy display order.
		if ( updated ) GenerateShipIndexOrder(1);
	}
	
	/// <summary>
	/// The navy-0 AI mirrors EnemyBuyAxisShips. The first attempt draws from classes 15–29 and 37,
	/// the second from a wider list; both respect availability turns and place new ships in zone
	/// 15.
	/// </summary>
	void EnemyBuyAlliedShips()
	{
		//count number of allied ships
		int shipsNumber = 0;
		int spot = -1;
		bool updated = false;
		int limit = 30;
		if ( uifunctions.gamedatamanager.optionsSettings[5] ) limit = 40;
		for ( int i = 0; i < enemyShipClasses.Length; i++ ) {
			if ( enemyShipClasses[i] != -1 ) shipsNumber++;
			else {
				if ( spot == -1 ) {
					spot = i;
					break;
				}
			}
		}
		int randomShip = -1;
		if ( shipsNumber < limit ) {
			shipsNumber++;
			randomShip = Random.Range(0,16);
			int[] buyableClasses = new int[]{15,16,17,18,19,20,21,22,23,24,25,26,27,28,29,37};
			randomShip = buyableClasses[randomShip];
			if ( campaignTurn < uifunctions.database.rnClassAvailability[randomShip] ) randomShip = -1;
		}
		if ( randomShip != -1 ) {
			uifunctions.classInstanceStatus = SetClassInstanceAvailability(randomShip,false);
			for ( int i = 0; i < uifunctions.classInstanceStatus.Length; i++ ) {
				if ( uifunctions.classInstanceStatus[i] == 0 ) {
					enemyShipClasses[spot] = randomShip;
					enemyShipInstances[spot] = i;
					enemyShipLocations[spot] = 15;
					enemyShipStatus[spot] = 0;
					enemyShipRepairTime[spot] = 0;
					enemyPrimaryAmmo[spot] = enemyDatabaseShipData[randomShip].primaryAmmo;
					enemySecondaryAmmo[spot] = enemyDatabaseShipData[randomShip].secondaryAmmo;
					enemyTorpedoAmmo[spot] = enemyDatabaseShipData[randomShip].torpedoAmmo;
					updated = true;
					break;
				}
			}			
		}
		shipsNumber = 0;
		spot = -1;
		randomShip = -1;
		for ( int i = 0; i < enemyShipClasses.Length; i++ ) {
			if ( enemyShipClasses[i] != -1 ) shipsNumber++;
			else {
				if ( spot == -1 ) {
					spot = i;
					break;
				}
			}
		}
		if ( shipsNumber < limit ) {
			shipsNumber++;
			randomShip = Random.Range(0,33);
			int[] buyableClasses = new int[]{0,1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,19,20,21,22,23,24,25,26,27,28,29,36,37,38};
			randomShip = buyableClasses[randomShip];
			if ( campaignTurn < uifunctions.database.rnClassAvailability[randomShip] ) randomShip = -1;
		}
		if ( randomShip != -1 ) {
			uifunctions.classInstanceStatus = SetClassInstanceAvailability(randomShip,false);
			for ( int i = 0; i < uifunctions.classInstanceStatus.Length; i++ ) {
				if ( uifunctions.classInstanceStatus[i] == 0 ) {
					enemyShipClasses[spot] = randomShip;
					enemyShipInstances[spot] = i;
					enemyShipLocations[spot] = 15;
					enemyShipStatus[spot] = 0;
					enemyShipRepairTime[spot] = 0;
					enemyPrimaryAmmo[spot] = enemyDatabaseShipData[randomShip].primaryAmmo;
					enemySecondaryAmmo[spot] = enemyDatabaseShipData[randomShip].secondaryAmmo;
					enemyTorpedoAmmo[spot] = enemyDatabaseShipData[randomShip].torpedoAmmo;
					updated = true;
					break;
				}
			}			
		}	
		if ( updated ) GenerateShipIndexOrder(0);
	}
	
	/// <summary>
	/// Puts an enemy ship into repair at the given port; the repair time depends on its current
	/// damage label.
	/// </summary>
	private void MoveEnemyShipToPort( int index, int portZone )
	{
		enemyShipStatus[index] = 1;
		enemyShipRepairTime[index] = GetRepairTime(index,enemyShipClasses[index],"enemy");
		enemyShipLocations[index] = portZone;
	}
	
	/// <summary>
	/// Moves each active enemy ship once per turn. Damaged or low-ammunition ships head to port
	/// only after staying idle for as many turns as the port is far; otherwise there is a 75%
	/// chance of stepping to a random neighbouring zone. Formation partners follow their leader,
	/// and movedArray stops a moved partner from being re-paired.
	/// </summary>
	public void MoveEnemyOnMap()
	{
		bool[] movedArray = new bool[40];
		for ( int i = 0; i < enemyShipClasses.Length; i++) {
			int currentGrid = enemyShipLocations[i];
			if ( enemyShipClasses[i] != -1 && enemyShipRepairTime[i] < 1 ) {
				int closestPortDistance = 8;
				int lastDisturbedNo = enemyLastDisturbed[i];
				Vector2 gridposition = zoneCoordinates[currentGrid];
				bool forcePortRedirect = false;
				bool needResupply = false;
				bool needRepair = false;
				if ( GameDataManager.playerNavy == 0 ) {
					// Below one fifth of the class's primary or torpedo load counts as needing
					// supply. For example, 15 rounds against a load of 100 is below 20.
					if ( enemyPrimaryAmmo[i] < enemyDatabaseShipData[enemyShipClasses[i]].primaryAmmo / 5 ) needResupply = true;
					else if ( enemyTorpedoAmmo[i] < enemyDatabaseShipData[enemyShipClasses[i]].torpedoAmmo / 5 ) needResupply = true;
					if ( enemyDamageStatus[i] != string.Empty ) needRepair = true;
					if ( needResupply || needRepair ) {
						int[] closestPort = GetDistanceToClosestPort(currentGrid, needRepair);
						closestPortDistance = closestPort[0];
						int closestPortZone = closestPort[1];
						// An idle counter of at least the port distance (capped at 7) allows the
						// trip.
						if ( lastDisturbedNo >= closestPortDistance ) {
							// Zones 12, 26 and 39 refill ammunition on the spot; other port zones
							// start a repair.
							if ( closestPortZone == 12 || closestPortZone == 26 || closestPortZone == 39 ) {
								//Refit at resupply ship
								enemyPrimaryAmmo[i] = enemyDatabaseShipData[enemyShipClasses[i]].primaryAmmo;
								enemySecondaryAmmo[i] = enemyDatabaseShipData[enemyShipClasses[i]].secondaryAmmo;
								enemyTorpedoAmmo[i] = enemyDatabaseShipData[enemyShipClasses[i]].torpedoAmmo;
								enemyShipLocations[i] = closestPortZone;
							} else {
								//Refit at Port
								MoveEnemyShipToPort(i,closestPortZone);
							}
							forcePortRedirect = true;
						}
					}
				} else { //Allied
					// For the navy-0 AI, low ammunition and damage both send the ship for repair,
					// and only the main ports are considered.
					if ( enemyPrimaryAmmo[i] < enemyDatabaseShipData[enemyShipClasses[i]].primaryAmmo / 5 ) needRepair = true;
					else if ( enemyTorpedoAmmo[i] < enemyDatabaseShipData[enemyShipClasses[i]].torpedoAmmo / 5 ) needRepair = true;
					else if ( enemyDamageStatus[i] != string.Empty ) needRepair = true;
					if ( needRepair ) {
						int[] closestPort = GetDistanceToClosestPort(currentGrid, needRepair);
						closestPortDistance = closestPort[0];
						int closestPortZone = closestPort[1];
						if ( lastDisturbedNo >= closestPortDistance ) {
							MoveEnemyShipToPort(i,closestPortZone);
							forcePortRedirect = true;
						}
					}
				}
				int counter = 6;
				// A ship sent to port skips the random move this turn.
				if ( forcePortRedirect ) counter = 0;
				// Any unmoved ship sharing the zone may be paired with this one, with a 50% chance
				// each.
				for ( int j = 0; j < enemyShipLocations.Length; j++ ) {
					if ( enemyShipLocations[j] == enemyShipLocations[i] && enemyInFormationWith[j] != i && enemyShipRepairTime[i] < 1 && !movedArray[j] ) {
						if ( Random.value > 0.5f ) {
							enemyInFormationWith[j] = i;
							enemyInFormationWith[i] = j;
						}
					}
				}
				if ( counter == 6 ) {
					bool alreadyMoved = false;
					if ( needRepair ) {
						// Damaged ships in rows with y above 13 have a 75% chance to head NW or N
						// (neighbour positions 0 or 1), trying the other direction if one is
						// missing.
						if ( gridposition.y > 13 ) {
							if ( Random.value < 0.75f ) {
								alreadyMoved = true;
								int[] surroundingZones = GetSurroundingZones(enemyShipLocations[i],false);
								int direction = 0;
								int backupDirection = 1;
								if ( Random.value < 0.5f ) {
									direction = 1;
									backupDirection = 0;
								}
								if ( surroundingZones[direction] != -1 ) enemyShipLocations[i] = surroundingZones[direction];
								else if ( surroundingZones[backupDirection] != -1 ) enemyShipLocations[i] = surroundingZones[backupDirection];
								else alreadyMoved = false; //No zone available - guess we didn't move after all
							}
						}
					}
					if ( !alreadyMoved ) {
						if ( Random.value < 0.75f ) {
							int[] surroundingZones = GetSurroundingZones(enemyShipLocations[i],false);
							// Up to six random picks among the six neighbour positions; if all hit
							// -1, the last existing neighbour is taken.
							int randomSelect = Random.Range(0,6);
							if ( surroundingZones[randomSelect] != -1 ) enemyShipLocations[i] = surroundingZones[randomSelect];
							else {
								randomSelect = Random.Range(0,6);
								if ( surroundingZones[randomSelect] != -1 ) enemyShipLocations[i] = surroundingZones[randomSelect];
								else {
									randomSelect = Random.Range(0,6);
									if ( surroundingZones[randomSelect] != -1 ) enemyShipLocations[i] = surroundingZones[randomSelect];
									else {
										randomSelect = Random.Range(0,6);
										if ( surroundingZones[randomSelect] != -1 ) enemyShipLocations[i] = surroundingZones[randomSelect];
										else {
											randomSelect = Random.Range(0,6);
											if ( surroundingZones[randomSelect] != -1 ) enemyShipLocations[i] = surroundingZones[randomSelect];
											else {
												randomSelect = Random.Range(0,6);
												if ( surroundingZones[randomSelect] != -1 ) enemyShipLocations[i] = surroundingZones[randomSelect];
												else {
													for ( int j = 0; j < surroundingZones.Length; j++ ) if ( surroundingZones[j] != -1 ) enemyShipLocations[i] = surroundingZones[j];
												}
											}
										}
									}
								}
							}
						}
					}
				}
				movedArray[i] = true;

				// For a navy-0 player, enemy surface ships never stay in zone 29: they move on to
				// 28 (60%) or 22.
				if ( GameDataManager.playerNavy == 0 && enemyShipLocations[i] == 29 && enemyDatabaseShipData[enemyShipClasses[i]].shipDesignation != "SS" ) {
					if ( Random.value < 0.6f ) enemyShipLocations[i] = 28;
					else enemyShipLocations[i] = 22;
				}
				
				//Move Formation With If It Exists
				if ( enemyInFormationWith[i] != -1 && enemyShipClasses[i] != -1 && enemyShipRepairTime[enemyInFormationWith[i]] < 1 ) {
					enemyShipLocations[enemyInFormationWith[i]] = enemyShipLocations[i];
					movedArray[enemyInFormationWith[i]] = true;
				}
			}		
		}
	}
	
	/// <summary>
	/// Returns {distance, zone} for the nearest port of the moving enemy's navy, measured with
	/// DistanceToZone. Against a navy-0 player, zones 10 and 22 count only after franceOwned, and
	/// resupply zones count only when no repair is needed. The distance is capped at 7, e.g. 9
	/// becomes 7.
	/// </summary>
	private int[] GetDistanceToClosestPort( int currentGrid, bool needToRepair )
	{
		int distance = 0;
		int distanceToPort = 0;
		int portZone = 15;
		if ( GameDataManager.playerNavy == 0 ) {
			distanceToPort = DistanceToZone(currentGrid,16);
			distance = distanceToPort;
			portZone = 16;
			if ( campaignTurn > franceOwned ) {
				distanceToPort = DistanceToZone(currentGrid,10);
				if ( distanceToPort < distance ) {
					distance = distanceToPort;
					portZone = 10;
				}
				distanceToPort = DistanceToZone(currentGrid,22);
				if ( distanceToPort < distance ) {
					distance = distanceToPort;
					portZone = 22;
				}
			}
			if ( !needToRepair ) {
				distanceToPort = DistanceToZone(currentGrid,12);
				if ( distanceToPort < distance ) {
					distance = distanceToPort;
					portZone = 12;
				}
				distanceToPort = DistanceToZone(currentGrid,26);
				if ( distanceToPort < distance ) {
					distance = distanceToPort;
					portZone = 26;
				}
				distanceToPort = DistanceToZone(currentGrid,39);
				if ( distanceToPort < distance ) {
					distance = distanceToPort;
					portZone = 39;
				}
			}
		} else {
			distanceToPort = DistanceToZone(currentGrid,15);
			distance = distanceToPort;
			portZone = 15;
			distanceToPort = DistanceToZone(currentGrid,9);
			if ( distanceToPort < distance ) {
				distance = distanceToPort;
				portZone = 9;
			}
			distanceToPort = DistanceToZone(currentGrid,18);
			if ( distanceToPort < distance ) {
				distance = distanceToPort;
				portZone = 18;
			}
			distanceToPort = DistanceToZone(currentGrid,29);
			if ( distanceToPort < distance ) {
				distance = distanceToPort;
				portZone = 29;
			}
		}
		if ( distance > 7 ) distance = 7;
		return new int[2]{ distance, portZone };
	}
	
	/// <summary>
	/// Opens the war summary with the loss tallies, renown, merchant rate and roster, and moves the
	/// war bar into the summary panel.
	/// </summary>
	void WarSummary()
	{
		sunkListObject.SetActive(false);
		warSummaryObject.SetActive(true);
		summaryDate.Text = globalDate.Text;
		warbar.transform.parent = warSummaryObject.transform;
		SetFleetManagerData();
		filterBar.SetActive(false);
		playerNavyLost.Text = pShipsSunk.ToString();
		playerNavyTonnage.Text = string.Format("{0:#,0}",pShipTons) + " tons";
		playerMerchantLost.Text = pMerchantsSunk.ToString();
		playerMerchantTonnage.Text = string.Format("{0:#,0}",pMerchantTons) + " tons";
		enemyNavyLost.Text = eShipsSunk.ToString();
		enemyNavyTonnage.Text = string.Format("{0:#,0}",eShipTons) + " tons";
		enemyMerchantLost.Text = eMerchantsSunk.ToString();
		enemyMerchantTonnage.Text = string.Format("{0:#,0}",eMerchantTons) + " tons";
		summaryRenown.Text = "Renown " + string.Format("{0:#,0}",currentRenown);
		// Same monthly average as GetCampaignScore: turn / 8 + 1 months.
		int months = campaignTurn / 8 + 1;
		if ( GameDataManager.playerNavy == 0 ) alliesMerchantRate.Text = "Allied Merchants Sunk / Month:\n" + string.Format("{0:#,0}",pMerchantTons / months) + " tons";
		else alliesMerchantRate.Text = "Allied Merchants Sunk / Month:\n" + string.Format("{0:#,0}",eMerchantTons / months) + " tons";
		//Axis Warship Flag
		if ( GameDataManager.playerNavy == 0 ) {
			pSummaryFlag.PlayAnim(0);
			eSummaryFlag.PlayAnim(1);
		} else {
			pSummaryFlag.PlayAnim(1);
			eSummaryFlag.PlayAnim(0);
		}
		alliesTargetRate.Text = string.Empty;
		PopulateSummaryShips();
		summaryIndex = 0;
	}
			
	/// <summary>
	/// Centres the map on a zone and opens the event page titled with the zone name and date;
	/// callers then overwrite the title or text as needed.
	/// </summary>
	private void EventDisplay(int zone)
	{
		Vector3 position = zoneButton[zone].transform.localPosition;
		map.localPosition = new Vector3(-position.x + 14, -position.y + 68, map.localPosition.z);
		currentZone = zone;
		combatBox.SetActive(false);
		filterBar.SetActive(false);
		zoneInfoPanel.SetActive(false);
		rndEventPage.SetActive(true);
		rndEventTitle.Text = zoneInfoNames[zone];
		rndEventDate.Text = zoneInfoTime.Text;
	}
	
	/// <summary>
	/// True only if both rosters are non-empty and fully filled; a null entry left by the 10-row
	/// cap rejects the encounter.
	/// </summary>
	private bool CheckCombatShips()
	{
		bool shipscombatable = true;
		foreach ( ShipRosterObject shipRoster in activeRosterObjects ) {
			if ( shipRoster == null ) shipscombatable = false;
		}
		
		foreach ( ShipRosterObject shipRoster in activeCombatRosterObjects ) {
			if ( shipRoster == null ) shipscombatable = false;
		}
		if ( activeRosterObjects.Length == 0 ) shipscombatable = false;
		if ( activeCombatRosterObjects.Length == 0 ) shipscombatable = false;		
		return shipscombatable;
	}
		
	/// <summary>
	/// Looks for one thing to interrupt the turn, in order: scripted events on fixed turns,
	/// encounters or merchant attacks per zone, one random air attack on each side, and one port
	/// bombing. It returns true as soon as one is shown; per-turn markers make later calls skip
	/// what is already resolved.
	/// </summary>
	private bool CheckZones()
	{
		//Check Zones for combat and events
		playerInZones = new int[zoneInfoNames.Length];
		enemyInZones = new int[zoneInfoNames.Length];
		encounterInZones = new int[zoneInfoNames.Length];
		combatZones = 0;
			
		for ( int i = 0; i < playerShipLocations.Length; i++ ) {
			// Zone 0 and ships in repair are not counted for encounters.
			if ( playerShipClasses[i] != -1 && playerShipLocations[i] > 0 && playerShipRepairTime[i] < 1 ) playerInZones[playerShipLocations[i]]++;
			if ( enemyShipClasses[i] != -1 && enemyShipLocations[i] > 0  && enemyShipRepairTime[i] < 1 ) enemyInZones[enemyShipLocations[i]]++;
		}
		
		bool encounter = false;
		bool storm = false;
		int eventZone = -1;
		if ( campaignTurn == norwayOwned ) { //Norway
			if ( hasPort[10] != 1 ) {
				// The text comparison stops the event from repeating when NextTurn re-enters on
				// the same turn.
				if ( rndEventText.Text != "German forces successfully occupy Norway.\nNorwegian ports at Bergen, Trondheim and Narvik now in use.") {
					EventDisplay(16);
					rndEventTitle.Text = "Norway";
					rndEventText.Text = "German forces successfully occupy Norway.\nNorwegian ports at Bergen, Trondheim and Narvik now in use.";
					randomEventMaterial.SetTexture("_MainTex",(Texture)Resources.Load("background/event_norway"));
					hasPort[10] = 1;
					return true;
				}
			}
		} else if ( campaignTurn == franceOwned ) { //France
			if ( hasPort[22] != 1 ) {
				if ( rndEventText.Text != "German forces successfully occupy France.\nFrench ports at Brest and Lorient now in use.") {
					EventDisplay(16);
					rndEventTitle.Text = "France";
					rndEventText.Text = "German forces successfully occupy France.\nFrench ports at Brest and Lorient now in use.";
					randomEventMaterial.SetTexture("_MainTex",(Texture)Resources.Load("background/event_france"));
					hasPort[22] = 1;
					return true;
				}
			}
		} else if ( campaignTurn == 217 ) { //PEARL HARBOUR
			if ( !pearlHarbour ) {
				rndEventText.Text = "Imperial Japan Attacks US Pacific Fleet: United States enters the war.\nGermany must now sink 700,000 tons of merchant shipping per month for victory.";
				randomEventMaterial.SetTexture("_MainTex",(Texture)Resources.Load("background/event_pearl_harbour"));
				EventDisplay(15);
				rndEventTitle.Text = "Pearl Harbour, Hawaii";
				pearlHarbour = true;
				return true;
			}
		} else if ( campaignTurn == 303 && GameDataManager.playerNavy == 0 ) { //hedgehog
			if ( !hasHedgehogs ) {
				rndEventText.Text = "New Anti-Submarine Weapon Developed: Hedgehog\nAllied Destroyers and Flower/Temptress/Action Class Corvettes now fitted with Hedgehog.\nRepair/Rearm existing ships to refit with Hedgehogs.";
				randomEventMaterial.SetTexture("_MainTex",(Texture)Resources.Load("background/event_surface_suprise_2"));
				EventDisplay(15);
				hasHedgehogs = true;
				return true;
			}
		} else if ( campaignTurn == 353 && GameDataManager.playerNavy == 0 ) { //squid
			if ( !hasSquid ) {
				rndEventText.Text = "New Anti-Submarine Weapon Developed: Squid\nAllied Castle Class Corvettes now fitted with Squid.\nRepair/Rearm existing ships to refit with Squid.";
				randomEventMaterial.SetTexture("_MainTex",(Texture)Resources.Load("background/event_surface_suprise_2"));
				EventDisplay(15);
				hasSquid = true;
				return true;
			}
		}
		
		//Blanket Checking for every zone
		for ( int i = 0; i < playerInZones.Length; i++ ) {
			// Zones with both sides present and not yet checked this turn. GetEncounterDetected
			// returns -100 (too early), -1 (no contact), -10 (submarine ambush on unescorted
			// ships), or the navy index that holds the initiative.
			if ( playerInZones[i] > 0 && enemyInZones[i] > 0 && encounterInZonesDone[i] == 0 ) {
				int combatdetected = GetEncounterDetected(i);
				if ( combatdetected == -1 ) encounterInZonesDone[i] = -1;
				if ( combatdetected == -100 ) encounterInZonesDone[i] = -1;
				if ( combatdetected != -1 && combatdetected != -100 ) {
					//Auto-Check for Convoy Detection
					if ( combatdetected == -10 ) {
						int randomPShip = 0;

						randomPShip = Random.Range(0,playerEncounterIndexes.Length);
						randomPShip = playerEncounterIndexes[randomPShip];
						
						encounterInZonesDone[i] = 2;
						encounterReport[i] = 2;
						encounter = true;
						EventDisplay(i);
						//Go through whole combat routine and assign damage only to player ships
						int enemyTorpedoes = GetTotalTorps(enemyEncounterShips);
						string enemyDamageDisplay = "Light";
						rndEventText.Text = "Unescorted warships attacked by enemy submarine.\n";
						enemyTorpedoes -= Random.Range(4,9);
						int index = randomPShip;
						DatabaseShipData shipdata;
						if ( GameDataManager.playerNavy == 0 ) shipdata = uifunctions.database.rnDatabaseShipData[playerShipClasses[index]];
						else shipdata = uifunctions.database.kmDatabaseShipData[playerShipClasses[index]];
						if ( shipdata.isEscort ) enemyDamageDisplay = "Medium";
						else if ( Random.value < 0.15f ) enemyDamageDisplay = "Medium";
						if ( Random.value < 0.05f ) enemyDamageDisplay = "Heavy";
						int[] rosterShipDamage = uifunctions.database.GetRosterShipDamage(index, "player");
						if ( enemyDamageDisplay == "Light" && rosterShipDamage[29] > 74 ) enemyDamageDisplay = "Medium";
						if ( enemyDamageDisplay == "Medium" && rosterShipDamage[29] > 149 ) enemyDamageDisplay = "Heavy";
						rndEventText.Text += shipdata.shipDesignation + " " + shipdata.instancesInClass[playerShipInstances[index]] + " (" + enemyDamageDisplay + " Damage) ";
						randomEventMaterial.SetTexture("_MainTex",(Texture)Resources.Load("background/event_torpedo_attack"));						
						AssignEventDamage( index, enemyDamageDisplay, "player");
						return true;
					}
					
					// The zone and map position are saved so that they can be restored if the
					// rosters prove unusable.
					int oldzone = currentZone;
					Vector3 oldpos = map.position;
					currentZone = i;
					CombatBox(true,encounter);
					// The side with more submarines takes the initiative; ties are random. After
					// turn 350, navy 0 takes it half the time.
					if ( playerSubmarinesInZone[i] > enemySubmarinesInZone[i] ) SetEncounterInitiative(GameDataManager.playerNavy);
					else if ( playerSubmarinesInZone[i] < enemySubmarinesInZone[i] ) {
						if ( GameDataManager.playerNavy == 0 ) SetEncounterInitiative(1);
						else SetEncounterInitiative(0);
					} else SetEncounterInitiative(Random.Range(0,2));
					if ( campaignTurn > 350 && Random.value > 0.5f ) SetEncounterInitiative(0);
					PopulateZoneShips(NumberPlayerShipsInZone(currentZone,0),true);
					PopulateCombatEnemyShips();
					if ( CheckCombatShips() ) {
						encounterInZones[i] = 1;
						encounter = true;
						combatZones++;
						if ( currentFilter == 0 ) FilterS();
						Vector3 position = zoneButton[i].transform.localPosition;
						map.localPosition = new Vector3(-position.x + 14, -position.y + 68, map.localPosition.z);
						Color iconColor = colorIconRed;
						if ( GameDataManager.playerNavy == 1 ) iconColor = colorIconBlue;
						// The first enemy row shows whether the contact was submarines or surface
						// ships, which decides the icon and the report entry.
						if ( activeCombatRosterObjects[0].shipClass.Text == "SS" ) {
							enemySubIcon[currentZone].gameObject.SetActive(true);
							enemySubIcon[currentZone].SetColor(iconColor);
							encounterInZonesDone[currentZone] = 2;
							encounterReport[currentZone] = 2;
						} else {
							enemyShipIcon[currentZone].gameObject.SetActive(true);
							enemyShipIcon[currentZone].SetColor(iconColor);
							encounterInZonesDone[currentZone] = 1;
							encounterReport[currentZone] = 1;
						}
						SetHighlights(false);
						zoneHighlight[currentZone].SetColor(colorRed);
						zoneHighlight[currentZone].gameObject.SetActive(true);
						return true;
					} else {
						CombatBox(false,false);
						map.position = oldpos;
						currentZone = oldzone;
						encounterInZones[i] = -1;
					}
				}
			} else { //Merchants do not operate with escorts in the same zone
				int subsinzone = enemySubmarinesInZone[i];
				int shipsinzone = enemyWarshipsInZone[i];
				bool playeronthesurface = true;
				if ( GameDataManager.playerNavy == 1 ) {
					subsinzone = playerSubmarinesInZone[i];
					shipsinzone = playerWarshipsInZone[i];
					playeronthesurface = false;
				}
				if ( subsinzone > 0 || shipsinzone > 0 ) {
					int replacewith = shipsinzone;
					string enemytype = "warships";
					int tonnagetally = 8;
					if ( subsinzone > shipsinzone ) {
						replacewith = subsinzone;
						enemytype = "submarines";
						tonnagetally = 5;
					}
					if ( GameDataManager.playerNavy == 1 ) tonnagetally += 4;
					if ( uifunctions.gamedatamanager.optionsSettings[5] ) {
						if ( GameDataManager.playerNavy == 0 ) tonnagetally += 5;
						else tonnagetally-= 2;
					}
					if ( encounterInZonesDone[i] == 0 ) {
						encounterInZonesDone[i] = 10;
						bool doallied = false;
						if ( GameDataManager.playerNavy == 0 ) {
							// Attacks happen only where the navy-0 side has no units at all.
							if ( playerWarshipsInZone[i] == 0 && playerSubmarinesInZone[i] == 0 ) doallied = true;
						} else {
							if ( enemyWarshipsInZone[i] == 0 && enemySubmarinesInZone[i] == 0 ) doallied = true;
						}
						// Before turn 71 the chance is scaled by turn / 71, with a minimum of 0.1.
						// For example, at turn 35 about half the attacks go ahead.
						if ( campaignTurn < 71 ) {
							float adjust = campaignTurn / 71f;
							if ( adjust < 0.1f ) adjust = 0.1f;
							if ( adjust < Random.value ) doallied = false;
						}
						if ( doallied ) {
							//No Allied Ships to guard convoy
							if ( i != 0 && i != 1 && i != 6 && i != 7 && i != 16 && i != 17 ) {
								float weatherfactor = GetWeatherFactor(zoneWeather[i]);
								float isconvoy = convoyZones[i];
								// Convoy strength plus the weather factor, compared with
								// Random.Range(-1, 20). For example, clear weather outside a
								// convoy gives 1.0, a chance of about 2/21 ≈ 9.5%.
								float encounterchance = isconvoy + weatherfactor;
								if ( Random.Range(-1f,20.0f) < encounterchance ) {
									EventDisplay(i);
									float totaltonnage = 0f;
									int convoymercsreplacewith = 1;
									if ( isconvoy > 0f ) convoymercsreplacewith = Random.Range(2,6);
									// Ships sunk = attacking units + extra + merchants (1, or 2–5
									// in a convoy zone), each of 1,000–7,490 tons in steps of 10.
									// For example, 2 submarines with 5 extra and 1 merchant sink 8
									// ships.
									for ( int j = 0; j < replacewith + tonnagetally + convoymercsreplacewith; j++ ) {
										int sunktonnage = Random.Range(100,750)*10;
										totaltonnage += sunktonnage;
										if ( GameDataManager.playerNavy == 0 ) {
											pMerchantsSunk++;
											pMerchantTons+= sunktonnage;
										} else {
											eMerchantsSunk++;
											eMerchantTons+= sunktonnage;
										}
									}
									//Random Background
									if ( enemytype == "submarines" ) {
										int randombackground = Random.Range(0,4);
										switch ( randombackground ) {
										case 0: randomEventMaterial.SetTexture("_MainTex",(Texture)Resources.Load("background/event_convoy")); break;
										case 1: randomEventMaterial.SetTexture("_MainTex",(Texture)Resources.Load("background/event_convoy_2")); break;
										case 2: randomEventMaterial.SetTexture("_MainTex",(Texture)Resources.Load("background/event_convoy_3")); break;
										case 3: randomEventMaterial.SetTexture("_MainTex",(Texture)Resources.Load("background/event_convoy_4")); break;
										}
									} else {
										int randombackground = Random.Range(0,3);
										switch ( randombackground ) {
										case 0: randomEventMaterial.SetTexture("_MainTex",(Texture)Resources.Load("background/event_surface_raider")); break;
										case 1: randomEventMaterial.SetTexture("_MainTex",(Texture)Resources.Load("background/event_surface_raider_2")); break;
										case 2: randomEventMaterial.SetTexture("_MainTex",(Texture)Resources.Load("background/event_surface_raider_3")); break;
										}
									}		
									if ( enemytype == "warships" ) {
										encounterInZonesDone[i] = 1;
										if ( playeronthesurface ) encounterReport[i] = 1;
									} else {
										encounterInZonesDone[i] = 2;
										if ( playeronthesurface ) encounterReport[i] = 2;
									}
									if ( convoyZones[i] > 0f ) rndEventText.Text = "Allied convoy attacked by " + enemytype + ".\n" + string.Format("{0:#,0}",totaltonnage) + " tons of merchant shipping sunk.";
									else rndEventText.Text = "Allied merchants attacked by " + enemytype + ".\n" + string.Format("{0:#,0}",totaltonnage) + " tons of merchant shipping sunk.";
									return true;
								}
							}
						} else {
							encounterInZonesDone[i] = -1;
						}
					} 
				}
			}
		}
		//RANDOM EVENTS
		//Extra Air Recon Attack on player
		if ( !pAirAttack ) {
			pAirAttack = true;
			//determine air cover in zone
			int checkship = Random.Range(0,playerShipClasses.Length);
			bool checkraider = false;
			if ( playerShipClasses[checkship] != -1 && playerDatabaseShipData[playerShipClasses[checkship]].shipDesignation == "HK" ) checkraider = true;
			if ( playerShipClasses[checkship] != -1 && playerShipRepairTime[checkship] < 1 && !checkraider ) {
				float aircover = 0f;
				int isplayer = 0;
				if ( GameDataManager.playerNavy == 0 ) {
					// The chance is the air cover of the ship's zone for the turn band: x before
					// turn 100, y before 300, z after. The navy-0 side's cover drops to 0 after
					// turn 400.
					if ( campaignTurn < 100 ) aircover = uifunctions.database.axisAirCover[playerShipLocations[checkship]].x;
					else if ( campaignTurn < 300 ) aircover = uifunctions.database.axisAirCover[playerShipLocations[checkship]].y;
					else aircover = uifunctions.database.axisAirCover[playerShipLocations[checkship]].z;
					if ( campaignTurn > 400 ) aircover = 0f;
					isplayer = 1;
				} else {
					if ( campaignTurn < 100 ) aircover = uifunctions.database.alliesAirCover[playerShipLocations[checkship]].x;
					else if ( campaignTurn < 300 ) aircover = uifunctions.database.alliesAirCover[playerShipLocations[checkship]].y;
					else aircover = uifunctions.database.alliesAirCover[playerShipLocations[checkship]].z;				
				}
				//Atk on player			
				if ( aircover > 0f ) {
					if ( Random.value < aircover ) {
						// A draw of 2 bombs gives Light, 3 or 4 Medium, 5 Heavy. Existing damage
						// can raise the level as in the ambush case.
						int numberofbombs = Random.Range(2,6);
						string enemyDamageDisplay = "Light";
						if ( numberofbombs == 3 ) enemyDamageDisplay = "Medium";
						if ( numberofbombs == 4 ) enemyDamageDisplay = "Medium";
						if ( numberofbombs == 5 ) enemyDamageDisplay = "Heavy";
						int[] rosterShipDamage = uifunctions.database.GetRosterShipDamage(checkship, "player");
						if ( enemyDamageDisplay == "Light" && rosterShipDamage[29] > 74 ) enemyDamageDisplay = "Medium";
						if ( enemyDamageDisplay == "Medium" && rosterShipDamage[29] > 149 ) enemyDamageDisplay = "Heavy";
						string s = playerDatabaseShipData[playerShipClasses[checkship]].shipDesignation;
						if ( s == "SS" ) {
							if ( GameDataManager.playerNavy == 1 ) randomEventMaterial.SetTexture("_MainTex",(Texture)Resources.Load("background/event_surface_suprise"));
							else {
								if ( Random.value < 0.5f ) randomEventMaterial.SetTexture("_MainTex",(Texture)Resources.Load("background/event_surface_suprise"));
								else randomEventMaterial.SetTexture("_MainTex",(Texture)Resources.Load("background/event_surface_suprise_2"));
							}
							rndEventText.Text = "Submarine attacked by enemy aircraft.\n";
						} else {
							if ( Random.value < 0.85f ) {
								if ( isplayer == 0) {
									randomEventMaterial.SetTexture("_MainTex",(Texture)Resources.Load("background/event_air_attack_allies"));
									rndEventText.Text = "Warship attacked by Allied aircraft.\n";
								} else {
									randomEventMaterial.SetTexture("_MainTex",(Texture)Resources.Load("background/event_air_attack_axis"));
									rndEventText.Text = "Warship attacked by Axis aircraft.\n";
								}
							} else {
								randomEventMaterial.SetTexture("_MainTex",(Texture)Resources.Load("background/event_mine"));
								rndEventText.Text = "Warship strikes mine.\n";
							}
						}
						rndEventText.Text += s + " " + playerDatabaseShipData[playerShipClasses[checkship]].instancesInClass[playerShipInstances[checkship]] + " (" + enemyDamageDisplay + " Damage)";
						EventDisplay( playerShipLocations[checkship] );
						AssignEventDamage( checkship, enemyDamageDisplay, "player");
						return true;
					}
				}
			}
		}
		//Extra Air Recon Attack on enemy
		if ( !eAirAttack ) {
			eAirAttack = true;
			int checkship = Random.Range(0,enemyShipClasses.Length);
			bool checkraider = false;
			if ( enemyShipClasses[checkship] != -1 && enemyDatabaseShipData[enemyShipClasses[checkship]].shipDesignation == "HK" ) checkraider = true;
			if ( enemyShipClasses[checkship] != -1 && enemyShipRepairTime[checkship] < 1 && !checkraider ) {
				float aircover = 0f;
				int isplayer = 0;
				if ( GameDataManager.playerNavy == 0 ) {
					if ( campaignTurn < 100 ) aircover = uifunctions.database.alliesAirCover[enemyShipLocations[checkship]].x;
					else if ( campaignTurn < 300 ) aircover = uifunctions.database.alliesAirCover[enemyShipLocations[checkship]].y;
					else aircover = uifunctions.database.alliesAirCover[enemyShipLocations[checkship]].z;
				} else {
					if ( campaignTurn < 100 ) aircover = uifunctions.database.axisAirCover[enemyShipLocations[checkship]].x;
					else if ( campaignTurn < 300 ) aircover = uifunctions.database.axisAirCover[enemyShipLocations[checkship]].y;
					else aircover = uifunctions.database.axisAirCover[enemyShipLocations[checkship]].z;
					if ( campaignTurn > 400 ) aircover = 0f;
					isplayer = 1;
				}
				//Atk on enemy
				if ( aircover > 0f ) {
					if ( Random.value < aircover ) {
						int numberofbombs = Random.Range(2,6);
						string enemyDamageDisplay = "Light";
						if ( numberofbombs == 3 ) enemyDamageDisplay = "Medium";
						if ( numberofbombs == 4 ) enemyDamageDisplay = "Medium";
						if ( numberofbombs == 5 ) enemyDamageDisplay = "Heavy";
						int[] rosterShipDamage = uifunctions.database.GetRosterShipDamage(checkship, "enemy");
						if ( enemyDamageDisplay == "Light" && rosterShipDamage[29] > 74 ) enemyDamageDisplay = "Medium";
						if ( enemyDamageDisplay == "Medium" && rosterShipDamage[29] > 149 ) enemyDamageDisplay = "Heavy";
						string s = enemyDatabaseShipData[enemyShipClasses[checkship]].shipDesignation;
						if ( s == "SS" ) {
							if ( GameDataManager.playerNavy == 1 ) randomEventMaterial.SetTexture("_MainTex",(Texture)Resources.Load("background/event_surface_suprise"));
							else {
								if ( Random.value < 0.5f ) randomEventMaterial.SetTexture("_MainTex",(Texture)Resources.Load("background/event_surface_suprise"));
								else randomEventMaterial.SetTexture("_MainTex",(Texture)Resources.Load("background/event_surface_suprise_2"));
							}
							rndEventText.Text = "Submarine attacked by enemy aircraft.\n";
							if ( encounterReport[enemyShipLocations[checkship]] == 0 ) encounterReport[enemyShipLocations[checkship]] = 2;
							else if ( encounterReport[enemyShipLocations[checkship]] == 1 ) encounterReport[enemyShipLocations[checkship]] = 3;
							
						} else {
							if ( isplayer == 0) {
								randomEventMaterial.SetTexture("_MainTex",(Texture)Resources.Load("background/event_air_attack_allies"));
								rndEventText.Text = "Warship attacked by Allied aircraft.\n";
							} else {
								randomEventMaterial.SetTexture("_MainTex",(Texture)Resources.Load("background/event_air_attack_axis"));
								rndEventText.Text = "Warship attacked by Axis aircraft.\n";								
							}
							if ( encounterReport[enemyShipLocations[checkship]] == 0 ) encounterReport[enemyShipLocations[checkship]] = 1;
							else if ( encounterReport[enemyShipLocations[checkship]] == 2 ) encounterReport[enemyShipLocations[checkship]] = 3;
						}
						rndEventText.Text += s + " " + enemyDatabaseShipData[enemyShipClasses[checkship]].instancesInClass[enemyShipInstances[checkship]] + " (" + enemyDamageDisplay + " Damage)";
						EventDisplay( enemyShipLocations[checkship] );
						AssignEventDamage( checkship, enemyDamageDisplay, "enemy");
						return true;
					}
				}
			}
		}
		//UK AIR RAIDS					
		if ( !airchecked ) {
			airchecked = true;
			bool prefersouth = true;
			if ( Random.value < 0.5f ) prefersouth = false;
			// Half the turns favour bombing the ports in zones 10, 16 and 22 once franceOwned has
			// passed. Otherwise, after turn 81, the ports in zones 9, 15, 29 and 30 are bombed.
			// Each zone has a 10% chance in turn, and the first hit ends the check.
			if ( prefersouth && campaignTurn > franceOwned ) {
				for ( int i = 0; i < playerInZones.Length; i++ ) {
					if ( i == 10 || i == 16 || i == 22 ) {
						if ( UnityEngine.Random.value < 0.1f ) {
							currentZone = i;
							// A delay of 2 turns is light, 3 medium, 4 heavy and 5 very heavy.
							int timedelay = UnityEngine.Random.Range(2,6);
							string damageTaken = "light";
							switch( timedelay ) {
							case 3: damageTaken = "medium"; break;
							case 4: damageTaken = "heavy"; break;
							case 5: damageTaken = "very heavy"; break;
							}
							string zoneName = GetPortName(currentZone);
							rndEventText.Text = "Allied bombers attack the naval base at " + zoneName + " causing " + damageTaken + " damage.\nCurrent repairs delayed by " + timedelay + " turns.";
							if ( !pearlHarbour ) randomEventMaterial.SetTexture("_MainTex",(Texture)Resources.Load("background/event_night_bombers"));
							else if ( i == 22 ) {
								if ( Random.value < 0.5f ) {
									randomEventMaterial.SetTexture("_MainTex",(Texture)Resources.Load("background/event_axis_attacked_2"));
								} else {
									randomEventMaterial.SetTexture("_MainTex",(Texture)Resources.Load("background/event_night_bombers"));
								}
							} else {
								if ( Random.value < 0.5f ) {
									randomEventMaterial.SetTexture("_MainTex",(Texture)Resources.Load("background/event_axis_attacked"));
								} else {
									randomEventMaterial.SetTexture("_MainTex",(Texture)Resources.Load("background/event_night_bombers"));
								}
							}
							EventDisplay(i);
							DelayRepairs(1,timedelay);
							return true;
						}
					}
				}
			} else if ( campaignTurn > 81 ) { //Raids suspended until the Blitz
				for ( int i = 0; i < playerInZones.Length; i++ ) {
					if ( i == 9 || i == 15 || i == 29 || i == 30 ) {
						if ( UnityEngine.Random.value < 0.1f ) {
							currentZone = i;
							int timedelay = UnityEngine.Random.Range(2,6);
							string damageTaken = "light";
							switch( timedelay ) {
							case 3: damageTaken = "medium"; break;
							case 4: damageTaken = "heavy"; break;
							case 5: damageTaken = "very heavy"; break;
							}
							string zoneName = GetPortName(currentZone);
							rndEventText.Text = "Axis bombers attack the naval base at " + zoneName + " causing " + damageTaken + " damage.\nCurrent repairs delayed by " + timedelay + " turns.";
							randomEventMaterial.SetTexture("_MainTex",(Texture)Resources.Load("background/event_allies_attacked"));
							EventDisplay(i);
							DelayRepairs(0,timedelay);
							return true;
						}
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Raises a slot's damage total (element 29) to a floor for the label: Light to 70 if below 75,
	/// Medium to 140 if below 150, Heavy to 160 if below 170. For example, 100 with Medium becomes
	/// 140, while 100 with Light stays 100. Elements 10–27 are each hit with a 5/10/15% chance and
	/// set to -10; element 27 then gets 0–30 added.
	/// </summary>
	public void AssignEventDamage(int shipHit, string damageDisplay, string faction)
	{
		if ( damageDisplay == string.Empty ) return;
		float splashDamage = 0.05f;
		int[] rosterShipDamage = uifunctions.database.GetRosterShipDamage(shipHit, faction);
		if ( damageDisplay == "Light" ) {
			if ( rosterShipDamage[29] < 75 ) rosterShipDamage[29] = 70;
		}
		else if ( damageDisplay == "Medium" ) {
			splashDamage = 0.10f;
			if ( rosterShipDamage[29] < 150 ) rosterShipDamage[29] = 140;
		}
		else {
			splashDamage = 0.15f;
			if ( rosterShipDamage[29] < 170 ) rosterShipDamage[29] = 160;
		}
		for ( int j = 10; j < 28; j++ ) {
			if ( UnityEngine.Random.value < splashDamage ) { 
				rosterShipDamage[j] = -10;
				if ( j == 27 ) rosterShipDamage[27] += UnityEngine.Random.Range(0,31);
			}
		}
	}
	
	/// <summary>
	/// Adds the delay to every ship in repair in currentZone, choosing the fleet by comparing the
	/// faction with the player's navy.
	/// </summary>
	void DelayRepairs(int faction, int damageamount)
	{
		if ( faction == GameDataManager.playerNavy ) {
			for ( int i = 0; i < playerShipLocations.Length; i++ ) {
				if ( playerShipLocations[i] == currentZone && playerShipRepairTime[i] > 0 ) playerShipRepairTime[i]+= damageamount;
			}
		} else {
			for ( int i = 0; i < enemyShipLocations.Length; i++ ) {
				if ( enemyShipLocations[i] == currentZone && enemyShipRepairTime[i] > 0 ) enemyShipRepairTime[i]+= damageamount;
			}
		}
	}
	
	/// <summary>
	/// Closes an event page. In the campaign this resumes NextTurn, which continues CheckZones
	/// where it left off.
	/// </summary>
	void CloseEvent()
	{
		rndEventPage.SetActive(false);
		if ( !GameDataManager.chainMode ) {
			filterBar.SetActive(true);
			FilterS();
			NextTurn();
		} else {
			uifunctions.marketingBox.SetActive(true);
			uifunctions.marketingBoxPageNumber = 0;
			uifunctions.MarketingPage();
		}
	}
	
	/// <summary>
	/// Visibility factor used for merchant-attack and encounter chances; unknown weather values
	/// give 0.
	/// </summary>
	float GetWeatherFactor(int weather)
	{
		float factor = 0f;
		switch ( weather ) {
			case 0: factor = 1f; break; //clear
			case 1: factor = 0.9f; break; //overcast
			case 2: factor = 0.8f; break; //fog
			case 3: factor = 0.6f; break; //rain
			case 4: factor = 0.3f; break; //heavy rain
			case 5: factor = 0.15f; break; //thin storm
			case 6: factor = 0.1f; break; //storm
			case 7: factor = 0.05f; break; //heavy storm
		}
		return factor;
	}
	
	/// <summary>
	/// Decides whether the two sides in a zone make contact. It sets the time of day and which side
	/// fights submerged, fills the encounter arrays, and applies weather, escort and aircraft
	/// tests.
	/// </summary>
	private int GetEncounterDetected(int zone)
	{
		// Before turn 25, contact is allowed only with probability turn / 25, with a minimum of
		// 0.1.
		if ( campaignTurn < 25 ) {
			float campaignchance = campaignTurn / 25f;
			if ( campaignchance < 0.1f ) campaignchance = 0.1f;
			if ( campaignchance < Random.value ) return -100;
		}
		int currentweather = zoneWeather[zone];
		missionTime.Text = TimeofDayName(GetMissionTimeOfDay(zoneWeather[zone]));
		if ( missionTimeindex == 5 && currentweather > 4 ) return -1;
		//Higher will desc 0 clear to 7 heavy storm
		float fogbonus = GetWeatherFactor(currentweather);
		// Scales the factor into a detection base: clear weather gives (1 + 0.25) / 4 = 0.3125,
		// heavy storm (7) gives 0.075.
		fogbonus = (fogbonus + 0.25f) / 4f;
		playerEncounterShips = new DatabaseShipData[playerInZones[zone]];
		playerEncounterIndexes = new int[playerInZones[zone]];
		int indexcount = 0;
		for ( int i = 0; i < playerShipLocations.Length; i++ ) {
			if ( playerShipClasses[i] != -1 && playerShipLocations[i] == zone && playerShipRepairTime[i] < 1 ) {
				playerEncounterIndexes[indexcount] = i;
				if ( GameDataManager.playerNavy == 1 ) playerEncounterShips[indexcount] = uifunctions.database.kmDatabaseShipData[playerShipClasses[i]];
				else playerEncounterShips[indexcount] = uifunctions.database.rnDatabaseShipData[playerShipClasses[i]];
				indexcount++;
			}
		}
		enemyEncounterShips = new DatabaseShipData[enemyInZones[zone]];
		enemyEncounterIndexes = new int[enemyInZones[zone]];
		indexcount = 0;
		for ( int i = 0; i < enemyShipLocations.Length; i++ ) {
			if ( enemyShipClasses[i] != -1 && enemyShipLocations[i] == zone && enemyShipRepairTime[i] < 1 ) {
				enemyEncounterIndexes[indexcount] = i;
				if ( GameDataManager.playerNavy == 1 ) enemyEncounterShips[indexcount] = uifunctions.database.rnDatabaseShipData[enemyShipClasses[i]];
				else enemyEncounterShips[indexcount] = uifunctions.database.kmDatabaseShipData[enemyShipClasses[i]];
				indexcount++;
			}
		}

		int playerSubs = playerSubmarinesInZone[zone];
		int enemySubs = enemySubmarinesInZone[zone];
		psurface = true; esurface = true;
		// A side made only of submarines always fights submerged; a mixed side does so half the
		// time.
		if ( playerSubs > 0 ) {
			if ( playerSubs < playerEncounterShips.Length ) {
				if ( Random.value <= 0.5f ) psurface = false;
			} else psurface = false;
		}
		if ( enemySubs > 0 ) {
			if ( enemySubs < enemyEncounterShips.Length ) {
				if ( Random.value <= 0.5f ) esurface = false;
			} else esurface = false;
		}
		if ( !psurface && !esurface && Random.value < (0.95f) ) return -1;
		
		// An enemy submarine group against player ships with no escorts may become an ambush
		// (-10), unless several rolls fail, every player ship is an HK raider, or the player has
		// submarines there.
		if ( !esurface && GetNumberOfEscorts(playerEncounterShips) == 0 ) {
			if ( ((Random.value * 2f)) > fogbonus ) return -1;
			if ( GetNumberOfRaiders(playerEncounterShips) == playerEncounterShips.Length ) return -1;
			if ( playerSubs > 0 ) return -1;
			if ( Random.value < 0.5f ) return -1;			
			return -10;
		}
		
		if ( !psurface && GetNumberOfEscorts(enemyEncounterShips) == 0 ) if ( ((Random.value * 2f)) > fogbonus ) return -1;
		//Air Recon
		int playeraircraft = GetNumberOfAircraft(playerEncounterShips);
		int enemyaircraft = GetNumberOfAircraft(enemyEncounterShips);
		float playeraircrafteffect = 0f;
		float enemyaircrafteffect = 0f;
		// Aircraft add 0.1 per side, or count / 150 above 15 aircraft; e.g. 30 aircraft give 0.2.
		// The sum is scaled by fogbonus × 3 and halved in weather 5 or 7.
		if ( playeraircraft > 0 ) {
			playeraircrafteffect = 0.1f;
			if ( playeraircraft > 15 ) playeraircrafteffect = playeraircraft / 150f;
		}
		if ( enemyaircraft > 0 ) {
			enemyaircrafteffect = 0.1f;
			if ( enemyaircraft > 15 ) enemyaircrafteffect = enemyaircraft / 150f;
		}
		float aircraftEffect = (playeraircrafteffect + enemyaircrafteffect)*fogbonus*3f;
		if ( currentweather == 5 || currentweather == 7 ) aircraftEffect /= 2f;
		if ( Random.value > fogbonus + aircraftEffect ) return -1;
		int currentPlayer = GameDataManager.playerNavy;
		int otherPlayer = 1;
		if ( currentPlayer == 1 ) otherPlayer = 0;
		if ( playerSubs > enemySubs ) return currentPlayer;
		else if ( enemySubs > playerSubs ) return otherPlayer;
		else {
			if ( Random.value < 0.5f ) return 0;
			else return 1;
		}
	}

	/// <summary>
	/// Shows the flag of the side with initiative; only the player's initiative allows retreat.
	/// </summary>
	private void SetEncounterInitiative( int initiative )
	{
		initiativeFlag.PlayAnim(initiative);
		if ( initiative == GameDataManager.playerNavy ) retreatButton.SetActive(true);
		else retreatButton.SetActive(false);
	}

	/// <summary>
	/// Leaves the encounter: closes the panel, marks the zone as resolved so CheckZones skips it,
	/// and resumes the turn.
	/// </summary>
	private void RetreatFromEncounter()
	{
		bool goattack = true;
		CloseInfo();
		if ( !goattack ) {
			int retreat = 0;
			if ( GameDataManager.playerNavy == 0 ) retreat = 1;
			initiativeFlag.PlayAnim( retreat );
			retreatButton.SetActive(false);
		} else {
			encounterInZones[currentZone] = 0;
			encounterInZonesDone[currentZone] = 1;
			CombatBox(false,false);
			NextTurn();
		}
	}

	/// <summary>
	/// Resolves an encounter without the battle scene. Each ship's record comes from the rosters
	/// (merchant rows are looked up by class index). Each ship then rolls damage against the
	/// opposing side's largest gun, torpedoes, firepower, submarines and escorts. Enemy warship
	/// tonnage sunk is added to renown and shared as XP.
	/// </summary>
	private void AutoResolveEncounter()
	{
		autoResolve = true;
		uifunctions.gamedatamanager.tonnageTally = 0;
		filterBar.SetActive(false);
		zoneInfoPanel.SetActive(false);
		playerEncounterShips = new DatabaseShipData[activeRosterObjects.Length];
		int[] lastPlayerShipIndex = new int[activeRosterObjects.Length];
		for ( int i = 0; i < activeRosterObjects.Length; i ++ ) {
			lastPlayerShipIndex[i] = activeRosterObjects[i].shipIndex;
			if ( GameDataManager.playerNavy == 1 ) {
				if ( activeRosterObjects[i].shipClass.Text != "MS" ) playerEncounterShips[i] = uifunctions.database.kmDatabaseShipData[playerShipClasses[activeRosterObjects[i].shipIndex]];
				else playerEncounterShips[i] = uifunctions.database.kmDatabaseShipData[activeRosterObjects[i].shipIndex];
			} else {
				if ( activeRosterObjects[i].shipClass.Text != "MS" ) playerEncounterShips[i] = uifunctions.database.rnDatabaseShipData[playerShipClasses[activeRosterObjects[i].shipIndex]];
				else playerEncounterShips[i] = uifunctions.database.rnDatabaseShipData[activeRosterObjects[i].shipIndex];
			}		
		}
		enemyEncounterShips = new DatabaseShipData[activeCombatRosterObjects.Length];
		int[] lastenemyShipIndex = new int[activeCombatRosterObjects.Length];
		for ( int i = 0; i < activeCombatRosterObjects.Length; i ++ ) {
			lastenemyShipIndex[i] = activeCombatRosterObjects[i].shipIndex;
			if ( GameDataManager.playerNavy == 1 ) {
				if ( activeCombatRosterObjects[i].shipClass.Text != "MS" ) enemyEncounterShips[i] = uifunctions.database.rnDatabaseShipData[enemyShipClasses[activeCombatRosterObjects[i].shipIndex]];
				else enemyEncounterShips[i] = uifunctions.database.rnDatabaseShipData[activeCombatRosterObjects[i].shipIndex];
			}
			else {
				if ( activeCombatRosterObjects[i].shipClass.Text != "MS" ) enemyEncounterShips[i] = uifunctions.database.kmDatabaseShipData[enemyShipClasses[activeCombatRosterObjects[i].shipIndex]];
				else enemyEncounterShips[i] = uifunctions.database.kmDatabaseShipData[activeCombatRosterObjects[i].shipIndex];
			}		
		}
		int playerships = activeRosterObjects.Length;
		int playersubs = 0;
		int playerescorts = 0;
		int playermerchants = 0;
		int axisships = activeCombatRosterObjects.Length;
		int axissubs = 0;
		int axisescorts = 0;
		int axismerchants = 0;
		//Biggest Guns
		float playerbiggunsize = GetBiggestGuns(playerEncounterShips);
		float axisbiggunsize = GetBiggestGuns(enemyEncounterShips);
		int playertorpedos = GetTotalTorps(playerEncounterShips);
		int axistorpedos = GetTotalTorps(enemyEncounterShips);
		float playerfirepower = GetFirepowerIndex(playerEncounterShips);
		float axisfirepower = GetFirepowerIndex(enemyEncounterShips);
		//Getting Total numbers
		for ( int i = 0; i < playerEncounterShips.Length; i++ ) {
			if ( playerEncounterShips[i].isMerchant ) playermerchants++;
			else if ( playerEncounterShips[i].isSubmarine ) playersubs++;
			else if ( playerEncounterShips[i].isEscort ) playerescorts++;
		}
		for ( int i = 0; i < enemyEncounterShips.Length; i++ ) {
			if ( enemyEncounterShips[i].isMerchant ) axismerchants++;
			else if ( enemyEncounterShips[i].isSubmarine ) axissubs++;
			else if ( enemyEncounterShips[i].isEscort ) axisescorts++;					
		}
		// Merchants are excluded from the ship counts, and a count of 0 becomes 1 so the ratios
		// below never divide by zero.
		playerships -= playermerchants;
		axisships -= axismerchants;
		if ( playerships == 0 ) playerships = 1;
		if ( axisships == 0 ) axisships = 1;
		uifunctions.endLevelScreen.position = new Vector3(0f,1f,50f);
		uifunctions.endLevelScreen.gameObject.SetActive(true);
		uifunctions.InitialiseEndOfLevelAutoResolve();
		CombatBox(false,false);
		float numbersbonus = playerships / axisships;
		float firepowerbonus = playerfirepower / axisfirepower;
		for ( int i = 0; i < lastPlayerShipIndex.Length; i++ ) {
			ApplyRandomDamage(i,lastPlayerShipIndex[i],playerEncounterShips[i],axisbiggunsize,axistorpedos,firepowerbonus,axissubs,axisescorts,numbersbonus,true);
		}
		numbersbonus = axisships / playerships;
		firepowerbonus = axisfirepower / playerfirepower;
		for ( int i = 0; i < lastenemyShipIndex.Length; i++ ) {
			ApplyRandomDamage(i,lastenemyShipIndex[i],enemyEncounterShips[i],playerbiggunsize,playertorpedos,firepowerbonus,playersubs,playerescorts,numbersbonus,false);
		}
		// The action report shows as many rows as the larger side.
		int rosterlines = activeRosterObjects.Length;
		if ( activeCombatRosterObjects.Length > rosterlines ) rosterlines = activeCombatRosterObjects.Length;
		for ( int i = 0; i < rosterlines; i++ ) {
			uifunctions.actionReportList.AddItem(uifunctions.actionReportRosterObjects[i].gameObject);
			uifunctions.actionReportRosterObjects[i].gameObject.SetActive(true);
		}
		if ( uifunctions.gamedatamanager.tonnageTally > 0 ) currentRenown += uifunctions.gamedatamanager.tonnageTally;
		uifunctions.victoryText.Text = string.Empty;
		uifunctions.previousTotal.Text = "Total";
		uifunctions.totalPoints.Text = string.Format("{0:#,0}",currentRenown);
		uifunctions.earnedPoints.Text = string.Format("{0:#,0}",uifunctions.gamedatamanager.tonnageTally);
		uifunctions.victoryStars[0].gameObject.SetActive(false);
		uifunctions.victoryStars[1].gameObject.SetActive(false);
		uifunctions.victoryStars[2].gameObject.SetActive(false);
		if ( uifunctions.gamedatamanager.tonnageTally > 0 ) {
			// XP per row = earned renown / roster rows; e.g. 9,000 across 3 rows gives 3,000 each.
			int gxp = uifunctions.gamedatamanager.tonnageTally / activeRosterObjects.Length;
			for ( int i = 0; i < activeRosterObjects.Length; i++ ) {
				if ( playerShipClasses[activeRosterObjects[i].shipIndex] != -1 ) playerXP[activeRosterObjects[i].shipIndex] += gxp;
			}
		}
	}
	
	/// <summary>
	/// Rolls sinking or damage for one ship and writes the result into its column of the action
	/// report. A sunk warship moves to the sunk list and its slot is emptied; a sunk merchant only
	/// adds to the tallies.
	/// </summary>
	private void ApplyRandomDamage(int shipNumber, int rosterIndex, DatabaseShipData shipdata, float opposingBiggestGun, int opposingTorps, float opposingFirepower, int opposingSubs, int opposingEscorts, float numbersBonus, bool player)
	{
		//Check designation
		int index = 0;
		// index picks the report column: 0 for navy-0 ships, 1 for navy-1 ships.
		if ( player ) {
			if ( GameDataManager.playerNavy == 1 ) index = 1;
		} else {
			index = 1;
			if ( GameDataManager.playerNavy == 1 ) index = 0;
		}
		float sinkingChance = 0.1f;
		if ( shipdata.isMerchant ) {
			// A merchant is always sunk if a roll in 1–18 is under the opposing largest gun, or if
			// a torpedo roll succeeds.
			if ( Random.Range(1f,18f) < opposingBiggestGun ) sinkingChance = 1f;
			else if ( opposingSubs > 0 ) { if ( Random.Range(1f,12f) < opposingTorps ) sinkingChance = 1f; } //Torps = sinking chance
			else if ( Random.Range(1f,20f) < opposingTorps ) sinkingChance = 1f; //Torps = sinking chance
		}
		float maxDamage = 4f;
		if ( shipdata.shipDesignation == "BB" || shipdata.shipDesignation == "BC" || shipdata.shipDesignation == "CV" ) {
			sinkingChance = 0.05f;
			// Capital ships facing guns under 9 take at most Light damage and can only be sunk by
			// torpedoes: torps / 300 with submarines present, torps / 500 without. For example, 30
			// torpedoes with submarines give 0.1.
			if ( opposingBiggestGun < 9f ) {
				maxDamage = 1f;
				if ( opposingTorps == 0 ) sinkingChance = 0f;
				else if ( opposingSubs > 0 ) { sinkingChance = opposingTorps / 300f; maxDamage = 4f; } //Torps = sinking chance
				else { sinkingChance = opposingTorps / 500f; maxDamage = 4f; } //Torps = sinking chance
			}
		} else if ( shipdata.shipDesignation == "CA" || shipdata.shipDesignation == "CL" ) {
			sinkingChance = 0.1f;
			if ( opposingBiggestGun < 6f ) {
				maxDamage = 1f;
				if ( opposingTorps == 0 ) sinkingChance = 0f;
				else if ( opposingSubs > 0 ) { sinkingChance = opposingTorps / 200f; maxDamage = 4f; } //Torps = sinking chance
				else { sinkingChance = opposingTorps / 400f; maxDamage = 4f; } //Torps = sinking chance
			}
		} else if ( shipdata.isSubmarine ) {
			// Submarine losses scale with escorts: e.g. 4 escorts give 0.2.
			sinkingChance = opposingEscorts / 20f;
		}
		
		//Buff sinking chances up with more numbers
		sinkingChance *= numbersBonus;
		float randomSinkCheck = Random.value;
		if ( randomSinkCheck <= sinkingChance ) {
			string s = string.Format("{0:#,0}",shipdata.displacement);
			// Rolls under 0.02 are reported as "Scuttled" rather than "Sunk".
			if ( randomSinkCheck < 0.02f ) {
				if ( index == 0 ) uifunctions.actionReportRosterObjects[shipNumber].statusPointsAllies.Text = "Scuttled\n" + s;
				else uifunctions.actionReportRosterObjects[shipNumber].statusPointsAxis.Text  = "Scuttled\n" + s;
			}
			else {
				if ( index == 0 ) uifunctions.actionReportRosterObjects[shipNumber].statusPointsAllies.Text = "Sunk\n" + s;
				else uifunctions.actionReportRosterObjects[shipNumber].statusPointsAxis.Text  = "Sunk\n" + s;
			}
			//Record Tally
			if ( player ) {
				if ( shipdata.shipDesignation != "MS" ) {
					pShipsSunk++;
					pShipTons += (int)shipdata.displacement;
					// Grows the sunk lists by one, copying the old entries across.
					int[] tempClasses = playerShipClassesSunk;
					int[] tempInstances = playerShipInstancesSunk;
					playerShipClassesSunk = new int[tempClasses.Length+1];
					playerShipInstancesSunk = new int[tempClasses.Length+1];
					for ( int i = 0; i < tempClasses.Length; i++ ) {
						playerShipClassesSunk[i] = tempClasses[i];
						playerShipInstancesSunk[i] = tempInstances[i];
					}
					playerShipClassesSunk[playerShipClassesSunk.Length-1] = playerShipClasses[rosterIndex];
					playerShipInstancesSunk[playerShipInstancesSunk.Length-1] = playerShipInstances[rosterIndex];
					playerShipClasses[rosterIndex] = -1;
					playerShipInstances[rosterIndex] = -1;
					playerShipLocations[rosterIndex] = -1;
					playerXP[rosterIndex] = 0f;
					if ( GameDataManager.playerNavy == 0 ) GenerateShipIndexOrder(0);
					else GenerateShipIndexOrder(1);
				}
				else {
					pMerchantsSunk++;
					pMerchantTons += (int)shipdata.displacement;
				}
			} else {//NOT PLAYER
				if ( shipdata.shipDesignation != "MS" ) {
					eShipsSunk++;
					eShipTons += (int)shipdata.displacement;
					uifunctions.gamedatamanager.tonnageTally += (int)shipdata.displacement;
					int[] tempClasses = enemyShipClassesSunk;
					int[] tempInstances = enemyShipInstancesSunk;
					enemyShipClassesSunk = new int[tempClasses.Length+1];
					enemyShipInstancesSunk = new int[tempClasses.Length+1];
					for ( int i = 0; i < tempClasses.Length; i++ ) {
						enemyShipClassesSunk[i] = tempClasses[i];
						enemyShipInstancesSunk[i] = tempInstances[i];
					}
					enemyShipClassesSunk[enemyShipClassesSunk.Length-1] = enemyShipClasses[rosterIndex];
					enemyShipInstancesSunk[enemyShipInstancesSunk.Length-1] = enemyShipInstances[rosterIndex];
					enemyShipClasses[rosterIndex] = -1;
					enemyShipInstances[rosterIndex] = -1;
					enemyShipLocations[rosterIndex] = -1;
					if ( GameDataManager.playerNavy == 0 ) GenerateShipIndexOrder(1);
					else GenerateShipIndexOrder(0);
				}
				else {
					eMerchantsSunk++;
					eMerchantTons += (int)shipdata.displacement;
				}			
			}
		} else {
			//Ship took damage
			float damageAmount = 4f;
			// A roll of 0–100, lowered by 30 for merchants and 10 for escorts, maps to 4 below 6,
			// 3 below 11, 2 below 21, 1 below 41, else 0. The result is capped by maxDamage. For
			// example, an escort rolling 25 gets 15, which is 2 (Medium).
			int whichdamage = Random.Range(0,101);
			if ( shipdata.isMerchant ) whichdamage-=30;
			else if ( shipdata.isEscort ) whichdamage-=10;
			if ( whichdamage < 6 ) damageAmount = 4f;
			else if ( whichdamage < 11 ) damageAmount = 3f;
			else if ( whichdamage < 21 ) damageAmount = 2f;
			else if ( whichdamage < 41 ) damageAmount = 1f;
			else damageAmount = 0f;
			if ( damageAmount > maxDamage ) damageAmount = maxDamage;
			string damageDisplay = string.Empty;
			if ( damageAmount == 1f ) damageDisplay = "Light";
			if ( damageAmount == 2f ) damageDisplay = "Medium";
			if ( damageAmount >= 3f ) damageDisplay = "Heavy";
			if ( damageDisplay != string.Empty ) {
				if ( index == 0 ) uifunctions.actionReportRosterObjects[shipNumber].statusPointsAllies.Text = damageDisplay + "\n";
				else uifunctions.actionReportRosterObjects[shipNumber].statusPointsAxis.Text  = damageDisplay + "\n";	
			}
			//ASSIGN DAMAGE if its not a merchant
			if ( shipdata.shipDesignation == "MS" ) return;
			if ( damageAmount > 0f ) {
				if ( player ) AssignEventDamage( rosterIndex, damageDisplay, "player");
				else AssignEventDamage( rosterIndex, damageDisplay, "enemy");
			}
		}
	}
	
	/// <summary>
	/// Opens the combat panel for currentZone (active or passive menu), or closes it and restores
	/// the filter bar and toolbar.
	/// </summary>
	private void CombatBox( bool direction, bool passive )
	{
		if ( direction ) {
			uifunctions.panelManager.BringIn("CombatBox");
			combatBox.SetActive(true);
			filterBar.SetActive(false);
			zoneInfoPanel.SetActive(true);
			zoneInfoName.Text = zoneInfoNames[currentZone];
			zoneInfoWeather.PlayAnim(weatherIcon[currentZone].CurAnimIndex);
			zoneInfoToolbar.SetActive(false);
			turnsShadowing = 0;
			// Shifts the map sideways so the combat panel does not cover the zone.
			map.transform.Translate(Vector3.right*-40.587f);
			if ( !passive ) {//Not Passive, active combat
				passiveCombatMenu.SetActive(false);
				activeCombatMenu.SetActive(true);
				whoAttacked.Text = "Enemy Ships";
			} else {
				passiveCombatMenu.SetActive(true);
				activeCombatMenu.SetActive(false);
				whoAttacked.Text = "U-Boat Attack";
			}					
			FilterS();
		} else {
			combatBox.SetActive(false);
			filterBar.SetActive(true);
			zoneInfoToolbar.SetActive(true);
		}
	}
	
	/// <summary>
	/// Advances the date by one turn: eight turns per month and twelve months per year. The week
	/// shown is turn / 2, so "0.5" to "4". Ports behind zones 10 and 22 open once their turns have
	/// passed.
	/// </summary>
	private void UpdateClock()
	{
		dateTime[0]++;
		if ( dateTime[0] > 8 ) {//8 jump forwards a month
			dateTime[0] = 1; //return to first 
			dateTime[1]++; //Next Month
			if ( dateTime[1] > 12 ) {//December, 
				dateTime[1] = 1; //Go to Jan
				dateTime[2]++; //Go to New Year
			}
		}
		float c = dateTime[0] / 2f;
		string t = c.ToString();
		zoneInfoTime.Text = "Week " + t + " " + GetMonth(dateTime[1]) + "  " + dateTime[2].ToString();
		globalDate.Text = zoneInfoTime.Text;
		if ( campaignTurn > norwayOwned ) hasPort[10] = 1;
		if ( campaignTurn > franceOwned ) hasPort[22] = 1;
	}
	
	/// <summary>
	/// Converts a turn number into the display date without touching state. The first year runs 32
	/// turns from month 9 and every later year 96 turns. For example, turn 0 gives "Week 0.5
	/// September", and turn 40 is turn 8 of the second year, giving month 2, week 0.5.
	/// </summary>
	public string DateCalculator( int turnNumber )
	{
		int year = 1939;
		int month = 9;
		int week = 1;
		int weeks = 8;
		if ( turnNumber < 32 ) {
			month = turnNumber / weeks + 9;
			turnNumber -= (turnNumber / weeks * weeks) - 1;
		} else if ( turnNumber < 128 ) {
			year = 1940;
			turnNumber -= 32;
			month = turnNumber / weeks + 1;
			turnNumber -= (turnNumber / weeks * weeks) - 1;
		} else if ( turnNumber < 224 ) {
			year = 1941;
			turnNumber -= 128;
			month = turnNumber / weeks + 1;
			turnNumber -= (turnNumber / weeks * weeks) - 1;
		} else if ( turnNumber < 320 ) {
			year = 1942;
			turnNumber -= 224;
			month = turnNumber / weeks + 1;
			turnNumber -= (turnNumber / weeks * weeks) - 1;
		} else if ( turnNumber < 416 ) {
			year = 1943;
			turnNumber -= 320;
			month = turnNumber / weeks + 1;
			turnNumber -= (turnNumber / weeks * weeks) - 1;
		} else if ( turnNumber < 512 ) {
			year = 1944;
			turnNumber -= 416;
			month = turnNumber / weeks + 1;
			turnNumber -= (turnNumber / weeks * weeks) - 1;
		} else if ( turnNumber < 608 ) {
			year = 1945;
			turnNumber -= 512;
			month = turnNumber / weeks + 1;
			turnNumber -= (turnNumber / weeks * weeks) - 1;
		}
		
		string weekDisplay = string.Empty;
		switch ( turnNumber ) {
		case 1: weekDisplay = "0.5"; break;
		case 2: weekDisplay = "1"; break;
		case 3: weekDisplay = "1.5"; break;
		case 4: weekDisplay = "2"; break;
		case 5: weekDisplay = "2.5"; break;
		case 6: weekDisplay = "3"; break;
		case 7: weekDisplay = "3.5"; break;
		case 8: weekDisplay = "4"; break;
		}
		
		return "Week " + weekDisplay + " " + GetMonth(month) + " " + year.ToString();
	}
	
	/// <summary>
	/// Rebuilds per-zone convoy strength for the current turn from every convoy whose window
	/// contains campaignTurn.
	/// </summary>
	private void SetConvoys()
	{
		//Check Convoy Zones with Strengths
		convoyZones = new float[45];
		for ( int i = 0; i < convoyStart.Length; i ++ ) {
			if ( campaignTurn >= convoyStart[i] && campaignTurn <= convoyEnd[i] ) {
				int[] cPath = GetConvoyPath(i);
				foreach ( int t in cPath ) convoyZones[t]+=convoyFrequency[i];
			}
		}
	}
	
	//Change Weather every Turn
	private void GenerateWeather(bool initial)
	{
		weatherGroup.SetActive(true);
		int fullRandom = 6;
		int modiefier = 0;
		// Random.Range(0, 6 + modifier) gives 0–5 + modifier, because the upper bound is excluded.
		if ( dateTime[1] > 5 && dateTime[1] < 9 ) {
			modiefier = -1;
		} else if ( dateTime[1] > 11 || dateTime[1] < 3 ) {
			modiefier = 1;
		}
		if ( initial ) {
			for ( int i = 0; i < 23; i ++ ) zoneWeather[i] = Random.Range(0,fullRandom+modiefier);
			for ( int i = 23; i < 38; i ++ ) zoneWeather[i] = Random.Range(-2,fullRandom);
			for ( int i = 38; i < 45; i ++ ) zoneWeather[i] = Random.Range(0,fullRandom-modiefier);
		}
		// Shifts weather along each chain, e.g. zone 5 takes zone 4's value, 4 takes 3's, down to
		// new random values in zones 1 and 0.
		zoneWeather[5] = zoneWeather[4]; zoneWeather[4] = zoneWeather[3];
		zoneWeather[3] = zoneWeather[2]; zoneWeather[2] = zoneWeather[1];
		zoneWeather[1] = Random.Range(0,fullRandom+modiefier); zoneWeather[0] = Random.Range(0,fullRandom+modiefier);
		zoneWeather[10] = zoneWeather[9]; zoneWeather[9] = zoneWeather[8]; zoneWeather[8] = zoneWeather[7];
		zoneWeather[7] = zoneWeather[6]; zoneWeather[6] = Random.Range(0,fullRandom+modiefier);
		zoneWeather[17] = zoneWeather[16]; zoneWeather[16] = zoneWeather[15]; zoneWeather[15] = zoneWeather[14];
		zoneWeather[14] = zoneWeather[13]; zoneWeather[13] = zoneWeather[12]; zoneWeather[12] = zoneWeather[11];
		zoneWeather[11] = Random.Range(0,fullRandom+modiefier);
		zoneWeather[30] = zoneWeather[29]; zoneWeather[29] = zoneWeather[22]; zoneWeather[22] = zoneWeather[21];
		zoneWeather[21] = zoneWeather[20]; zoneWeather[20] = zoneWeather[19];
		if ( Random.value < 0.5f ) zoneWeather[19] = zoneWeather[18];
		else zoneWeather[19] = zoneWeather[26];
		if ( Random.value < 0.4f ) zoneWeather[18] = zoneWeather[25];
		else zoneWeather[18] = Random.Range(0,fullRandom+modiefier);
		zoneWeather[23] = zoneWeather[24]; zoneWeather[24] = zoneWeather[25]; zoneWeather[25] = zoneWeather[26];
		if ( dateTime[1] > 5 && dateTime[1] < 11 && Random.value < 0.3f) {
			zoneWeather[26]++;
			if ( zoneWeather[26] > 5 ) zoneWeather[26] = 5;
		} else zoneWeather[26] = zoneWeather[27];
		if ( Random.value < 0.5f ) zoneWeather[27] = zoneWeather[28];
		else zoneWeather[27] = zoneWeather[22];
		zoneWeather[28] = Random.Range(0,fullRandom+modiefier);
		zoneWeather[31] = zoneWeather[32]; zoneWeather[32] = zoneWeather[33]; zoneWeather[33] = zoneWeather[34];
		zoneWeather[34] = Random.Range(-2,fullRandom);
		zoneWeather[35] = zoneWeather[36]; zoneWeather[36] = zoneWeather[37];
		zoneWeather[37] = Random.Range(-3,fullRandom);
		zoneWeather[44] = zoneWeather[43]; zoneWeather[43] = zoneWeather[42];
		if ( Random.value < 0.5f ) zoneWeather[42] = zoneWeather[41];
		else zoneWeather[42] = zoneWeather[38];
		zoneWeather[41] = Random.Range(0,fullRandom-modiefier);
		zoneWeather[38] = zoneWeather[39]; zoneWeather[39] = zoneWeather[40];
		zoneWeather[40] = Random.Range(-1,fullRandom-modiefier);
		// Each zone has a 10% chance of a seasonal nudge.
		for ( int i = 0; i < 23; i++ ) if( Random.value < 0.1f) zoneWeather[i]+=modiefier;
		for ( int i = 23; i < 38; i++ ) if( Random.value < 0.1f) zoneWeather[i]--;
		for ( int i = 38; i < 45; i++ ) if( Random.value < 0.1f) zoneWeather[i]-=modiefier;
		
		//Max all down to 5, and less occurences of storm
		int counter = 0;
		// Clamps to 0–5, downgrades 20% of the 5s to 4, then adds 2 (snow) for zones below 20 with
		// weather 4 or 5 that CheckSnow allows. The snow chance in summer is 0.4 - zone × 0.03,
		// e.g. 0.1 for zone 10. The final value selects the icon animation.
		foreach ( PackedSprite p in weatherIcon ) {
			if ( zoneWeather[counter] > 5 ) zoneWeather[counter] = 5;
			else if ( zoneWeather[counter] < 0 ) zoneWeather[counter] = 0;
			if ( zoneWeather[counter] == 5 && Random.value < 0.2f ) zoneWeather[counter] = 4;
			//Check To See if Snow Affected
			int snowtype = 0;
			if ( counter < 20 && zoneWeather[counter] > 3 && CheckSnow(counter) ) {
				if ( modiefier == -1 ) { //Summer
					if ( Random.value < 0.4f-counter/100f*3f ) snowtype = 2;
				} else if ( modiefier == 1 ) { //Winter
					if ( Random.value < 0.2f ) snowtype = 2;
				} else {
					if ( Random.value < 0.5f-counter/100f*2f ) snowtype = 2;
				}
			}
			zoneWeather[counter] += snowtype;
			p.PlayAnim(zoneWeather[counter]);
			counter++;
		}
		zoneInfoWeather.PlayAnim(weatherIcon[currentZone].CurAnimIndex);
		portInfoWeather.PlayAnim(weatherIcon[currentZone].CurAnimIndex);
	}
	
	/// <summary>
	/// Whether snow is possible in a zone this month: zones below 6 always, and a wider band of
	/// zones in the colder months.
	/// </summary>
	private bool CheckSnow(int zoneNumber)
	{
		//All North Atlantic shores
		if ( zoneNumber < 6 ) return true;
		int month = dateTime[1];
		if ( month == 9 || month == 5 ) {
			if ( zoneNumber < 9 ) return true;
			if ( zoneNumber > 10 && zoneNumber < 14 ) return true;
		} else if ( month == 10 || month == 4 ) {
			if ( zoneNumber < 13 ) return true;
			if ( zoneNumber == 18 || zoneNumber == 19 ) return true;
		} else if ( month == 3 || month == 11 ) {
			if ( zoneNumber < 20 ) return true;
		} else if ( zoneNumber < 23 ) return true;
		return false;
	}
	
	/// <summary>
	/// Maps a convoy index to its path; any index without a case gets aPath.
	/// </summary>
	private int[] GetConvoyPath(int i)
	{
		switch ( i ) {
			case 0: return aPath; case 1: return bPath; case 2: return cPath;
			case 3: return dPath; case 5: return fPath; case 6: return gPath;
			case 7: return hPath; case 8: return iPath; case 9: return jPath;
			case 10: return kPath;
		}
		return aPath;
	}
	
	/// <summary>
	/// Returns the six neighbours in the order NW, N, NE, SW, S, SE, with -1 for none. For enemy
	/// moves (highlight false), zones 11, 12 and 16 drop some links 90% of the time. With highlight
	/// true, the zone is marked gray and its neighbours blue.
	/// </summary>
	private int[] GetSurroundingZones(int zone, bool highlight)
	{
		SetHighlights(false);
		int[] surroundingZones = new int[6];
		//NW, N, NE, SW, S, SE, 
		switch ( zone ) {
		case 0: surroundingZones = new int[]{-1,-1,-1,-1,-1, 6}; break;
		case 1: surroundingZones = new int[]{-1,-1,-1, 2, 7, 8}; break;
		case 2: surroundingZones = new int[]{-1,-1, 1, 3, 8, 9}; break;
		case 3: surroundingZones = new int[]{-1,-1, 2, 4, 9,10}; break;
		case 4: surroundingZones = new int[]{-1,-1, 3, 5,10,-1}; break;
		case 5: surroundingZones = new int[]{-1,-1, 4,-1,-1,-1}; break;
		case 6: surroundingZones = new int[]{-1,-1,-1, 7,11,12}; break;
		case 7: surroundingZones = new int[]{-1, 1, 6, 8,12,13}; break;
		case 8: surroundingZones = new int[]{ 1, 2, 7, 9,13,14}; break;
		case 9: surroundingZones = new int[]{ 2, 3, 8,10,14,15}; break;
		case 10: surroundingZones = new int[]{3, 4, 9,-1,15,16}; break;
		case 11: surroundingZones = new int[]{-1, 6, -1,12,18,19};
			if ( !highlight ) if ( Random.value < 0.9f ) surroundingZones = new int[]{-1,-1,-1,12,18,19};
			break;
		case 12: surroundingZones = new int[]{ 6, 7,11,13,19,20};
			if ( !highlight ) if ( Random.value < 0.9f ) surroundingZones = new int[]{-1,7,11,13,19,20};
			break;
		case 13: surroundingZones = new int[]{ 7, 8,12,14,20,21}; break;
		case 14: surroundingZones = new int[]{ 8, 9,13,15,21,22}; break;
		case 15: surroundingZones = new int[]{ 9,10,14,16,22,-1}; break;
		case 16: surroundingZones = new int[]{10,-1,15,17,-1,-1};
			if ( !highlight ) if ( Random.value < 0.9f ) surroundingZones = new int[]{10,-1,15,-1,-1,-1};
			break;

		case 17: surroundingZones = new int[]{-1,-1,16,-1,-1,-1}; break;
		case 18: surroundingZones = new int[]{-1,11,-1,19,24,25}; break;
		case 19: surroundingZones = new int[]{11,12,18,20,25,26}; break;
		case 20: surroundingZones = new int[]{12,13,19,21,26,27}; break;
		case 21: surroundingZones = new int[]{13,14,20,22,27,28}; break;
		case 22: surroundingZones = new int[]{14,15,21,-1,28,29}; break;

		case 23: surroundingZones = new int[]{-1,24,-1,31,-1,-1}; break;
		case 24: surroundingZones = new int[]{-1,18,-1,25,23,31}; break;
		case 25: surroundingZones = new int[]{18,19,24,26,31,32}; break;
		case 26: surroundingZones = new int[]{19,20,25,27,32,33}; break;
		case 27: surroundingZones = new int[]{20,21,26,28,33,34}; break;
		case 28: surroundingZones = new int[]{21,22,27,29,34,-1}; break;
		case 29: surroundingZones = new int[]{22,-1,28,30,-1,-1}; break;
		case 30: surroundingZones = new int[]{-1,-1,29,-1,-1,-1}; break;

		case 31: surroundingZones = new int[]{24,25,23,32,-1,-1}; break;
		case 32: surroundingZones = new int[]{25,26,31,33,-1,35}; break;
		case 33: surroundingZones = new int[]{26,27,32,34,35,36}; break;
		case 34: surroundingZones = new int[]{27,28,33,-1,36,37}; break;
		
		case 35: surroundingZones = new int[]{32,33,-1,36,-1,38}; break;
		case 36: surroundingZones = new int[]{33,34,35,37,38,39}; break;
		case 37: surroundingZones = new int[]{34,-1,36,-1,39,40}; break;
		
		case 38: surroundingZones = new int[]{35,36,-1,39,41,42}; break;
		case 39: surroundingZones = new int[]{36,37,38,40,42,43}; break;
		case 40: surroundingZones = new int[]{37,-1,39,-1,43,44}; break;

		case 41: surroundingZones = new int[]{-1,38,-1,42,-1,-1}; break;
		case 42: surroundingZones = new int[]{38,39,41,43,-1,-1}; break;		
		case 43: surroundingZones = new int[]{39,40,42,44,-1,-1}; break;
		case 44: surroundingZones = new int[]{40,-1,43,-1,-1,-1}; break;		
		}
		if( highlight ) {
			zoneHighlight[zone].SetColor(zoneHighlightGray);
			zoneHighlight[zone].gameObject.SetActive(true);

			foreach(int s in surroundingZones) {
				if ( s != -1 ) {
					zoneHighlight[s].SetColor(zoneHighlightBlue);
					zoneHighlight[s].gameObject.SetActive(true);
				}
			}
		}
		return surroundingZones;
	}

	/// <summary>
	/// Reapplies the current layer, e.g. after another panel has hidden the groups.
	/// </summary>
	public void SetFilter()
	{
		ClearFilters();
		switch( currentFilter ) {
			case 0: FilterS(); break;
			case 1: FilterW(); break;
			case 2: FilterC(); break;
			case 3: FilterN(); break;
			case 4: FilterR(); break;
		}
	}
	
	private void ClearFilters()
	{
		nameGroup.SetActive(false);
		shipsGroup.SetActive(false);
		convoyGroup.SetActive(false);
		weatherGroup.SetActive(false);
	}

	private string GetMonth( int i )
	{
		string returnMonth = string.Empty;
		switch ( i ) {
		case 1: returnMonth = "January"; break;
		case 2: returnMonth = "February"; break;
		case 3: returnMonth = "March"; break;
		case 4: returnMonth = "April"; break;
		case 5: returnMonth = "May"; break;
		case 6: returnMonth = "June"; break;
		case 7: returnMonth = "July"; break;
		case 8: returnMonth = "August"; break;
		case 9: returnMonth = "September"; break;
		case 10: returnMonth = "October"; break;
		case 11: returnMonth = "November"; break;
		case 12: returnMonth = "December"; break;
		}
		return returnMonth;
	}
		
	/// <summary>
	/// Opens the fleet manager for the first vessel on level: renown, ship panel and the first page
	/// of instance names. The render order lists are longer in mission mode than in the campaign.
	/// </summary>
	public void ShipyardInit()
	{
		renownDisplay.Text = "Renown " + string.Format("{0:#,0}",currentRenown);
		availableDate.Text = string.Empty;
		if ( !GameDataManager.missionMode && !GameDataManager.chainMode ) uifunctions.CheckShipDate();
		portInfoPanel.SetActive(false);
		filterBar.SetActive(false);
		uifunctions.ShipPanelInit(GameDataManager.enemyvesselsonlevel[0].shipData);
		nextFifty = 0;
		PopulateShipClassInstances();
		fleetManager.SetActive(true);
		uifunctions.MainCamera.camera.enabled = true;
		uifunctions.panelManager.BringIn("Fleet Manager");
		if ( GameDataManager.missionMode ) shipyardOnly.SetActive(false);
		else shipyardOnly.SetActive(true);
		notInCombat.SetActive(true);
		GameDataManager.rnLion = false; GameDataManager.kmH39 = false;
		if ( GameDataManager.missionMode ) {
			if ( GameDataManager.rnLion ) uifunctions.database.rnRenderOrder = new int[]{ 8, 9, 10, 11, 12, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 29, 30, 31, 32, 33, 35, 34, 39 };
			else uifunctions.database.rnRenderOrder = new int[]{ 8, 9, 10, 11, 12, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 29, 30, 31, 32, 33, 35, 34, 39 };
			if ( GameDataManager.kmH39 ) uifunctions.database.kmRenderOrder = new int[]{ 0, 18, 17, 11, 4, 5, 6, 7, 8, 9, 10, 3, 13, 14, 15, 16 };
			else uifunctions.database.kmRenderOrder = new int[]{ 0, 18, 17, 11, 4, 5, 6, 7, 8, 9, 10, 3, 13, 14, 15, 16 };
		} else {
			if ( GameDataManager.rnLion ) uifunctions.database.rnRenderOrder = new int[]{ 8, 9, 10, 11, 12, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 29 };
			else uifunctions.database.rnRenderOrder = new int[]{ 8, 9, 10, 11, 12, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 29 };
			if ( GameDataManager.kmH39 ) uifunctions.database.kmRenderOrder = new int[]{ 0, 18, 17, 11, 4, 5, 6, 7, 8, 9, 10, 3, 13, 14 };
			else uifunctions.database.kmRenderOrder = new int[]{ 0, 18, 17, 11, 4, 5, 6, 7, 8, 9, 10, 3, 13, 14 };		
		}
	}
	
	/// <summary>
	/// Closes the shipyard. In the campaign it refreshes zone counts, damage labels and both port
	/// lists, then saves.
	/// </summary>
	public void LeaveShipyard()
	{
		classInstanceList.ClearList(true);
		activeShipInstancesObjects = new ShipRosterObject[0];
		if ( !GameDataManager.missionMode && !GameDataManager.chainMode ) {
			uifunctions.LeaveShipyard();
			fleetManager.SetActive(false);
			portInfoPanel.SetActive(true);
			CalculatePlayerUnitsInZones();
			SetDamageNames();
			PopulatePortShips();
			PopulatePatrolShips();
			uifunctions.database.dynamiccampaigndata.Save();
		} else {
			uifunctions.missionmanager.LeaveMissionShipyard();
		}
	}
	
	void ToggleAssignToF()
	{
		assignToFleet = true;
		assignPatrol.SetColor(colorGray);
	}
	
	void ToggleAssignToE()
	{
		assignToFleet = false;
		assignPatrol.SetColor(colorGreen);
	}
	
	/// <summary>
	/// Counts entries other than -1, i.e. occupied slots.
	/// </summary>
	public int GetNumberInGroup(int[] shipArray)
	{
		int returnno = 0;
		foreach( int i in shipArray ) if ( i != -1 ) returnno++;
		return returnno;
	}
	
	/// <summary>
	/// Index of the first empty slot in the chosen fleet, or -1 when all 40 are used.
	/// </summary>
	public int GetNextFreeFleetSlot(bool player)
	{
		int i = -1; //No Free Slot
		if ( player ) {
			for ( int j = 0; j < playerShipClasses.Length; j++ ) {
				if ( playerShipClasses[j] == -1 ) {
					i = j;
					break;
				}
			}
		} else {
			for ( int j = 0; j < enemyShipClasses.Length; j++ ) {
				if ( enemyShipClasses[j] == -1 ) {
					i = j;
					break;
				}
			}
		}
		return i;
	}
	
	void DismissPortError()
	{
		portErrorBox.SetActive(false);
	}
	
	/// <summary>
	/// Writes the fleet size as "n/30", or "n/20" with option 13; chain mode shows "n/10".
	/// </summary>
	public void SetFleetManagerData()
	{
		if ( !GameDataManager.chainMode ) {
			int shipnumber = GetNumberInGroup(playerShipClasses);
			for ( int i = 0; i < fleetNumber.Length; i++ ) {
				fleetNumber[i].Text = shipnumber.ToString();
				if ( !uifunctions.gamedatamanager.optionsSettings[13] ) {
					fleetNumber[i].Text += "/30";
					summaryRosterNumbers.Text = shipnumber.ToString() + "/30";
				} else {
					fleetNumber[i].Text += "/20";
					summaryRosterNumbers.Text = shipnumber.ToString() + "/20";
				}
			}
		} else {
			int shipnumber = GetNumberInGroup(playerShipClasses);
			for ( int i = 0; i < fleetNumber.Length; i++ ) {
				fleetNumber[i].Text = shipnumber.ToString() + "/10";
				summaryRosterNumbers.Text = shipnumber.ToString() + "/10";
			}			
		}
	}
	
	void BuyShipDismiss()
	{
		buyShipDialogue.SetActive(false);
		fleetManager.SetActive(true);
	}
	
	void CloseDialogueErrorBox()
	{
		dialogueErrorBox.SetActive(false);
		fleetManager.SetActive(true);
	}

	/// <summary>
	/// Draws the time of day: dawn 12.5%, morning 25%, noon 20%, afternoon 20%, evening 12.5%,
	/// night 10%. In weather above 4, evening and night are pulled back by 2–4 steps; e.g. night 5
	/// minus 3 gives noon.
	/// </summary>
	private int GetMissionTimeOfDay( int weathertype )
	{
		float i = Random.value;
		if ( i <= 0.125f ) missionTimeindex = 0; //Nautical Twilight - 1.5hr 12.5%
		else if ( i <= 0.375f ) missionTimeindex = 1; //Civil Twilight - Morn - 1.5 hours 25%
		else if ( i <= 0.575f ) missionTimeindex = 2; // Noon - 10.5 hours 20%
		else if ( i <= 0.775f ) missionTimeindex = 3; // Civil Twilight - Eve - 1.5 hours 20%
		else if ( i <= 0.9f ) missionTimeindex = 4; // Nautical Twilight - 1.5 hours 12.5%
		else missionTimeindex = 5; // Night 10%
		//Reduce modifier if the day is bad
		if ( missionTimeindex > 3 && weathertype > 4 ) missionTimeindex -= Random.Range(2,5);
		return missionTimeindex;
	}
	
	/// <summary>
	/// One shadowing step. Contact is lost by chance when the enemy is faster, and in bad weather,
	/// in the dark, or as turns accumulate. Otherwise the enemy may turn to attack, taking the
	/// initiative. If neither happens, the time of day advances and wraps from night to dawn.
	/// </summary>
	private void ShadowEnemy()
	{
		turnsShadowing++;
		int currentweather = zoneInfoWeather.CurAnimIndex;
		bool cantshadowanymore = false;
		float playerspeed = GetAverageSpeed(playerEncounterShips);
		float enemyspeed = GetAverageSpeed(enemyEncounterShips);
		if ( enemyspeed > playerspeed && Random.value < 0.6f ) cantshadowanymore = true;
		if ( Random.Range(0,currentweather+1) > 3 && Random.value < 0.6f ) cantshadowanymore = true;
		if ( Random.Range(0,missionTimeindex+1) > 3 && Random.value < 0.6f ) cantshadowanymore = true;
		if ( Random.Range(0,turnsShadowing+currentweather+1) > Random.Range(8,11) ) cantshadowanymore = true;
		if ( Random.value < 0.5f && !cantshadowanymore ) {
			bool attackinghere = false;
			float playerfirepower = GetFirepowerIndex(playerEncounterShips);
			float enemyfirepower = GetFirepowerIndex(enemyEncounterShips);
			// A stronger enemy attacks half the time; against player submarines, the enemy's
			// aircraft decide instead, and never at night.
			if ( enemyfirepower > playerfirepower && Random.value < 0.5f ) attackinghere = true;
			int playersubs = playerSubmarinesInZone[currentZone];
			int enemyaircraft = GetNumberOfAircraft(enemyEncounterShips);
			if ( playersubs > 0 ) {
				attackinghere = false;
				if ( Random.Range(0,enemyaircraft) > Random.Range(0,10) && missionTimeindex != 5 && Random.value < 0.66f ) attackinghere = true;
			}
			if ( attackinghere ) {
				int retreat = 0;
				if ( GameDataManager.playerNavy == 0 ) retreat = 1;
				initiativeFlag.PlayAnim( retreat );
				retreatButton.SetActive(false);
				return;
			}
		}
		missionTimeindex++;
		if ( missionTimeindex > 5 ) missionTimeindex = 0;
		missionTime.Text = TimeofDayName(missionTimeindex);
		// A lost contact ends the encounter and resumes the turn.
		if ( cantshadowanymore ) {
			encounterInZones[currentZone] = 0;
			encounterInZonesDone[currentZone] = 1;
			CombatBox(false,false);
			NextTurn();
		}
	}

	/// <summary>
	/// Rebuilds a fleet's display order: slots grouped by designation in posOrder, alphabetical
	/// within each group, with -1 after the last ship. The local arrays refer to the fleet's own
	/// arrays, so writing indexOrder fills playerIndexOrder or enemyIndexOrder.
	/// </summary>
	public void GenerateShipIndexOrder(int whichnavy)
	{
		string[] posOrder = new string[]{ "BB", "BC", "CV", "CVE", "CA", "CL", "HK", "DD", "TB", "DC", "SS", "MS"};
		int[] shipClasses = playerShipClasses;
		int[] shipInstances = playerShipInstances;
		DatabaseShipData[] databaseShips = uifunctions.database.rnDatabaseShipData;
		int[] indexOrder = playerIndexOrder;
		if ( !GameDataManager.missionMode ) {
			if ( whichnavy == GameDataManager.playerNavy ) { //Player
				if ( GameDataManager.playerNavy == 1 ) databaseShips = uifunctions.database.kmDatabaseShipData;
			} else {//Enemy
				shipClasses = enemyShipClasses;
				shipInstances = enemyShipInstances;
				indexOrder = enemyIndexOrder;
				if ( GameDataManager.playerNavy == 1 ) databaseShips = uifunctions.database.rnDatabaseShipData;
				else databaseShips = uifunctions.database.kmDatabaseShipData;
			}
		} else {
			if ( whichnavy == 0 ) { //Player GB Fleet
				shipClasses = playerShipClasses;
				shipInstances = playerShipInstances;
				indexOrder = playerIndexOrder;
				databaseShips = uifunctions.database.rnDatabaseShipData;
			} else {
				shipClasses = enemyShipClasses;
				shipInstances = enemyShipInstances;
				indexOrder = enemyIndexOrder;
				databaseShips = uifunctions.database.kmDatabaseShipData;
			}
		}
		for ( int i = 0; i < indexOrder.Length; i++ ) indexOrder[i] = -1;
		string[] shipNames = new string[40];
		for ( int i = 0; i < shipClasses.Length; i++) {
			if ( shipClasses[i] != -1 ) shipNames[i] = databaseShips[shipClasses[i]].instancesInClass[shipInstances[i]];
			else shipNames[i] = "zzz";
			indexOrder[i] = -1;
		}
		// Each sorted name is matched back to the first slot with that name and the designation
		// being collected.
		shipNames = uifunctions.database.sortarray.SortInputArray(shipNames);
		int counter = 0;
		foreach( string p in posOrder ) {
			for ( int i = 0; i < shipNames.Length; i++ ) {
				bool thisisit = false;
				string checkString = shipNames[i];
				for ( int j = 0; j < shipClasses.Length; j++ ) {
					if ( shipClasses[j] != -1 && checkString == databaseShips[shipClasses[j]].instancesInClass[shipInstances[j]] && databaseShips[shipClasses[j]].shipDesignation == p && !thisisit ) {
						indexOrder[counter] = j;
						counter++;
						thisisit = true;
					}
				}
			}
		}
	}

	public string TimeofDayName(int timeofDay)
	{
		string result = "Noon";
		switch( timeofDay ) {
		case 0: result = "Dawn"; break;
		case 1: result = "Morning"; break;
		case 2: result = "Noon"; break;
		case 3: result = "Afternoon"; break;
		case 4: result = "Evening"; break;
		case 5: result = "Night"; break;
		}
		return result;
	}
	
	void CampaignVerifyNO()
	{
		campaignVerify.SetActive(false);
		if ( !GameDataManager.chainMode ) uifunctions.campaignSelectScreen.SetActive(true);
		else uifunctions.chainSelectScreen.SetActive(true);
	}
	
	/// <summary>
	/// Resumes the saved navy-0 campaign with the matching database tables and map position.
	/// </summary>
	void Camp0()
	{
		campaignPlaying = 0;
		pearlHarbour = false;
		GameDataManager.playerNavy = 0;
		playerDatabaseShipData = uifunctions.database.rnDatabaseShipData;
		enemyDatabaseShipData = uifunctions.database.kmDatabaseShipData;
		LoadCampaign();
		campaignZones.SetActive(true);
		SetWarBar();
		map.localPosition = new Vector3(-59.114f,-69.257f,map.localPosition.z);
		uifunctions.SwitchMusicTrack(2);
	}
	
	/// <summary>
	/// Starts a new navy-0 campaign through the overwrite prompt; the fleets are only built when
	/// CampaignVerifyYES runs.
	/// </summary>
	public void Camp1()
	{
		campaignPlaying = 1;
		pearlHarbour = false;
		campaignOver = false;
		GameDataManager.playerNavy = 0;
		VerifyCampaign();
		campaignZones.SetActive(true);
		SetWarBar();
		campaignTurn = 0;
		map.localPosition = new Vector3(-59.114f,-69.257f,map.localPosition.z);
	}
	
	void Camp2() {
		campaignPlaying = 2;
		pearlHarbour = false;
		campaignOver = false;
		GameDataManager.playerNavy = 0;
		VerifyCampaign();
		campaignZones.SetActive(true);
		SetWarBar();
		campaignTurn = 0;
		map.localPosition = new Vector3(-59.114f,-69.257f,map.localPosition.z);
	}
	
	/// <summary>
	/// Resumes the saved navy-1 campaign with the tables swapped.
	/// </summary>
	void Camp3()
	{
		campaignPlaying = 3;
		pearlHarbour = false;
		GameDataManager.playerNavy = 1;
		playerDatabaseShipData = uifunctions.database.kmDatabaseShipData;
		enemyDatabaseShipData = uifunctions.database.rnDatabaseShipData;
		LoadCampaign();
		campaignZones.SetActive(true);
		SetWarBar();
		map.localPosition = new Vector3(-107.081f,-82.993f,map.localPosition.z);
		uifunctions.SwitchMusicTrack(2);
	}
	
	/// <summary>
	/// Starts a new navy-1 campaign through the overwrite prompt.
	/// </summary>
	public void Camp4()
	{
		campaignPlaying = 4;
		pearlHarbour = false;
		campaignOver = false;
		GameDataManager.playerNavy = 1;
		VerifyCampaign();
		campaignZones.SetActive(true);
		SetWarBar();
		campaignTurn = 0;
		map.localPosition = new Vector3(-107.081f,-82.993f,map.localPosition.z);
	}
	
	void Camp5()
	{
		campaignPlaying = 5;
		pearlHarbour = false;
		campaignOver = false;
		GameDataManager.playerNavy = 1;
		VerifyCampaign();
		campaignZones.SetActive(true);
		SetWarBar();
		campaignTurn = 0;
		map.localPosition = new Vector3(-107.081f,-82.993f,map.localPosition.z);
	}
	
	/// <summary>
	/// Asks before a new game overwrites the existing save or chain for the selected navy.
	/// </summary>
	public void VerifyCampaign()
	{
		if ( !GameDataManager.chainMode ) {
			uifunctions.campaignSelectScreen.SetActive(false);
			campaignVerify.SetActive(true);
			string navyname = "Royal Navy";
			if ( campaignPlaying == 4 || campaignPlaying == 5 ) navyname = "Kriegsmarine";
			campaignVerifyText.Text = "Starting a new game will replace existing\n" + navyname + " Save Game.\nContinue?";
		} else {
			uifunctions.chainSelectScreen.SetActive(false);
			campaignVerify.SetActive(true);
			string navyname = "Royal Navy";
			if ( GameDataManager.playerNavy == 1 ) navyname = "Kriegsmarine";
			campaignVerifyText.Text = "Starting a new game will replace existing\n" + navyname + " Campaign.\nContinue?";			
		}
	}
	
	/// <summary>
	/// Confirms a new game: picks the database tables by navy and initialises the campaign. An
	/// empty starting fleet drops the player straight into the home port's shipyard (zone 9 or 16).
	/// Chain mode builds and saves chain data instead.
	/// </summary>
	public void CampaignVerifyYES()
	{
		campaignVerify.SetActive(false);
		if ( !GameDataManager.chainMode ) {
			//Set default player stuff here, based on player faction
			if ( GameDataManager.playerNavy == 0 ) {
				playerDatabaseShipData = uifunctions.database.rnDatabaseShipData;
				enemyDatabaseShipData = uifunctions.database.kmDatabaseShipData;
			} else {
				playerDatabaseShipData = uifunctions.database.kmDatabaseShipData;
				enemyDatabaseShipData = uifunctions.database.rnDatabaseShipData;
			}
			InitialiseCampaign();
			SetDamageNames();
			//first battle helper
			if ( defaultShips.StateNum == 1 ) {
				if ( GameDataManager.playerNavy == 0 ) currentZone = 9;
				else currentZone = 16;
				OpenZone();
				OpenPort();
				ShipyardInit();
			}
		} else {
			uifunctions.missionmanager.GenerateChainData();
			uifunctions.missionmanager.InitialiseChain();
			uifunctions.database.dynamiccampaigndata.SaveChain();
		}
		uifunctions.SwitchMusicTrack(2);
	}
	
	private int GetNumberOfEscorts( DatabaseShipData[] vesselList ) {
		int i = 0;
		foreach ( DatabaseShipData v in vesselList ) if ( v.isEscort ) i++;
		return i;
	}
	
	private int GetNumberOfMerchants( DatabaseShipData[] vesselList ) {
		int i = 0;
		foreach ( DatabaseShipData v in vesselList ) if ( v.isMerchant ) i++;
		return i;
	}
	
	private int GetNumberOfRaiders( DatabaseShipData[] vesselList ) {
		int i = 0;
		foreach ( DatabaseShipData v in vesselList ) if ( v.shipDesignation == "HK" ) i++;
		return i;
	}
	
	private int GetNumberOfCapital( Vessel[] vesselList ) {
		int i = 0;
		foreach ( Vessel v in vesselList ) if ( v.shipData.shipDesignation == "BB" || v.shipData.shipDesignation == "BC" || v.shipData.shipDesignation == "CV" || v.shipData.shipDesignation == "CA" || v.shipData.shipDesignation == "CL" ) i++;
		return i;
	}
	
	private int GetNumberOfMerchants( Vessel[] vesselList ) {
		int i = 0;
		foreach ( Vessel v in vesselList ) if ( v.shipData.isMerchant ) i++;
		return i;
	}
	
	private int GetNumberOfCarriers( Vessel[] vesselList ) {
		int i = 0;
		foreach ( Vessel v in vesselList ) if ( v.shipData.isCarrier ) i++;
		return i;
	}
	
	private int GetNumberOfAircraft( DatabaseShipData[] vesselList ) {
		int i = 0;
		foreach ( DatabaseShipData v in vesselList ) i+= v.numberofAircraft;
		return i;
	}
	
	private float GetBiggestGuns( DatabaseShipData[] vesselList ) {
		float i = 0;
		for ( int j = 0; j < vesselList.Length; j++ ) {
			if ( vesselList[j].mainGunsCalibre > i ) {
				i = vesselList[j].mainGunsCalibre;
			}
		}
		return i;
	}
	
	/// <summary>
	/// Sum of calibre × gun count over all ships; e.g. 8 guns of 15 plus 4 of 6 gives 144.
	/// </summary>
	public float GetFirepowerIndex( DatabaseShipData[] vesselList ) {
		float i = 0f;
		for ( int j = 0; j < vesselList.Length; j++ ) {
			float g = 0f;
			if ( vesselList[j].mainGunsNumber > 0 ) {
				g = vesselList[j].mainGunsCalibre * vesselList[j].mainGunsNumber;
			}
			i += g;
		}
		return i;
	}
	
	private int GetTotalTorps( DatabaseShipData[] vesselList ) {
		int i = 0;
		foreach ( DatabaseShipData v in vesselList ) i+= v.torpedoNumber;
		return i;
	}
	
	/// <summary>
	/// Mean speed of the ships in the list.
	/// </summary>
	private float GetAverageSpeed( DatabaseShipData[] vesselList ) {
		float i = 0;
		for ( int j = 0; j < vesselList.Length; j++ ) i+= vesselList[j].speed;
		i/= vesselList.Length;
		return i;
	}
	
	/// <summary>
	/// Distance along the grid: |dx| + |dy|, each truncated to an int. For example, (3,5) to (7,2)
	/// gives 4 + 3 = 7.
	/// </summary>
	private int DistanceToZone( int startZone, int endZone )
	{
		Vector2 startvector = zoneCoordinates[startZone];
		Vector2 endvector = zoneCoordinates[endZone];
		int xdistance = (int)Mathf.Abs( startvector.x - endvector.x );
		int ydistance = (int)Mathf.Abs( startvector.y - endvector.y );
		int alldistance = xdistance + ydistance;
		return alldistance;
	}
	
	/// <summary>
	/// Instance status for a class: 1 for names in the fleet, and also 1 for names sunk. For the
	/// enemy fleet, option 8 skips the sunk check, so sunk enemy names can be bought again.
	/// </summary>
	public int[] SetClassInstanceAvailability(int classIndex, bool playerFleet)
	{
		int[] returnArray = GetInstancesOfClassInFleet(classIndex,playerFleet);
		if ( playerFleet ) {
			for ( int j = 0; j < playerShipClassesSunk.Length; j++ ) {
				if ( playerShipClassesSunk[j] == classIndex ) {
					returnArray[playerShipInstancesSunk[j]] = 1;
				}
			}
		} else {
			if ( uifunctions.gamedatamanager.optionsSettings[8] ) return returnArray;
			for ( int j = 0; j < enemyShipClassesSunk.Length; j++ ) {
				if ( enemyShipClassesSunk[j] == classIndex ) {
					returnArray[enemyShipInstancesSunk[j]] = 1;
				}
			}		
		}
		return returnArray;
	}
}
