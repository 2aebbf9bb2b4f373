/*
 * Checks the campaign map end to end by building a scene through Scenes, driving it with named
 * commands passed to Host.Run, and reading the UI and DynamicCampaign fields that change. Most
 * tests start a fresh campaign with NewCampaign and an optional seed, set up a case by writing
 * arrays directly, then run NextTurn or a button handler and assert on the result. Per-ship data
 * lives in parallel arrays indexed by fleet slot, while zone-indexed arrays such as playerShips
 * cover the 45 map zones.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CampaignTests
{
	[Fact]
	public void VerifyBoxNamesTheNavyWhoseSaveIsReplacedAndNoGoesBack()
	{
		Host host = Scenes.Build();
		// Camp1 first shows a confirmation box naming the save that would be overwritten;
		// declining must close it and return to the campaign select screen.
		host.Run("Camp1");
		Assert.Contains("Royal Navy Save Game", host.dc.campaignVerifyText.Text);
		host.Run("CampaignVerifyNO");
		Assert.False(host.dc.campaignVerify.activeSelf);
		Assert.True(host.ui.campaignSelectScreen.activeSelf);
		// A second start command reuses the same box, so its text is checked again after the
		// earlier refusal; the static playerNavy is expected to read 1 after Camp5.
		host.Run("Camp5");
		Assert.Contains("Kriegsmarine Save Game", host.dc.campaignVerifyText.Text);
		Assert.Equal(1, GameDataManager.playerNavy);
	}

	[Fact]
	public void NewCampaignStartsWithThe1939FleetOnTheMap()
	{
		Host host = Scenes.NewCampaign("Camp2");
		Assert.Equal(20, host.dc.GetNumberInGroup(host.dc.playerShipClasses));
		Assert.Equal(20, host.dc.GetNumberInGroup(host.dc.enemyShipClasses));
		Assert.Equal(10000, host.dc.currentRenown);
		Assert.Equal("Week 0.5 September  1939", host.dc.globalDate.Text);
		Assert.Equal("campaign", host.ui.music.clip.name);
		// Scapa Flow is zone 9, and its six ships match the 6 that FilterS shows for zone 9 in the
		// filter test.
		Assert.Contains("zone 9 Scapa Flow: ships 6", host.Screen());
	}

	[Fact]
	public void DefaultShipsToggleStartsWithNoShipsAndExtraRenownInTheShipyardOfThePlayersNavy()
	{
		Host host = Scenes.Build();
		host.Run("Camp4");
		// The defaultShips toggle is set before confirming, so the campaign starts with an empty
		// fleet, 280,000 renown and the shipyard open at zone 16.
		host.Run("state defaultShips 1");
		host.Run("CampaignVerifyYES");
		Assert.Equal(0, host.dc.GetNumberInGroup(host.dc.playerShipClasses));
		Assert.Equal(280000, host.dc.currentRenown);
		Assert.Equal(16, host.dc.currentZone);
		Assert.True(host.dc.fleetManager.activeSelf);
		Assert.StartsWith("BB\n42,000 tons", host.ui.shipPanel.Text);
		host.Run("NextShipClass");
		host.Run("BackToMain");
		// The toggle is not set again here, yet the Camp2 start is also expected to open the
		// shipyard, now on a 35,000-ton class whose first name comes from the Royal Navy ship
		// table.
		host.Run("Camp2");
		host.Run("CampaignVerifyYES");
		Assert.StartsWith("BB\n35,000 tons", host.ui.shipPanel.Text);
		Assert.Equal(host.database.rnDatabaseShipData[0].instancesInClass[0], host.ui.shipname.Text);
	}

	[Fact]
	public void FiltersShowTheirMarkers()
	{
		Host host = Scenes.NewCampaign("Camp1");
		host.Run("FilterC");
		Assert.True(host.dc.convoyGroup.activeSelf);
		Assert.False(host.dc.shipsGroup.activeSelf);
		Assert.True(host.dc.convoyIcon[18].gameObject.activeSelf);
		Assert.False(host.dc.convoyIcon[0].gameObject.activeSelf);
		host.Run("FilterN");
		Assert.True(host.dc.nameGroup.activeSelf);
		Assert.False(host.dc.norwayPorts.activeSelf);
		Assert.False(host.dc.resupplyVessels[0].activeSelf);
		host.Run("FilterW");
		Assert.True(host.dc.weatherGroup.activeSelf);
		host.Run("SetFilter");
		Assert.True(host.dc.weatherGroup.activeSelf);
		// Marking slot 0 with status 1 gives FilterR exactly one ship to count in that ship's
		// zone, and the filter index becomes 4.
		host.dc.playerShipStatus[0] = 1;
		host.Run("FilterR");
		Assert.Equal("1", host.dc.playerShips[host.dc.playerShipLocations[0]].Text);
		Assert.Equal(4, host.dc.currentFilter);
		host.Run("FilterS");
		Assert.Equal("6", host.dc.playerShips[9].Text);
	}

	[Fact]
	public void ZoneOpensItsPanelWithItsShipsAndCloseInfoClosesIt()
	{
		Host host = Scenes.NewCampaign("Camp1");
		host.Run("zone 30");
		Assert.True(host.dc.zoneInfoPanel.activeSelf);
		Assert.Equal("Mediterranean", host.dc.zoneInfoName.Text);
		Assert.Equal(2, host.dc.playerList.items.Count);
		host.Run("CloseInfo");
		Assert.False(host.dc.zoneInfoPanel.activeSelf);
	}

	[Fact]
	public void ChosenShipsMoveToAnAdjacentZoneAndCannotBeChosenAgain()
	{
		Host host = Scenes.NewCampaign("Camp1");
		DynamicCampaign dc = host.dc;
		host.Run("zone 9");
		host.Run("row playerList 0");
		host.Run("row playerList 1");
		// Roster rows map to fleet slots through shipIndex; the two slots are captured before the
		// zone click so the same ships can be followed after the move.
		int first = dc.activeRosterObjects[0].shipIndex, second = dc.activeRosterObjects[1].shipIndex;
		host.Run("zone 14");
		Assert.Equal(14, dc.playerShipLocations[first]);
		Assert.Equal(14, dc.playerShipLocations[second]);
		Assert.Equal(1, dc.playerShipMoves[first]);
		// Zone 14 shows 4, the two arrivals added to the ships already counted there.
		Assert.Equal("4", dc.playerShips[14].Text);
		// A ship that has used its move is skipped by SelectAll and by a row click, and only
		// SelectMoved picks it up again.
		host.Run("SelectAll");
		Assert.Equal(0, dc.playerShipToggles[first]);
		host.Run("row playerList 0");
		Assert.Equal(0, dc.playerShipToggles[dc.activeRosterObjects[0].shipIndex]);
		host.Run("SelectMoved");
		Assert.Equal(1, dc.playerShipToggles[first]);
	}

	[Fact]
	public void AZoneThatIsNotAdjacentCancelsTheMove()
	{
		Host host = Scenes.NewCampaign("Camp1");
		host.Run("zone 9");
		// Setting the toggle button's state to 1 before SelectToggleZ makes the first roster ship
		// chosen.
		host.Run("state selectToggleButtonZ 1");
		host.Run("SelectToggleZ");
		int ship = host.dc.activeRosterObjects[0].shipIndex;
		Assert.Equal(1, host.dc.playerShipToggles[ship]);
		// Zone 40 is not next to zone 9, so the click leaves the chosen ship in zone 9 with its
		// move unused.
		host.Run("zone 40");
		Assert.Equal(9, host.dc.playerShipLocations[ship]);
		Assert.Equal(0, host.dc.playerShipMoves[ship]);
	}

	[Fact]
	public void NextTurnAdvancesTheClockAndFreesMovedShips()
	{
		Host host = Scenes.NewCampaign("Camp1", 5);
		host.Run("zone 9");
		host.Run("row playerList 0");
		host.Run("zone 8");
		// The outcome depends on the seed 5 passed to NewCampaign; the ship moved to zone 8 must
		// be free to move again once the turn is played.
		Scenes.PlayTurns(host, 1);
		Assert.Equal(1, host.dc.campaignTurn);
		Assert.Equal("Week 1 September  1939", host.dc.globalDate.Text);
		Assert.All(host.dc.playerShipMoves, m => Assert.Equal(0, m));
		Assert.False(host.dc.rndEventPage.activeSelf);
		Assert.True(host.dc.GetNumberInGroup(host.dc.enemyShipClasses) > 20);
	}

	[Fact]
	public void BackToMainHidesTheCampaign()
	{
		Host host = Scenes.NewCampaign("Camp1");
		host.Run("BackToMain");
		Assert.False(host.dc.campaignZones.activeSelf);
		Assert.False(host.ui.pacificmap.activeSelf);
		Assert.Equal("menu", host.ui.music.clip.name);
		Assert.Equal("Main Menu", host.ui.panelManager.current.name);
	}

	[Fact]
	public void EndOfTurnFreesRepairedShipsAtFullStrengthAndFillsTheWarBar()
	{
		Host host = Scenes.NewCampaign("Camp1");
		DynamicCampaign dc = host.dc;
		// Slot 0 is set up as a damaged ship one turn from finished repair with no primary ammo,
		// and element 29 of p0d is set to 140; the end of turn must return status 0, repair time
		// -1, the class's full primary ammo, an empty damage label and 0 in p0d[29].
		dc.playerShipRepairTime[0] = 1;
		dc.playerShipStatus[0] = 1;
		dc.playerPrimaryAmmo[0] = 0;
		dc.p0d[29] = 140;
		// With 3,000,000 merchant tons credited, the war bar is expected to show exactly two
		// segments in its second colour.
		dc.pMerchantTons = 3000000;
		Scenes.Quiet(dc);
		host.Run("NextTurn");
		Assert.Equal(2, dc.warbar.bars.Count(b => b.Color == dc.warbar.colors[1]));
		Assert.Equal(-1, dc.playerShipRepairTime[0]);
		Assert.Equal(0, dc.playerShipStatus[0]);
		Assert.Equal(0, dc.p0d[29]);
		Assert.Equal(dc.playerDatabaseShipData[dc.playerShipClasses[0]].primaryAmmo, dc.playerPrimaryAmmo[0]);
		Assert.Equal(string.Empty, dc.playerDamageStatus[0]);
	}

	/// <summary>
	/// The cases fit month t / 8 counted from September 1939 and week (t % 8 + 1) / 2 within it: 31
	/// gives month 3, December, week (7 + 1) / 2 = 4; 40 gives month 5, February 1940, week 0.5;
	/// 217 gives 27 months on, December 1941, week 1.
	/// </summary>
	[Theory]
	[InlineData(0, "Week 0.5 September 1939")]
	[InlineData(31, "Week 4 December 1939")]
	[InlineData(40, "Week 0.5 February 1940")]
	[InlineData(217, "Week 1 December 1941")]
	public void DateCalculatorCountsEightTurnsAMonth( int turn, string date )
	{
		Assert.Equal(date, Scenes.Build().dc.DateCalculator(turn));
	}

	[Fact]
	public void EnemyMovesStayOnTheMapAndWithinOneZone()
	{
		Host host = Scenes.NewCampaign("Camp1", 7);
		DynamicCampaign dc = host.dc;
		// Fifty moves in a row from seed 7; the locations are copied before each call so every
		// check compares against that call's starting zones.
		for ( int turn = 0; turn < 50; turn++ ) {
			int[] before = (int[])dc.enemyShipLocations.Clone();
			dc.MoveEnemyOnMap();
			for ( int i = 0; i < 20; i++ ) {
				Assert.InRange(dc.enemyShipLocations[i], 0, 44);
				int partner = dc.enemyInFormationWith[i];
				// Only ships with no formation partner (-1) must stay put or move one zone; ships
				// in a formation are not checked.
				if ( partner == -1 ) Assert.True(dc.enemyShipLocations[i] == before[i] || Adjacent(before[i], dc.enemyShipLocations[i]), "ship " + i + " jumped");
			}
		}
	}

	/// <summary>
	/// Zones count as adjacent when their coordinates differ by at most 1 on each axis and the two
	/// differences do not have opposite signs: from (2,3), (3,4) gives dx·dy = 1 and passes, (3,2)
	/// gives -1 and fails, and the same zone passes.
	/// </summary>
	static bool Adjacent( int a, int b )
	{
		Vector2 p = Scenes.Build().dc.zoneCoordinates[a], q = Scenes.Build().dc.zoneCoordinates[b];
		float dx = q.x - p.x, dy = q.y - p.y;
		return Mathf.Abs(dx) <= 1f && Mathf.Abs(dy) <= 1f && dx * dy >= 0f;
	}

	[Fact]
	public void NorwayEventOpensTheNorwegianPortsOnce()
	{
		Host host = Scenes.NewCampaign("Camp1");
		DynamicCampaign dc = host.dc;
		// Putting the turn counter at norwayOwned makes this NextTurn fire the Norway event, which
		// also sets hasPort for zone 10.
		dc.campaignTurn = dc.norwayOwned;
		Scenes.Quiet(dc);
		host.Run("NextTurn");
		Assert.True(dc.rndEventPage.activeSelf);
		Assert.Equal("Norway", dc.rndEventTitle.Text);
		Assert.Equal("background/event_norway", dc.randomEventMaterial.GetTexture("_MainTex").name);
		Assert.Equal(1, dc.hasPort[10]);
		host.Run("CloseEvent");
		// Closing the event lets the turn finish, and the page that follows carries the
		// campaign-complete title.
		Assert.Equal(dc.norwayOwned + 1, dc.campaignTurn);
		Assert.Equal("Battle of the Atlantic LITE Complete", dc.rndEventTitle.Text);
	}

	[Fact]
	public void AirAttackDamagesAPlayerShipOnTheEventPage()
	{
		Host host = Scenes.NewCampaign("Camp1");
		DynamicCampaign dc = host.dc;
		// Air cover of (1,1,1) in all 45 zones and no pending encounter checks; pAirAttack is
		// cleared before every NextTurn, and the loop stops at the first turn that shows the event
		// page, or after 40.
		for ( int i = 0; i < 45; i++ ) host.database.axisAirCover[i] = new Vector3(1f, 1f, 1f);
		dc.encounterInZonesDone = Enumerable.Repeat(-1, 45).ToArray();
		for ( int i = 0; i < 40 && !dc.rndEventPage.activeSelf; i++ ) {
			dc.pAirAttack = false;
			host.Run("NextTurn");
		}
		Assert.Contains("Damage)", dc.rndEventText.Text);
		// The damaged ship can be in any of the 40 player slots, so all are searched for
		// element-29 damage of at least 70.
		Assert.Contains(Enumerable.Range(0, 40), i => host.database.GetRosterShipDamage(i, "player")[29] >= 70);
	}

	[Fact]
	public void PortRaidDelaysRepairsInThatPort()
	{
		// The seed is raised with no upper limit until a turn produces the Allied bombers text.
		for ( int seed = 1; ; seed++ ) {
			Host host = Scenes.NewCampaign("Camp1", seed);
			DynamicCampaign dc = host.dc;
			dc.campaignTurn = 90;
			dc.encounterInZonesDone = Enumerable.Repeat(-1, 45).ToArray();
			dc.pAirAttack = dc.eAirAttack = true;
			for ( int i = 0; i < 20; i++ ) dc.enemyShipRepairTime[i] = 3;
			host.Run("NextTurn");
			if ( !dc.rndEventText.Text.Contains("Allied bombers") ) continue;
			// After the raid, an enemy ship's repair time exceeds 3 exactly when it sits in
			// currentZone; ships elsewhere keep their 3.
			for ( int i = 0; i < 20; i++ ) Assert.Equal(dc.enemyShipLocations[i] == dc.currentZone, dc.enemyShipRepairTime[i] > 3);
			return;
		}
	}
}
