/*
 * Tests the port screen, its painted backdrop, repairs, releases and the shipyard, starting from a
 * seed-4 Camp1 campaign. InPort clicks the same zone twice so the second click opens its port, and
 * InShipyard continues from the port at zone 15 into the yard and steps the class list forward.
 * Ship actions go through roster rows, select-all toggles and confirm buttons, and the tests then
 * read the fleet arrays and list counts those actions change.
 */
using UnityEngine;
using Xunit;

public class PortTests
{
	static Host InPort( int zone = 15 )
	{
		Host host = Scenes.NewCampaign("Camp1", 4);
		host.Run("zone " + zone);
		// The first click opens the zone panel, and the second, on a friendly port, opens the
		// port.
		host.Run("zone " + zone);
		return host;
	}

	static Host InShipyard( int steps )
	{
		Host host = InPort();
		host.Run("ShipyardInit");
		// Each NextShipClass moves on by one class; one step from the start shows class 8 and
		// eight steps show class 17.
		for ( int i = 0; i < steps; i++ ) host.Run("NextShipClass");
		return host;
	}

	[Fact]
	public void SecondClickOnAFriendlyPortOpensItWithItsBackdropAndClosePortGoesBack()
	{
		Host host = InPort();
		DynamicCampaign dc = host.dc;
		Assert.True(dc.portInfoPanel.activeSelf);
		Assert.Equal("Liverpool/Portsmouth", dc.portInfoName.Text);
		Assert.Equal(3, dc.portList.items.Count);
		// Zone 15's weather is frame 4, and the sky gradient takes the first rainy colour.
		int weather = dc.weatherIcon[15].CurAnimIndex;
		Assert.Equal((Color)host.backdrop.rainyColors[0], host.backdrop.skyGradient.Color);
		Assert.Equal(4, weather);
		Assert.Equal("background/port_background_portsmouth", host.backdrop.waterLayerMaterial.GetTexture("_MainTex").name);
		// The error box is shown by hand so that DismissPortError can be seen closing it.
		dc.portErrorBox.SetActive(true);
		host.Run("DismissPortError");
		Assert.False(dc.portErrorBox.activeSelf);
		host.Run("ClosePort");
		Assert.False(dc.portInfoPanel.activeSelf);
		Assert.True(dc.zoneInfoPanel.activeSelf);
		// Closing the port returns to the zone panel and clears the water texture.
		Assert.Null(host.backdrop.waterLayerMaterial.GetTexture("_MainTex"));
		host.Run("zone 14");
		// Zone 14 gets no port panel on a second click.
		host.Run("zone 14");
		Assert.False(dc.portInfoPanel.activeSelf);
	}

	[Fact]
	public void BackdropHidesCloudsInClearWeatherAndKeepsColoursPastTheLastWeather()
	{
		Host host = InPort(30);
		Assert.Equal("background/port_background_scapaflow", host.backdrop.waterLayerMaterial.GetTexture("_MainTex").name);
		// Weather 0 hides the cloud layer and sets the fifth clear colour on the top gradient.
		host.backdrop.SetupPortBackground(0);
		Assert.False(host.backdrop.cloudLayer.gameObject.activeSelf);
		Assert.Equal((Color)host.backdrop.clearColors[4], host.backdrop.topGradient.Color);
		// The cloud texture is cleared first so SetupPortBackground(7) can be seen setting it
		// again; weather 7 takes its colours from the snowstorm set.
		host.backdrop.cloudLayerMaterial.SetTexture("_MainTex", null);
		host.backdrop.SetupPortBackground(7);
		Assert.True(host.backdrop.cloudLayer.gameObject.activeSelf);
		Assert.Equal("background/port_background_clouds", host.backdrop.cloudLayerMaterial.GetTexture("_MainTex").name);
		Assert.Equal((Color)host.backdrop.snowstormColors[3], host.backdrop.waterLayer.Color);
	}

