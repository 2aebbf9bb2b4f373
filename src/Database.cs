/*
 * Holds ship-class tables and starting-roster arrays loaded from JSON, plus two helpers: one finds
 * DynamicCampaign's per-slot damage arrays by reflection, the other places pooled impact effects
 * sized by calibre.
 */
using UnityEngine;

public class Database : MonoBehaviour {

	public DynamicCampaign dynamiccampaign;
	public DatabaseShipData[] rnDatabaseShipData;
	public DatabaseShipData[] kmDatabaseShipData;
	public int[] rn39Classes;
	public int[] rn39Instances;
	public int[] rn39Positions;
	public int[] km39Classes;
	public int[] km39Instances;
	public int[] km39Positions;
	public int[] rnClassAvailability;
	public int[] kmClassAvailability;
	public Vector3[] axisAirCover;
	public Vector3[] alliesAirCover;
	public int[] rnRenderOrder;
	public int[] kmRenderOrder;
	public DynamicCampaignData dynamiccampaigndata;
	public SortArray sortarray = new SortArray();
	public GameObject impactEffect;

	// The live damage array of a roster slot, p0d to p39d ("player") or e0d to e39d ("enemy").
	public int[] GetRosterShipDamage( int index, string faction )
	{
		string prefix = "e";
		if ( faction == "player" ) prefix = "p";
		// The field name is built as prefix, index and "d", so index 12 with "player" reads p12d;
		// any faction other than "player" reads the enemy array, and an index with no such field
		// throws.
		return (int[])typeof(DynamicCampaign).GetField(prefix + index + "d").GetValue(dynamiccampaign);
	}

	public void CreateImpactEffect( float calibre, Vector3 position )
	{
		// Placed with no rotation and sized calibre by calibre, so calibre 6 gives a 6 × 6 sprite.
		GameObject effect = ObjectPoolManager.CreatePooled(impactEffect, position, Quaternion.identity);
		effect.GetComponent<PackedSprite>().SetSize(calibre, calibre);
	}
}
