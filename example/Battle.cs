// The host's small battle scene: a firing vessel with its gun and torpedo sources, projectile and
// effect prefabs, the water at y = 1000 and a camera. "fire key=value ..." launches projectiles as a
// gun or tube would, then runs frames until they are gone and logs what happened.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public partial class Host
{
	/// <summary>
	/// Fire adds one line per event here; Program prints and clears the list after each command.
	/// </summary>
	public List<string> log = new List<string>();
	public Vessel vessel;
	public ManualCameraZoom battleCamera;
	/// <summary>
	/// Inactive effect templates keyed by name; Fire reports any newly active object whose name is
	/// one of these keys.
	/// </summary>
	Dictionary<string, GameObject> effects = new Dictionary<string, GameObject>();
	GameObject shellPrefab, torpedoPrefab;

	/// <summary>
	/// Builds the firing scene on the first fire command; the vessel's histories and slot arrays
	/// must exist before projectiles touch them.
	/// </summary>
	void BuildBattle()
	{
		vessel = New<Vessel>("firingVessel");
		vessel.transform.position = new Vector3(0f, 1000f, 0f);
		vessel.uifunctions = ui;
		vessel.gunSource = vessel.gameObject.AddComponent<GunSource>();
		vessel.secondaryGunSource = vessel.gameObject.AddComponent<GunSource>();
		foreach ( GunSource g in new[]{ vessel.gunSource, vessel.secondaryGunSource } ) {
			// Twenty entries each; the closing report indexes them by shotsfired, so that count
			// must stay below 20.
			g.shotHistory = new Vector4[20];
			g.positionHistory = new Vector4[20];
		}
		vessel.torpedoSource = vessel.gameObject.AddComponent<TorpedoSource>();
		vessel.torpedoSource.torpedoSlotsUsed = new bool[8];
		ui.aircraftmanager.alliesAerialTorpsUsed = new bool[4];
		ui.aircraftmanager.axisAerialTorpsUsed = new bool[4];
		foreach ( string effect in new[]{ "splashSmall", "splashMedium", "splashLarge", "torpedoPlume", "explosion", "starshell", "impact" } ) {
			effects[effect] = new GameObject(effect);
			effects[effect].SetActive(false);
		}
		effects["starshell"].AddComponent<StarShell>();
		effects["impact"].AddComponent<PackedSprite>();
		// CreateImpactEffect pools this template and sizes its sprite by calibre, which is the
		// width Fire logs.
		database.impactEffect = effects["impact"];
		battleCamera = New<ManualCameraZoom>("battleCamera");
		GameDataManager.manualcamerazoom = battleCamera;
		// The aerial torpedo is built before the shell so the shell template can carry it in its
		// Torpedo field; the plain torpedo carries none.
		torpedoPrefab = ProjectilePrefab("torpedo", null);
		GameObject aerialTorpedo = ProjectilePrefab("aerialTorpedo", null);
		aerialTorpedo.GetComponent<Projectile>().isLandBased = true;
		shellPrefab = ProjectilePrefab("shell", aerialTorpedo);
	}

	/// <summary>
	/// Builds an inactive projectile template: explicit components and fields are set first, then
	/// Fill creates children for the fields still null.
	/// </summary>
	GameObject ProjectilePrefab( string name, GameObject torpedo )
	{
		Projectile p = New<Projectile>(name);
		// Frame adds force × dt / mass to velocity, so at mass 0.02 each unit of force changes
		// speed by 50 × dt per frame.
		p.gameObject.AddComponent<Rigidbody>().mass = 0.02f;
		p.projectileaudio = p.gameObject.AddComponent<AudioSource>();
		p.shellbox = p.gameObject.AddComponent<BoxCollider>();
		p.whistle = new AudioClip { name = "whistle" };
		p.splashSmall = effects["splashSmall"];
		p.splashMedium = effects["splashMedium"];
		p.splashLarge = effects["splashLarge"];
		p.torpedoPlume = effects["torpedoPlume"];
		p.Explosion = new[]{ effects["explosion"] };
		p.starshellObject = effects["starshell"];
		p.Torpedo = torpedo;
		p.Puff = effects["explosion"];
		p.firingVessel = vessel;
		p.uifunctions = ui;
		p.projectilebody = p.rigidbody;
		p.weaponType = 0;
		p.torpedoSpeed = 100f;
		p.torpedoTotalRunTime = 6f;
		// 0.2 below the water plane at y = 1000.
		p.runDepth = 999.8f;
		p.torpdepthdirection = -1;
		Fill(p);
		// Blastzone.Start fetches this SphereCollider and sets its radius, so the collider must
		// exist before any copy starts.
		p.blastzone.gameObject.AddComponent<SphereCollider>();
		// Inactive, so the template never gets Start or Update; only pooled copies run.
		p.gameObject.SetActive(false);
		return p.gameObject;
	}

	// fire type=N navy=N calibre=C velocity=x,y,z target=x,y,z speed=S run=R depth=D count=N star=1
	//      secondary=1 land=1 name=NAME hit=FRAME hud=FRAME windX=W windY=W windOnShells=1
	void Fire( string[] args )
	{
		if ( vessel == null ) BuildBattle();
		// Each token is split at '='; a token with no '=' or a repeated key throws, and Program
		// prints the message.
		Dictionary<string, string> a = args.Select(x => x.Split('=')).ToDictionary(x => x[0], x => x[1]);
		// Invariant culture keeps 0.5 a decimal whatever the locale; a missing key yields the
		// default.
		float Number( string key, float otherwise ) { return a.ContainsKey(key) ? float.Parse(a[key], CultureInfo.InvariantCulture) : otherwise; }
		Vector3 Vector( string key, string otherwise ) {
			// Needs at least three comma-separated numbers, or indexing v throws.
			float[] v = (a.ContainsKey(key) ? a[key] : otherwise).Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
			return new Vector3(v[0], v[1], v[2]);
		}
		// hit and hud default to -1, which frame never reaches, so neither acts unless given; any
		// type other than 0 uses the shell template.
		int type = (int)Number("type", 1), count = (int)Number("count", 1), hit = (int)Number("hit", -1), hud = (int)Number("hud", -1);
		Vector3 velocity = Vector("velocity", type == 0 ? "0,-0.5,2" : "0,6,8");
		GameDataManager.windX = Number("windX", 0f);
		GameDataManager.windY = Number("windY", 0f);
		GameDataManager.windOnShells = Number("windOnShells", 0f) == 1f;
		GameDataManager.HUDActive = true;
		GameDataManager.followIJN = true;
		GameDataManager.ActionDone = false;
		GameDataManager.PlayersTurn = true;
		ui.combatai.torpsDone = 0;
		ui.combatai.totalTorpsinWater = count;
		List<Projectile> fired = new List<Projectile>();
		for ( int k = 0; k < count; k++ ) {
			// Each copy starts 0.5 above the vessel, facing along the launch velocity.
			GameObject go = ObjectPoolManager.CreatePooled(type == 0 ? torpedoPrefab : shellPrefab, vessel.transform.position + Vector3.up * 0.5f, Quaternion.LookRotation(velocity));
			go.name = a.ContainsKey("name") ? a["name"] : type == 0 ? "torpedo" : "shell";
			Projectile p = go.GetComponent<Projectile>();
			p.weaponType = type;
			p.whichNavy = (int)Number("navy", GameDataManager.playerNavy);
			p.projectileCalibre = Number("calibre", 6f);
			p.starShell = Number("star", 0f) == 1f;
			p.secondaryShell = Number("secondary", 0f) == 1f;
			p.isLandBased = Number("land", 0f) == 1f;
			// Only the first projectile asks the camera to follow it.
			p.cameraFollowObject = k == 0;
			p.targetposition = Vector("target", "0,1000,20");
			// A target position is always set, by default (0, 1000, 20), but guidance is on only
			// when target= is given.
			p.guidanceActive = a.ContainsKey("target");
			p.torpedoSpeed = Number("speed", 100f);
			p.torpedoTotalRunTime = Number("run", 6f);
			p.runDepth = Number("depth", 999.8f);
			p.torpedoID = k;
			// Speeds spread by 5% per index: with count=3 and velocity (0,6,8) the factors are 1,
			// 1.05 and 1.10, so the second starts at (0, 6.3, 8.4).
			go.rigidbody.velocity = velocity * (1f + 0.05f * k);
			fired.Add(p);
		}
		// count must be at least 1, since fired[0] throws on an empty list.
		GameDataManager.currentProjectile = fired[0].gameObject;
		log.Add("fired " + count + " " + fired[0].name + " (type " + type + ")");
		// Snapshot of the objects already active, so the loop reports only what appears during the
		// run.
		HashSet<GameObject> seen = new HashSet<GameObject>(GameObject.all.Where(g => g.activeSelf));
		Transform target = ManualCameraZoom.target;
		int whistles = fired.Sum(p => p.projectileaudio.played.Count), starshells = ui.combatai.starshells.Length;
		bool[] blasts = new bool[count];
		for ( int frame = 0; frame < 8000; frame++ ) {
			// Reads currentProjectile at that frame, which may no longer be fired[0].
			if ( frame == hit ) GameDataManager.currentProjectile.GetComponent<Projectile>().explodeSprite = 1;
			if ( frame == hud ) GameDataManager.HUDActive = false;
			Frame();
			// Projectiles not launched here, such as a torpedo released from a shell, join fired
			// so the end check waits for them too; the blast check below covers only the first
			// count entries.
			foreach ( GameObject go in GameObject.all.Where(g => g.activeSelf && !seen.Contains(g)).ToArray() ) {
				seen.Add(go);
				if ( effects.ContainsKey(go.name) ) log.Add("frame " + frame + ": " + go.name + " at " + go.transform.position + (go.name == "impact" ? " size " + go.GetComponent<PackedSprite>().width : string.Empty));
				else if ( go.GetComponent<Projectile>() != null && !fired.Contains(go.GetComponent<Projectile>()) ) fired.Add(go.GetComponent<Projectile>());
			}
			for ( int k = 0; k < count; k++ ) {
				// Logs only on the false-to-true edge, so a blast that stays expanded is reported
				// once.
				if ( fired[k].blastzone.expand && !blasts[k] ) log.Add("frame " + frame + ": blast at " + fired[k].transform.position);
				blasts[k] = fired[k].blastzone.expand;
			}
			int played = fired.Sum(p => p.projectileaudio.played.Count);
			// A rise in the summed play count means a whistle started; the pitch logged is always
			// fired[0]'s.
			if ( played > whistles ) log.Add("frame " + frame + ": whistle, pitch " + fired[0].projectileaudio.pitch.ToString("0.00", CultureInfo.InvariantCulture));
			whistles = played;
			if ( ManualCameraZoom.target != target ) log.Add("frame " + frame + ": camera follows " + (ManualCameraZoom.target == null ? "nothing" : ManualCameraZoom.target.name));
			target = ManualCameraZoom.target;
			if ( ui.combatai.starshells.Length > starshells ) log.Add("frame " + frame + ": star shell " + ui.combatai.starshells.Length + " lit, light " + (ui.starshellLight.activeSelf ? "on" : "off") + " at " + ui.starshellLight.transform.position);
			starshells = ui.combatai.starshells.Length;
			// Ends when every tracked projectile is inactive or has its component disabled; an
			// active but disabled one is reported as stopped in the water. After 8000 frames the
			// loop ends without this line.
			if ( fired.All(p => !p.gameObject.activeSelf || !p.enabled) ) {
				log.Add("frame " + frame + ": " + string.Join(", ", fired.Select(p => p.name + (p.gameObject.activeSelf ? " stopped in the water" : " gone"))));
				break;
			}
		}
		// The secondary flag of the first projectile picks which gun source's record is shown.
		GunSource gun = fired[0].secondaryShell ? vessel.secondaryGunSource : vessel.gunSource;
		log.Add("shot record: " + gun.shotHistory[gun.shotsfired] + " position " + gun.positionHistory[gun.shotsfired] + " lastShotXY (" + gun.lastShotXY.x.ToString("0.00", CultureInfo.InvariantCulture) + ", " + gun.lastShotXY.y.ToString("0.00", CultureInfo.InvariantCulture) + ") lastShotSolution " + gun.lastShotSolution);
		log.Add("ActionDone " + GameDataManager.ActionDone + ", PlayersTurn " + GameDataManager.PlayersTurn + ", torpsDone " + ui.combatai.torpsDone + ", torpedo slots used " + vessel.torpedoSource.torpedoSlotsUsed.Count(u => u) + ", aerial slots used " + ui.aircraftmanager.alliesAerialTorpsUsed.Concat(ui.aircraftmanager.axisAerialTorpsUsed).Count(u => u));
	}
}
