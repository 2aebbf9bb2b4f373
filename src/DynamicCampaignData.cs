/*
 * Saves DynamicCampaign's campaign state as JSON, one file per navy and kind, and reads the
 * campaign save back. Write reads each listed field by reflection into a name-to-value map and
 * serializes that map. Load parses the save and deserializes each property into its field's
 * declared type. The static constructor adds the 80 per-slot damage arrays to the list before any
 * save or load can use it.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

public class DynamicCampaignData : MonoBehaviour {

	public DynamicCampaign dynamiccampaign;

	// The campaign state that LoadCampaign and NextTurn read back; p0d to p39d and e0d to e39d are added below.
	static List<string> savedFields = new List<string>{ "campaignTurn", "currentRenown",
		"pShipsSunk", "pShipTons", "eShipsSunk", "eShipTons", "pMerchantsSunk", "pMerchantTons", "eMerchantsSunk", "eMerchantTons",
		"playerShipClasses", "playerShipInstances", "playerShipLocations", "playerShipStatus", "playerShipRepairTime", "playerShipMoves",
		"playerPrimaryAmmo", "playerSecondaryAmmo", "playerTorpedoAmmo", "playerXP", "playerShipClassesSunk", "playerShipInstancesSunk",
		"enemyShipClasses", "enemyShipInstances", "enemyShipLocations", "enemyShipStatus", "enemyShipRepairTime",
		"enemyPrimaryAmmo", "enemySecondaryAmmo", "enemyTorpedoAmmo", "enemyShipClassesSunk", "enemyShipInstancesSunk",
		"enemyInFormationWith", "enemyLastDisturbed", "zoneWeather", "encounterReport", "hasHedgehogs", "hasSquid" };

	/// <summary>
	/// Adds p0d to p39d and e0d to e39d, 80 names in all, after the fixed list.
	/// </summary>
	static DynamicCampaignData()
	{
		for ( int i = 0; i < 40; i++ ) {
			savedFields.Add("p" + i + "d");
			savedFields.Add("e" + i + "d");
		}
	}

	// One save per navy: campaign_rn.txt or campaign_km.txt (chain_rn.txt, chain_km.txt for the chain mode).
	string SavePath( string kind )
	{
		// Any navy value other than 1 saves under rn.
		string navy = "rn";
		if ( GameDataManager.playerNavy == 1 ) navy = "km";
		return Path.Combine(Application.persistentDataPath, kind + "_" + navy + ".txt");
	}

	public void Save()
	{
		Write(SavePath("campaign"));
	}

	public void SaveChain()
	{
		Write(SavePath("chain"));
	}

	void Write( string path )
	{
		Dictionary<string, object> state = new Dictionary<string, object>();
		foreach ( string field in savedFields ) state[field] = typeof(DynamicCampaign).GetField(field).GetValue(dynamiccampaign);
		// The directory is created first so the first save under a fresh data path succeeds.
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, JsonSerializer.Serialize(state));
	}

	public void Load()
	{
		using ( JsonDocument save = JsonDocument.Parse(File.ReadAllText(SavePath("campaign"))) ) {
			// Only the campaign save is read back, and every listed field must be present in it,
			// or GetProperty throws.
			foreach ( string field in savedFields ) {
				FieldInfo f = typeof(DynamicCampaign).GetField(field);
				f.SetValue(dynamiccampaign, save.RootElement.GetProperty(field).Deserialize(f.FieldType));
			}
		}
	}
}
