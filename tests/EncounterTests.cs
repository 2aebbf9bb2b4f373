/*
 * Exercises naval encounters by forcing one map zone to be checked on a chosen turn with chosen
 * enemy ships moved in, then reading the combat box, event page and after-battle state. Turn
 * builds one such turn, and Encounter repeats it at turn 30 over up to 200 seeds until the combat
 * box opens and a caller's predicate holds. The seed it stopped at is left in the static lastSeed,
 * which callers copy so that their own seed loops resume after it.
 */
using System;
using System.Linq;
using Xunit;

public class EncounterTests
{
	// A turn at which only the given zone is checked, with the given enemy ships moved into it.
	static Host Turn( int seed, int zone, int turn, params int[] enemies )
	{
		// The given enemy ship indexes are placed in the zone before the per-zone counts are
		// worked out.
		return Turn("Camp1", seed, zone, turn, dc => { foreach ( int e in enemies ) dc.enemyShipLocations[e] = zone; });
	}

	static Host Turn( string camp, int seed, int zone, int turn, Action<DynamicCampaign> placeShips )
	{
		Host host = Scenes.NewCampaign(camp, seed);
		DynamicCampaign dc = host.dc;
		dc.campaignTurn = turn;
		placeShips(dc);
		// SendMessage invokes CalculateEnemyUnitsInZones by name after placeShips, so the zone's
		// enemy count includes the ships just moved.
		dc.SendMessage("CalculateEnemyUnitsInZones");
		// For zone 9 the array holds -1 at indexes 0 to 8, 0 at index 9, and -1 from 10 up to 44.
		dc.encounterInZonesDone = Enumerable.Range(0, 45).Select(z => z == zone ? 0 : -1).ToArray();
		dc.enemyMoved = dc.pAirAttack = dc.eAirAttack = dc.airchecked = true;
		host.Run("NextTurn");
		return host;
	}

	/// <summary>
	/// Every Encounter search writes this field, so the class depends on the assembly-wide
	/// attribute in PoolAndOrderTests that turns off parallel test runs.
	/// </summary>
	static int lastSeed;

	// The first seed from firstSeed on whose turn opens the combat box as wanted.
	static Host Encounter( Func<Host, bool> wanted, string camp = "Camp1", int firstSeed = 1, int zone = 9, params int[] enemies )
	{
		// No enemies given means ships 0 and 1 go into the zone; because params comes last,
		// callers passing enemies must also spell out camp, firstSeed and zone.
		if ( enemies.Length == 0 ) enemies = new[]{ 0, 1 };
		return Encounter(wanted, camp, firstSeed, zone, dc => { foreach ( int e in enemies ) dc.enemyShipLocations[e] = zone; });
	}

	static Host Encounter( Func<Host, bool> wanted, string camp, int firstSeed, int zone, Action<DynamicCampaign> placeShips )
	{
		// lastSeed is itself the loop counter, so after a hit it holds the seed of the returned
		// host; 200 misses end in an exception.
		for ( lastSeed = firstSeed; lastSeed < firstSeed + 200; lastSeed++ ) {
			Host host = Turn(camp, lastSeed, zone, 30, placeShips);
			if ( host.dc.combatBox.activeSelf && wanted(host) ) return host;
		}
		throw new Exception("no such encounter");
	}

	[Fact]
	public void EncounterOpensTheCombatBoxWithBothRostersAndRetreatGoesOnWithTheTurn()
	{
		// A visible retreat button picks an encounter the player can still leave, which both the
		// retreat and the shadowing tests need.
		Host host = Encounter(h => h.dc.retreatButton.activeSelf);
		DynamicCampaign dc = host.dc;
		Assert.Equal(9, dc.currentZone);
		Assert.Equal(2, dc.combatEnemyList.items.Count);
		Assert.True(dc.playerList.items.Count >= 5);
		Assert.Contains(dc.missionTime.Text, new[]{ "Dawn", "Morning", "Noon", "Afternoon", "Evening", "Night" });
		// The initiative flag starts on frame 0, and zone 9's report entry records the encounter
		// as 1, whereas the submarine attack below records 2.
		Assert.Equal(0, dc.initiativeFlag.CurAnimIndex);
		Assert.Equal(1, dc.encounterReport[9]);
		// Retreating closes the box and completes turn 30, leaving the counter at 31.
		host.Run("RetreatFromEncounter");
		Assert.False(dc.combatBox.activeSelf);
		Assert.Equal(31, dc.campaignTurn);
	}

	[Fact]
	public void ShadowingEndsWhenTheEnemyTurnsToAttackOrIsLost()
	{
		Host host = Encounter(h => h.dc.retreatButton.activeSelf);
		DynamicCampaign dc = host.dc;
		// ShadowEnemy repeats, at most 30 times, while the box is open and retreat is offered;
		// either way turnsShadowing must have counted, and an open box must show flag frame 1
		// while a closed one means the turn moved on to 31.
		for ( int i = 0; i < 30 && dc.combatBox.activeSelf && dc.retreatButton.activeSelf; i++ ) host.Run("ShadowEnemy");
		Assert.True(dc.turnsShadowing > 0);
		if ( dc.combatBox.activeSelf ) Assert.Equal(1, dc.initiativeFlag.CurAnimIndex);
		else Assert.Equal(31, dc.campaignTurn);
	}

