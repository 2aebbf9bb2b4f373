/// <summary>
/// Fixed data for one ship class: designation, instance names, displacement, ammunition, role
/// flags, armament and speed, kept in public fields so JSON can fill them.
/// </summary>
[System.Serializable]
public class DatabaseShipData {
	public int classID;
	public string shipDesignation;
	public string[] instancesInClass;
	public float displacement;
	public int primaryAmmo;
	public int secondaryAmmo;
	public int torpedoAmmo;
	public bool isEscort;
	public bool isSubmarine;
	public bool isMerchant;
	public bool isCarrier;
	public int numberofAircraft;
	public float mainGunsCalibre;
	public int mainGunsNumber;
	public int torpedoNumber;
	public float speed;
}
