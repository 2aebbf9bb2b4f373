/*
 * Checks that Camp0 continues the saved campaign on a freshly built host with its turn, date,
 * renown, fleet, enemy positions and weather intact, and that each navy keeps a separate save
 * reached through its own start command.
 */
using Xunit;

public class SaveTests
{
	[Fact]
	public void ContinueGivesBackTheSavedCampaign()
	{
		Host first = Scenes.NewCampaign("Camp1", 4);
		first.Run("zone 9");
		first.Run("row playerList 0");
		first.Run("zone 8");
		// This p3d value and slot 3's Medium label must both survive two played turns and the
		// reload.
		first.dc.p3d[29] = 90;
		Scenes.PlayTurns(first, 2);
		DynamicCampaign saved = first.dc;
		Host again = Scenes.Build(9, true);
		again.Run("Camp0");
		DynamicCampaign dc = again.dc;
		Assert.Equal(2, dc.campaignTurn);
		Assert.Equal(saved.globalDate.Text, dc.globalDate.Text);
		Assert.Equal(saved.currentRenown, dc.currentRenown);
		Assert.Equal(saved.playerShipClasses, dc.playerShipClasses);
		Assert.Equal(saved.playerShipLocations, dc.playerShipLocations);
		Assert.Equal(saved.enemyShipLocations, dc.enemyShipLocations);
		Assert.Equal(saved.zoneWeather, dc.zoneWeather);
		Assert.Equal(saved.p3d, dc.p3d);
		Assert.Equal("Medium", dc.playerDamageStatus[3]);
	}

	[Fact]
	public void EachNavyKeepsItsOwnSave()
	{
		Host royal = Scenes.NewCampaign("Camp1");
		int[] royalFleet = (int[])royal.dc.playerShipClasses.Clone();
		Host german = Scenes.Build(1, true);
		german.Run("Camp4");
		german.Run("CampaignVerifyYES");
		Host again = Scenes.Build(1, true);
		again.Run("Camp0");
		Assert.Equal(royalFleet, again.dc.playerShipClasses);
		// Camp0 brings back the Royal Navy fleet together with the Royal Navy ship table, and
		// Camp3 then brings back the fleet saved by the Camp4 start.
		Assert.Same(again.database.rnDatabaseShipData, again.dc.playerDatabaseShipData);
		again.Run("Camp3");
		Assert.Equal(german.dc.playerShipClasses, again.dc.playerShipClasses);
	}
}
