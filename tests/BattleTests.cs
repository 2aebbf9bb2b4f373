/*
 * Fires projectiles through a scene host and checks what they leave behind. Each test builds a
 * host, or reuses one passed in, clears its log and runs a fire command whose key=value options
 * set the weapon type, navy, calibre, velocity, target and the frame of a hit or exit. It then
 * reads the logged events and the state left in GameDataManager's statics, the vessel's gun and
 * torpedo sources and the UI.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
	/// <summary>
	/// A passed-in host keeps its scene, so later fires meet what earlier ones left; only the log
	/// starts empty.
	/// </summary>
	static Host Fire( string command, Host host = null )
	{
		host = host ?? Scenes.Build();
		host.log.Clear();
		host.Run("fire " + command);
		return host;
	}

	static bool Logged( Host host, string text ) { return host.log.Any(l => l.Contains(text)); }

	[Fact]
	public void PlayersShellArcsDownWhistlingIntoALargeSplashAndCompletesTheAction()
	{
		Host host = Fire("type=1 calibre=15 velocity=0,6,8");
		Assert.True(Logged(host, "whistle, pitch 0.81"));
		Assert.True(Logged(host, "camera follows shell"));
		Assert.True(Logged(host, "splashLarge at (0.00, 1000.00, 12.96)"));
		Vector4 shot = host.vessel.gunSource.shotHistory[0];
		// Precision 1 rounds to one decimal before comparing, so both checks expect 13.0.
		Assert.Equal(12.98f, shot.y, 1);
		Assert.Equal(12.96f, shot.w, 1);
		Assert.True(GameDataManager.ActionDone);
		Assert.False(GameDataManager.PlayersTurn);
		Assert.True(Logged(host, "shell gone"));
	}

	[Fact]
	public void EnemySalvoRecordsItsImpactAndLeavesThePlayersTurn()
	{
		Host host = Fire("type=1 navy=1 count=3 velocity=0,6,8 secondary=1");
		GunSource gun = host.vessel.secondaryGunSource;
		Assert.Equal(12.96f, gun.lastShotXY.y, 1);
		Assert.Equal(gun.shotHistory[0].y, gun.lastShotSolution.z);
		Assert.Equal(3, host.log.Count(l => l.Contains("splashSmall")));
		Assert.True(GameDataManager.ActionDone);
		// After an enemy salvo the turn returns to the player, and the main gun's history stays
		// zero because only the secondary fired.
		Assert.True(GameDataManager.PlayersTurn);
		Assert.Equal(0f, host.vessel.gunSource.shotHistory[0].y);
	}

	[Fact]
	public void WindActsOnlyOnThePlayersShellsWithWindOnShells()
	{
		// Only the first case moves the splash off x 0: wind needs windOnShells and a player's
		// shell.
		Assert.True(Logged(Fire("type=1 windX=0.01 windOnShells=1"), "splashSmall at (0.6"));
		Assert.True(Logged(Fire("type=1 windX=0.01 windOnShells=1 navy=1"), "splashSmall at (0.00"));
		Assert.True(Logged(Fire("type=1 windX=0.01"), "splashSmall at (0.00"));
	}

	/// <summary>
	/// The cases pin the borders: 7.9 is small but 8 is medium, while 12 and 40 are both large;
	/// every expected pitch fits 1 − calibre/80, as does 0.81 for calibre 15 in the first test.
	/// </summary>
	[Theory]
	[InlineData(7.9f, "splashSmall", "0.90")]
	[InlineData(8f, "splashMedium", "0.90")]
	[InlineData(12f, "splashLarge", "0.85")]
	[InlineData(40f, "splashLarge", "0.50")]
	public void SplashSizeAndWhistlePitchFollowTheCalibre( float calibre, string splash, string pitch )
	{
		Host host = Fire("type=1 calibre=" + calibre.ToString(System.Globalization.CultureInfo.InvariantCulture));
		Assert.True(Logged(host, splash + " at"));
		Assert.True(Logged(host, "whistle, pitch " + pitch));
	}

	[Fact]
	public void StarShellBurstsOnTheWayDownAndLightsTheScene()
	{
		Host host = Fire("type=1 star=1 velocity=0,8,4");
		Assert.Single(host.ui.combatai.starshells);
		Assert.True(host.ui.starshellLight.activeSelf);
		// Splashes are logged at y 1000, so the light is expected 1.7 to 2.75 above that level.
		Assert.InRange(host.ui.starshellLight.transform.position.y, 1001.7f, 1002.75f);
		Assert.Equal("starshell", ManualCameraZoom.target.name);
		Assert.Equal(0f, host.vessel.gunSource.positionHistory[0].w);
		Assert.False(Logged(host, "splash"));
	}

	[Fact]
	public void TorpedoesEndTheTurnOnlyWhenAllHaveRun()
	{
		Host host = Fire("type=0 count=2 target=4,999.8,6");
		Assert.Equal(2, host.log.Count(l => l.Contains("splashSmall")));
		Assert.Equal(2, host.ui.combatai.torpsDone);
		Assert.Equal(2, host.vessel.torpedoSource.torpedoSlotsUsed.Count(u => u));
		Assert.True(GameDataManager.ActionDone);
		Assert.False(GameDataManager.PlayersTurn);
		Projectile torpedo = GameDataManager.currentProjectile.GetComponent<Projectile>();
		Assert.True(torpedo.transform.position.x > 1f);
		// The torpedo ends just under y 1000 with its wake still showing.
		Assert.InRange(torpedo.transform.position.y, 999.7f, 999.99f);
		Assert.True(torpedo.wakeSurfaceRenderer.material.GetFloat("_MMultiplier") > 0f);
	}

	[Fact]
	public void AirDroppedTorpedoBecomesALandBasedTorpedoThatMarksItsSlot()
	{
		Host host = Fire("type=3 velocity=0,-1,3");
		Assert.Equal("aerialTorpedo", GameDataManager.currentProjectile.name);
		// Type 3 becomes type 0 but marks the aircraft's torpedo slot instead of adding to
		// torpsDone.
		Assert.Equal(0, GameDataManager.currentProjectileType);
		Assert.True(host.ui.aircraftmanager.alliesAerialTorpsUsed[0]);
		Assert.Equal(0, host.ui.combatai.torpsDone);
	}

	[Fact]
	public void SurfaceBurstGuidedWeaponAndNegativeTypeEachEndTheirOwnWay()
	{
		Host host = Fire("type=4");
		Assert.True(Logged(host, "explosion at (0.00, 1000.00"));
		Fire("type=5 target=3,999,10 velocity=0,1,4", host);
		Assert.True(Logged(host, "splashSmall at (0.7"));
		// One host runs all three, so each path must work after the others; type -1 impacts at
		// frame 3 yet is only removed at frame 255.
		Fire("type=-1 hit=3", host);
		Assert.True(Logged(host, "frame 3: impact at"));
		Assert.True(Logged(host, "frame 255: shell gone"));
	}

	[Fact]
	public void HitMakesASizedImpactAndDepthChargesStayHidden()
	{
		Host host = Fire("type=1 hit=20 calibre=8");
		Assert.True(Logged(host, "frame 20: impact at"));
		Assert.True(Logged(host, "size 8"));
		Assert.True(Logged(host, "frame 20: blast"));
		Fire("type=1 name=depthcharge1 velocity=0,1,1 hit=500", host);
		Projectile charge = GameDataManager.currentProjectile.GetComponent<Projectile>();
		Assert.False(charge.projectilerenderer.enabled);
		Assert.True(Logged(host, "splashSmall at (0.00, 1000.00, 0.54)"));
	}

	[Fact]
	public void LeavingTheHudRemovesALiveProjectileWithoutEndingTheTurn()
	{
		Host host = Fire("type=1 hud=10");
		Assert.True(Logged(host, "frame 10: shell gone"));
		Assert.False(GameDataManager.ActionDone);
	}

	[Fact]
	public void ReusedProjectileStartsAfreshAndTheCameraSitsBehindIt()
	{
		Host host = Fire("type=1");
		GameObject first = GameDataManager.currentProjectile;
		Fire("type=1 calibre=15", host);
		Assert.Same(first, GameDataManager.currentProjectile);
		Assert.True(Logged(host, "splashLarge"));
		// After the calibre-15 shot, the reused object's blast radius reads 0.01 again.
		Assert.Equal(0.01f, first.GetComponent<Projectile>().blastzone.collisionvolume.radius);
		ManualCameraZoom.x = 0f;
		host.battleCamera.LateUpdate();
		// With yaw 0 and the defaults of distance 5 and height 1, the camera sits at the
		// projectile's position minus (0, 0, 5) plus (0, 1, 0).
		Assert.Equal(first.transform.position.z - 5f, host.battleCamera.transform.position.z, 3);
		Assert.Equal(first.transform.position.y + 1f, host.battleCamera.transform.position.y, 3);
	}
}