	[Fact]
	public void SubmarineAttackOnUnescortedWarshipsDamagesOne()
	{
		for ( int seed = 1; seed < 300; seed++ ) {
			// Zone 30, turn 30, enemy ship 11; seeds are tried until the event text opens with the
			// submarine sentence, and the test fails if none of 299 does.
			Host host = Turn(seed, 30, 30, 11);
			DynamicCampaign dc = host.dc;
			if ( !dc.rndEventText.Text.StartsWith("Unescorted warships attacked by enemy submarine.") ) continue;
			Assert.True(dc.rndEventPage.activeSelf);
			Assert.Equal("background/event_torpedo_attack", dc.randomEventMaterial.GetTexture("_MainTex").name);
			Assert.Contains(dc.playerEncounterIndexes, i => host.database.GetRosterShipDamage(i, "player")[29] >= 70);
			Assert.Equal(2, dc.encounterReport[30]);
			return;
		}
		Assert.Fail("no submarine attack");
	}

	[Fact]
	public void AutoResolveReportsBothSidesAndContinueGoesOnWithTheTurn()
	{
		Host host = Encounter(h => true);
		DynamicCampaign dc = host.dc;
		int renown = dc.currentRenown;
		host.Run("AutoResolveEncounter");
		Assert.True(host.ui.endLevelScreen.gameObject.activeSelf);
		Assert.False(dc.combatBox.activeSelf);
		// The action report has one row per line of the longer roster, so 6 player and 2 enemy
		// rows give 6.
		int rows = Math.Max(dc.activeRosterObjects.Length, dc.activeCombatRosterObjects.Length);
		Assert.Equal(rows, host.ui.actionReportList.items.Count);
		// Renown rises by exactly the tonnage tally kept in GameDataManager.
		Assert.Equal(renown + host.gamedatamanager.tonnageTally, dc.currentRenown);
		Assert.Equal("Total", host.ui.previousTotal.Text);
		host.Run("EndLevelContinue");
		Assert.False(host.ui.endLevelScreen.gameObject.activeSelf);
		// Continuing clears the static autoResolve flag, and a second continue must not advance
		// the turn past 31.
		Assert.False(DynamicCampaign.autoResolve);
		Assert.Equal(31, dc.campaignTurn);
		host.Run("EndLevelContinue");
		Assert.Equal(31, dc.campaignTurn);
	}

	[Fact]
	public void SunkShipsAreRecordedWithTheirNamesInStep()
	{
		for ( int seed = 1; seed < 100; seed++ ) {
			// Six enemy ships, 0 to 5, go into zone 9; seed is set to lastSeed so the next try
			// begins after the encounter just used, not inside the range Encounter already
			// searched.
			Host host = Encounter(h => true, "Camp1", seed, 9, 0, 1, 2, 3, 4, 5);
			seed = lastSeed;
			DynamicCampaign dc = host.dc;
			host.Run("AutoResolveEncounter");
			// Retries go on until at least one ship on either side is sunk, across at most 99
			// starting seeds.
			if ( dc.eShipsSunk + dc.pShipsSunk == 0 ) continue;
			// The sunk class and instance arrays must match each other and the sunk counts, so
			// index k in both names the same ship, and the enemy tonnage sunk must equal the
			// tally.
			Assert.Equal(dc.playerShipClassesSunk.Length, dc.playerShipInstancesSunk.Length);
			Assert.Equal(dc.enemyShipClassesSunk.Length, dc.enemyShipInstancesSunk.Length);
			Assert.Equal(dc.pShipsSunk, dc.playerShipClassesSunk.Length);
			Assert.Equal(dc.eShipsSunk, dc.enemyShipClassesSunk.Length);
			Assert.Equal(dc.eShipTons, host.gamedatamanager.tonnageTally);
			host.Run("OpenSunkList");
			// Text 4 of the sunk list has one non-empty line per enemy ship sunk, and it contains
			// the first sunk ship's name.
			Assert.Equal(dc.eShipsSunk, dc.sunkListTexts[4].Text.Split('\n', StringSplitOptions.RemoveEmptyEntries).Length);
			if ( dc.eShipsSunk > 0 ) Assert.Contains(dc.enemyDatabaseShipData[dc.enemyShipClassesSunk[0]].instancesInClass[dc.enemyShipInstancesSunk[0]], dc.sunkListTexts[4].Text);
			return;
		}
		Assert.Fail("nothing sunk");
	}