	[Fact]
	public void ChosenShipsGoToTheYardForTheirDesignationTimesDamageBand()
	{
		Host host = InPort();
		DynamicCampaign dc = host.dc;
		// The first two port rows are used as a carrier and a destroyer, and the destroyer is
		// given Medium damage.
		int carrier = dc.activePortRosterObjects[0].shipIndex, destroyer = dc.activePortRosterObjects[1].shipIndex;
		dc.playerDamageStatus[destroyer] = "Medium";
		host.Run("state selectToggleButtonP 1");
		// Selecting all and then clicking row 2 takes the third ship out, so only the first two go
		// for repair.
		host.Run("SelectToggleP");
		host.Run("row portList 2");
		host.Run("RepairShips");
		// The carrier with no damage label needs 4 turns and the Medium destroyer 3, with repair
		// status 1; the two move from the port list to the patrol list.
		Assert.Equal(4, dc.playerShipRepairTime[carrier]);
		Assert.Equal(3, dc.playerShipRepairTime[destroyer]);
		Assert.Equal(1, dc.playerShipStatus[destroyer]);
		Assert.Single(dc.portList.items);
		Assert.Equal(2, dc.patrolList.items.Count);
		// Select-all on the patrol list marks the ships under repair, and their rows turn orange.
		host.Run("state selectToggleButtonE 1");
		host.Run("SelectToggleE");
		Assert.Equal(1, dc.playerShipToggles[carrier]);
		Assert.Equal((Color)dc.colorOrange, dc.activePatrolRosterObjects[1].shipToggle2.Color);
	}

	[Fact]
	public void ReleaseRemovesTheChosenShipsOnlyWhenConfirmed()
	{
		Host host = InPort();
		DynamicCampaign dc = host.dc;
		int ship = dc.activePortRosterObjects[0].shipIndex;
		host.Run("row portList 0");
		// ReleaseShips only asks; ReleaseShipsN closes the box and keeps the ship in its slot,
		// while ReleaseShipsY frees it by setting its class to -1.
		host.Run("ReleaseShips");
		Assert.True(dc.releaseShipsBox.activeSelf);
		host.Run("ReleaseShipsN");
		Assert.False(dc.releaseShipsBox.activeSelf);
		Assert.NotEqual(-1, dc.playerShipClasses[ship]);
		host.Run("ReleaseShips");
		host.Run("ReleaseShipsY");
		Assert.Equal(-1, dc.playerShipClasses[ship]);
		Assert.Equal(2, dc.portList.items.Count);
		// The fleet count drops to 19 of 30.
		Assert.Equal("19/30", dc.fleetNumber[0].Text);
		// A ship released from the repair list leaves its slot free, off the repair map.
		int repaired = dc.activePortRosterObjects[0].shipIndex;
		// The next ship is sent for repair and then released from the patrol list; after FilterR
		// redraws, its status must be back to 0.
		host.Run("row portList 0");
		host.Run("RepairShips");
		host.Run("row patrolList 0");
		host.Run("ReleaseShipsY");
		host.Run("FilterR");
		Assert.Equal(0, dc.playerShipStatus[repaired]);
	}

	[Fact]
	public void ShipyardShowsTheClassItsDateAndItsFreeNamesByFifty()
	{
		Host host = InShipyard(1);
		DynamicCampaign dc = host.dc;
		// One step on lands on class 8, not available until September 1940, and PreviousShipClass
		// then goes to class 29, which shows no date.
		Assert.Equal(8, GameDataManager.ActiveShip);
		Assert.StartsWith("BB\n36,000 tons", host.ui.shipPanel.Text);
		Assert.Equal("Available Week 2.5 September 1940", dc.availableDate.Text);
		Assert.Equal("Renown 10,000", dc.renownDisplay.Text);
		host.Run("PreviousShipClass");
		Assert.Equal(29, GameDataManager.ActiveShip);
		Assert.Equal(string.Empty, dc.availableDate.Text);
		for ( int i = 0; i < 5; i++ ) host.Run("PreviousShipClass");
		Assert.Equal(22, GameDataManager.ActiveShip);
		// Class 22 lists 48 free names on its first page with a button for more; the next page
		// shows 10, and row 3 there is instance 50 + 3 = 53.
		Assert.Equal(48, dc.classInstanceList.items.Count);
		Assert.True(dc.nextFiftyButton.activeSelf);
		host.Run("NextFiftyInstances");
		Assert.Equal(10, dc.classInstanceList.items.Count);
		host.Run("row classInstanceList 3");
		Assert.Equal(host.database.rnDatabaseShipData[22].instancesInClass[53], host.ui.shipname.Text);
		host.Run("LeaveShipyard");
		// Leaving the yard turns off the main camera and goes back to the port panel.
		Assert.False(host.ui.MainCamera.camera.enabled);
		Assert.True(dc.portInfoPanel.activeSelf);
	}

