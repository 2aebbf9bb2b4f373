using System;
using System.Linq;
using System.IO;
using UnityEngine;

// Builds the host's own scene for a test, with a seeded Random and a save folder of its own.
public static class Scenes
{
	public static Host Build( int seed = 1, bool keepSaves = false )
	{
		UnityEngine.Random.seed = seed;
		if ( !keepSaves ) Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "naval-tests-" + Guid.NewGuid().ToString("N"));
		return Host.Build(Resources.Find(AppContext.BaseDirectory, "data"));
	}

	public static Host NewCampaign( string camp, int seed = 1 )
	{
		Host host = Build(seed);
		host.Run(camp);
		host.Run("CampaignVerifyYES");
		return host;
	}

	// Plays on, answering each event, encounter and end-of-level screen, until the given turn.
	public static void PlayTurns( Host host, int turns )
	{
		for ( int i = 0; i < 100 && host.dc.campaignTurn < turns; i++ ) {
			host.Run(host.dc.rndEventPage.activeSelf ? "CloseEvent" : host.dc.combatBox.activeSelf ? "AutoResolveEncounter" : host.ui.endLevelScreen.gameObject.activeSelf ? "EndLevelContinue" : "NextTurn");
		}
	}

	// No encounter, merchant attack, air attack or port raid this turn.
	public static void Quiet( DynamicCampaign dc )
	{
		dc.encounterInZonesDone = Enumerable.Repeat(-1, 45).ToArray();
		dc.pAirAttack = dc.eAirAttack = dc.airchecked = true;
	}
}