	[Fact]
	public void CapitalShipsFacingSmallGunsAndNoTorpedoesAreAtMostLightlyDamaged()
	{
		int seen = 0;
		// Five separate encounters are needed; after each one, seed jumps to lastSeed so the
		// loop's increment moves past it.
		for ( int seed = 1; seen < 5; seed++ ) {
			// The Royal Navy's two corvettes (4in guns, no torpedoes) meet the Kriegsmarine at Kiel; its submarine leaves.
			Host host = Encounter(h => h.dc.activeRosterObjects.Any(r => h.dc.playerShipClasses[r.shipIndex] == 1), "Camp4", seed, 16, dc => {
				dc.enemyShipLocations[16] = dc.enemyShipLocations[17] = 16;
				dc.enemyShipLocations[19] = 44;
			});
			DynamicCampaign dc = host.dc;
			int[] battlecruisers = dc.activeRosterObjects.Select(r => r.shipIndex).Where(i => dc.playerShipClasses[i] == 1).ToArray();
			host.Run("AutoResolveEncounter");
			foreach ( int i in battlecruisers ) {
				// Class still 1 means the ship kept its slot, since a freed slot holds -1; its
				// element-29 damage must lie between 0 and 75.
				Assert.Equal(1, dc.playerShipClasses[i]);
				Assert.InRange(host.database.GetRosterShipDamage(i, "player")[29], 0, 75);
			}
			seed = lastSeed;
			seen++;
		}
	}

	[Fact]
	public void WarSummaryShowsTheTalliesAndGoesToTheChosenShip()
	{
		Host host = Scenes.NewCampaign("Camp1");
		DynamicCampaign dc = host.dc;
		// With 24,000 merchant tons at turn 16, the rate label is expected to end in 8,000 tons.
		dc.pMerchantTons = 24000;
		dc.campaignTurn = 16;
		host.Run("WarSummary");
		Assert.True(dc.warSummaryObject.activeSelf);
		Assert.False(dc.filterBar.activeSelf);
		Assert.Equal("Renown 10,000", dc.summaryRenown.Text);
		Assert.EndsWith("8,000 tons", dc.alliesMerchantRate.Text);
		Assert.Equal("24,000 tons", dc.playerMerchantTonnage.Text);
		Assert.Equal(1, dc.eSummaryFlag.CurAnimIndex);
		Assert.Equal(20, dc.summaryScrollList.items.Count);
		// The war bar is moved under the summary window while it is open, and back under the
		// filter bar once GotoSummaryShip leaves.
		Assert.Same(dc.warSummaryObject.transform, dc.warbar.transform.parent);
		// Choosing summary row 4 records index 4 and colours that roster row's toggle green.
		host.Run("row summaryScrollList 4");
		Assert.Equal(4, dc.summaryIndex);
		Assert.Equal((UnityEngine.Color)dc.colorGreen, dc.activeRosterObjects[4].shipToggle2.Color);
		host.Run("OpenSunkList");
		Assert.True(dc.sunkListObject.activeSelf);
		Assert.False(dc.warSummaryObject.activeSelf);
		host.Run("CloseSunkList");
		Assert.True(dc.warSummaryObject.activeSelf);
		int ship = dc.activeRosterObjects[4].shipIndex;
		// GotoSummaryShip closes the summary and opens the zone panel for the zone that holds that
		// row's ship.
		host.Run("GotoSummaryShip");
		Assert.False(dc.warSummaryObject.activeSelf);
		Assert.True(dc.zoneInfoPanel.activeSelf);
		Assert.Equal(dc.playerShipLocations[ship], dc.currentZone);
		Assert.Same(dc.filterBar.transform, dc.warbar.transform.parent);
	}

	[Fact]
	public void DetectionIsRarerBeforeTurn25()
	{
		int early = 0, late = 0;
		for ( int seed = 1; seed <= 30; seed++ ) {
			// Each seed runs the same zone-9 setup at turn 0 and at turn 30; early detection must
			// be under a third of late, so 4 against 13 passes (12 < 13) but 5 against 15 fails.
			if ( Turn(seed, 9, 0, 0, 1).dc.combatBox.activeSelf ) early++;
			if ( Turn(seed, 9, 30, 0, 1).dc.combatBox.activeSelf ) late++;
		}
		Assert.True(early * 3 < late, early + " early against " + late + " late");
	}

	[Fact]
	public void CampaignEndsAtTurn32WithTheMarketingPageAndContinuingDoesNotPassIt()
	{
		Host host = Scenes.NewCampaign("Camp1");
		DynamicCampaign dc = host.dc;
		dc.campaignTurn = 31;
		Scenes.Quiet(dc);
		// At turn 31 NextTurn ends the campaign; a further NextTurn shows only the first marketing
		// page and closes the event page.
		host.Run("NextTurn");
		Assert.True(dc.campaignOver);
		Assert.Equal("Battle of the Atlantic LITE Complete", dc.rndEventTitle.Text);
		host.Run("NextTurn");
		Assert.True(host.ui.marketingBox.activeSelf);
		Assert.True(host.ui.marketingPages[0].activeSelf);
		Assert.False(host.ui.marketingPages[1].activeSelf);
		Assert.False(dc.rndEventPage.activeSelf);
		// A new host continuing the saved campaign must come back before turn 32, and ending it
		// again from turn 31 must work the same way.
		Host again = Scenes.Build(2, true);
		again.Run("Camp0");
		Assert.True(again.dc.campaignTurn < 32);
		Scenes.Quiet(again.dc);
		again.dc.campaignTurn = 31;
		again.Run("NextTurn");
		Assert.True(again.dc.campaignOver);
	}
}