	[Fact]
	public void BoughtShipJoinsThePatrolListForItsDisplacement()
	{
		Host host = InShipyard(8);
		DynamicCampaign dc = host.dc;
		Assert.Equal(17, GameDataManager.ActiveShip);
		host.Run("row classInstanceList 1");
		string name = host.ui.shipname.Text;
		host.Run("ToggleAssignToE");
		host.Run("BuyShip");
		Assert.True(dc.buyShipDialogue.activeSelf);
		// The purchase costs 1,800 renown, taking 10,000 down to 8,200.
		Assert.Equal(8200, dc.currentRenown);
		// The search starts at slot 20 because the first 20 slots hold the starting fleet; the new
		// ship sits in port zone 15 with status 1.
		int slot = System.Array.IndexOf(dc.playerShipClasses, 17, 20);
		Assert.Equal(15, dc.playerShipLocations[slot]);
		Assert.Equal(1, dc.playerShipStatus[slot]);
		// The bought name leaves the free-name list and, once the yard is left, shows on the
		// patrol list.
		Assert.DoesNotContain(dc.classInstanceList.items, row => row.GetComponent<ShipRosterObject>().shipName.Text.Trim() == name);
		host.Run("BuyShipDismiss");
		host.Run("LeaveShipyard");
		Assert.Contains(dc.patrolList.items, row => row.GetComponent<ShipRosterObject>().shipName.Text == name);
	}

	[Fact]
	public void BuyIsRefusedForTooLittleRenownAFullFleetOrAClassNotYetAvailable()
	{
		Host host = InShipyard(1);
		DynamicCampaign dc = host.dc;
		// Class 8 is refused even with 100,000 renown, and the error box replaces the fleet
		// manager until it is closed.
		dc.currentRenown = 100000;
		host.Run("BuyShip");
		Assert.True(dc.dialogueErrorBox.activeSelf);
		Assert.False(dc.fleetManager.activeSelf);
		host.Run("CloseDialogueErrorBox");
		Assert.True(dc.fleetManager.activeSelf);
		host.Run("NextShipClass");
		host.Run("NextShipClass");
		// Two classes on, 9,999 renown is one short and 10,000 is enough, since the final buy
		// leaves 0.
		dc.currentRenown = 9999;
		host.Run("BuyShip");
		Assert.True(dc.dialogueErrorBox.activeSelf);
		host.Run("CloseDialogueErrorBox");
		dc.currentRenown = 10000;
		// With optionsSettings[13] set, the buy is refused while 20 ships are held; clearing it
		// lets the same buy go through.
		host.gamedatamanager.optionsSettings[13] = true;
		host.Run("BuyShip");
		Assert.True(dc.dialogueErrorBox.activeSelf);
		Assert.Equal(20, dc.GetNumberInGroup(dc.playerShipClasses));
		host.Run("CloseDialogueErrorBox");
		host.gamedatamanager.optionsSettings[13] = false;
		host.Run("BuyShip");
		Assert.False(dc.dialogueErrorBox.activeSelf);
		Assert.Equal(0, dc.currentRenown);
	}
}
