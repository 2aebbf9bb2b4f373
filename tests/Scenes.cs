using System;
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
}
