// The host: plays the engine's part. It builds the campaign scene as the engine would load it
// (objects, components, the inspector's wiring and data from data/*.json), calls Start, runs
// frames, delivers clicks and button messages, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using UnityEngine;

public partial class Host
{
	public DynamicCampaign dc;
	public UIFunctions ui;
	public PortBackdrop backdrop;
	public GameDataManager gamedatamanager;
	public Database database;
	/// <summary>
	/// Objects by name, filled by New and Make; a later object with the same name replaces the
	/// earlier entry. Layout parenting and the hidden list look objects up here.
	/// </summary>
	public Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
	/// <summary>
	/// Behaviours whose Start has run, so StartAll calls each Start once even as objects come and
	/// go.
	/// </summary>
	HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
	/// <summary>
	/// Includes non-public members so private Start, Update and button handlers are found.
	/// </summary>
	const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	/// <summary>
	/// Needed because data types such as DatabaseShipData keep their values in public fields, not
	/// properties.
	/// </summary>
	static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

	// How many of each array the scene holds; arrays not named here are empty.
	static Dictionary<string, int> sizes = new Dictionary<string, int> {
		{ "zoneButton", 45 }, { "zoneHighlight", 45 }, { "zoneName", 45 }, { "playerShips", 45 }, { "playerSubs", 45 },
		{ "playerShipIcon", 45 }, { "playerSubIcon", 45 }, { "enemyShipIcon", 45 }, { "enemySubIcon", 45 },
		{ "weatherIcon", 45 }, { "convoyIcon", 45 }, { "sunkListTexts", 6 }, { "fleetNumber", 1 }, { "resupplyVessels", 3 },
		{ "victoryStars", 3 }, { "marketingPages", 2 }, { "bars", 20 } };

	// Which panel each object stands in: "parent: children".
	const string Layout = @"pacificmap: campaignZones
campaignZones: map
map: nameGroup weatherGroup convoyGroup shipsGroup colliderGroup zoneHighlight norwayPorts francePorts resupplyVessels zoneButton zoneName playerShips playerSubs playerShipIcon playerSubIcon enemyShipIcon enemySubIcon weatherIcon convoyIcon
filterBar: warbar
zoneInfoPanel: zoneInfoName zoneInfoWeather zoneInfoTime zoneInfoToolbar playerList portButton
zoneInfoToolbar: selectToggleButtonZ
combatBox: whoAttacked missionTime initiativeFlag activeCombatMenu passiveCombatMenu combatEnemyList
activeCombatMenu: retreatButton
portInfoPanel: portInfoName portInfoWeather portInfoTime fleetNumber selectToggleButtonP portList selectToggleButtonE patrolList portErrorBox releaseShipsBox portbackdrop
portErrorBox: portErrorMessage
fleetManager: renownDisplay shipname shipPanel availableDate classInstanceList nextFiftyButton assignFleet assignPatrol shipyardOnly notInCombat
campaignVerify: campaignVerifyText defaultShips
warSummaryObject: summaryDate playerNavyLost playerNavyTonnage playerMerchantLost playerMerchantTonnage enemyNavyLost enemyNavyTonnage enemyMerchantLost enemyMerchantTonnage alliesMerchantRate alliesTargetRate summaryRenown summaryRosterNumbers pSummaryFlag eSummaryFlag summaryScrollList
sunkListObject: sunkListSliderObject sunkListTexts
rndEventPage: rndEventTitle rndEventDate rndEventText rndEventRenderer infoBackRenderer
marketingBox: marketingPages
endLevelScreen: victoryText previousTotal totalPoints earnedPoints victoryStars actionReportList";

	/// <summary>
	/// Order matters: statics are reset, objects are created and wired, Fill supplies the remaining
	/// children, Layout parents them, JSON data is loaded, derived values are set, and StartAll
	/// runs last so every Start sees the finished scene.
	/// </summary>
	public static Host Build( string dataFolder )
	{
		// The object list, the invoke queue and the game settings are static, so a second Build
		// would otherwise inherit the previous scene.
		GameObject.all.Clear();
		MonoBehaviour.invokes.Clear();
		GameDataManager.playerNavy = 0;
		GameDataManager.missionMode = false;
		GameDataManager.chainMode = false;
		GameDataManager.ActiveShip = 0;
		DynamicCampaign.autoResolve = false;
		Host h = new Host();
		h.dc = h.New<DynamicCampaign>("DynamicCampaign");
		h.ui = h.New<UIFunctions>("UIFunctions");
		h.ui.gameObject.tag = "UIFunctionsObject";
		h.backdrop = h.New<PortBackdrop>("portbackdrop");
		h.gamedatamanager = h.New<GameDataManager>("GameDataManager");
		h.database = h.New<Database>("Database");
		DynamicCampaignData campaigndata = h.New<DynamicCampaignData>("DynamicCampaignData");
		h.ui.missionmanager = h.New<MissionManager>("MissionManager");
		h.ui.combatai = h.New<CombatAI>("CombatAI");
		h.ui.aircraftmanager = h.New<AircraftManager>("AircraftManager");
		h.ui.panelManager = h.New<UIPanelManager>("UIPanelManager");
		h.dc.uifunctions = h.ui;
		h.dc.portbackdrop = h.backdrop;
		h.backdrop.dynamicccampaign = h.dc;
		h.ui.dynamiccampaign = h.dc;
		h.ui.database = h.database;
		h.ui.gamedatamanager = h.gamedatamanager;
		h.ui.missionmanager.dynamiccampaign = h.dc;
		h.database.dynamiccampaign = h.dc;
		h.database.dynamiccampaigndata = campaigndata;
		campaigndata.dynamiccampaign = h.dc;
		h.dc.shiprosterobject = h.Prefab<ShipRosterObject>("shipRosterRow");
		h.dc.summaryRosterObject = h.Prefab<ShipRosterObject>("summaryRosterRow");
		h.dc.warbar = h.New<WarBar>("warbar");
		// Fill gives the warbar its 20 bars from sizes; because dc.warbar is already set, Fill(dc)
		// below leaves it alone.
		h.Fill(h.dc.warbar);
		h.ui.actionReportRosterObjects = new ActionReportRosterObject[10];
		for ( int i = 0; i < 10; i++ ) h.ui.actionReportRosterObjects[i] = h.Prefab<ActionReportRosterObject>("reportRow" + i);
		h.ui.music = h.ui.gameObject.AddComponent<AudioSource>();
		h.ui.musicTracks = new AudioClip[]{ new AudioClip { name = "menu" }, new AudioClip { name = "battle" }, new AudioClip { name = "campaign" } };
		// Runs after the explicit assignments because Fill only fills fields that are still null.
		h.Fill(h.dc);
		h.Fill(h.ui);
		h.Fill(h.backdrop);
		h.Fill(h.ui.missionmanager);
		// MainCamera is one of the objects Fill(ui) created just above.
		h.ui.MainCamera.AddComponent<Camera>();
		// Each row is "parent: children"; a child name matches itself or itself followed by a
		// digit, so zoneButton moves zoneButton0 to zoneButton44 under map. A parent name that is
		// not registered throws.
		foreach ( string row in Layout.Split('\n') ) {
			string[] parts = row.Split(':');
			foreach ( string child in parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries) ) {
				foreach ( GameObject go in h.objects.Where(o => o.Key == child || (o.Key.StartsWith(child) && char.IsDigit(o.Key[child.Length]))).Select(o => o.Value) ) {
					go.transform.parent = h.objects[parts[0].Trim()].transform;
				}
			}
		}
		// campaign.json holds a DynamicCampaign section and a PortBackdrop section; the root of
		// database.json maps straight onto Database.
		using ( JsonDocument campaign = JsonDocument.Parse(File.ReadAllText(Path.Combine(dataFolder, "campaign.json"))) ) {
			Populate(h.dc, campaign.RootElement.GetProperty("DynamicCampaign"));
			Populate(h.backdrop, campaign.RootElement.GetProperty("PortBackdrop"));
		}
		using ( JsonDocument data = JsonDocument.Parse(File.ReadAllText(Path.Combine(dataFolder, "database.json"))) ) Populate(h.database, data.RootElement);
		// Print counts a bar as lit when its colour equals colors[1], the red.
		h.dc.warbar.colors = new Color[]{ h.dc.colorGray, h.dc.colorRed };
		h.dc.assignPatrol.SetColor(h.dc.colorGray);
		// Places each zone from its coordinates: x = 20·cx − 10·cy and y = −17·cy, so (2, 1) lands
		// at (30, −17). zoneCoordinates and zoneInfoNames need 45 entries.
		for ( int i = 0; i < 45; i++ ) {
			Vector2 c = h.dc.zoneCoordinates[i];
			h.dc.zoneButton[i].transform.localPosition = new Vector3(c.x * 20f - c.y * 10f, -c.y * 17f, 0f);
			h.dc.zoneName[i].Text = h.dc.zoneInfoNames[i];
		}
		// Hidden at start; every name here must be registered, or the lookup throws.
		foreach ( string hidden in new[]{ "pacificmap", "campaignZones", "zonePortX", "quitCampaignButton", "chainSelectScreen", "marketingBox", "endLevelScreen", "missionGUI", "starshellLight" } ) {
			h.objects[hidden].SetActive(false);
		}
		h.dc.combatBox.name = "CombatBox";
		h.dc.fleetManager.name = "Fleet Manager";
		// The panel manager gets the two renamed panels plus a bare Main Menu object, which is
		// shown first.
		h.ui.panelManager.panels = new GameObject[]{ h.dc.combatBox, h.dc.fleetManager, new GameObject("Main Menu") };
		h.ui.panelManager.BringInImmediate("Main Menu");
		// The only enemy vessel on the level, carrying the first RN ship's data.
		Vessel shipyardVessel = h.New<Vessel>("shipyardVessel");
		shipyardVessel.shipData = h.database.rnDatabaseShipData[0];
		GameDataManager.enemyvesselsonlevel = new Vessel[]{ shipyardVessel };
		// Runs last, so Start methods see the fully wired and populated scene.
		h.StartAll();
		return h;
	}

	/// <summary>
	/// Creates a root object with one component and registers it by name.
	/// </summary>
	T New<T>( string name ) where T : Component, new()
	{
		GameObject go = new GameObject(name);
		objects[name] = go;
		return go.AddComponent<T>();
	}

	// A row template: kept inactive, its texts and buttons as children named after its fields.
	T Prefab<T>( string name ) where T : MonoBehaviour, new()
	{
		// The row itself is not registered by name, but Fill registers the children it makes.
		T row = new GameObject(name).AddComponent<T>();
		Fill(row);
		// Fill named the toggles after their fields; here they become toggle and toggle2.
		if ( row is ShipRosterObject r ) {
			r.shipToggle.name = "toggle";
			r.shipToggle2.name = "toggle2";
		}
		row.gameObject.SetActive(false);
		return row;
	}

	// Creates what the inspector would have given each empty object field: a child object with the component.
	void Fill( MonoBehaviour owner )
	{
		// Public instance fields only, and a field already set is skipped. Arrays of scene types
		// take their length from sizes by field name (0 if absent), with elements named field plus
		// index, such as zoneButton0. A single scene field gets one child, a Material field gets
		// an empty named material, and other types stay null.
		foreach ( FieldInfo f in owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public) ) {
			Type t = f.FieldType;
			if ( f.GetValue(owner) != null ) continue;
			if ( t.IsArray && IsSceneType(t.GetElementType()) ) {
				int n = sizes.TryGetValue(f.Name, out int s) ? s : 0;
				Array a = Array.CreateInstance(t.GetElementType(), n);
				for ( int i = 0; i < n; i++ ) a.SetValue(Make(t.GetElementType(), f.Name + i, owner), i);
				f.SetValue(owner, a);
			} else if ( IsSceneType(t) ) f.SetValue(owner, Make(t, f.Name, owner));
			else if ( t == typeof(Material) ) f.SetValue(owner, new Material { name = f.Name });
		}
	}

	/// <summary>
	/// GameObject or any Component subtype, Transform included.
	/// </summary>
	static bool IsSceneType( Type t ) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

	/// <summary>
	/// Makes a child of owner and registers it by name; a GameObject or Transform is returned
	/// directly, and for any other type the component t is added.
	/// </summary>
	object Make( Type t, string name, MonoBehaviour owner )
	{
		GameObject go = new GameObject(name);
		go.transform.parent = owner.transform;
		objects[name] = go;
		if ( t == typeof(GameObject) ) return go;
		if ( t == typeof(Transform) ) return go.transform;
		return go.AddComponent(t);
	}

	/// <summary>
	/// Sets each JSON property onto the public field of the same name; a property with no such
	/// field throws, since f is null.
	/// </summary>
	static void Populate( object target, JsonElement values )
	{
		foreach ( JsonProperty p in values.EnumerateObject() ) {
			FieldInfo f = target.GetType().GetField(p.Name);
			f.SetValue(target, p.Value.Deserialize(f.FieldType, options));
		}
	}

	// Runs Start on every live behaviour that has not started yet, as the engine does before its first frame.
	public void StartAll()
	{
		// started.Add returns false for behaviours already started, so each Start runs once.
		foreach ( MonoBehaviour b in LiveBehaviours() ) if ( started.Add(b) ) Call(b, "Start");
	}

	// One frame: calls waiting from Invoke, Start, FixedUpdate, the physics step, Update and LateUpdate.
	public void Frame()
	{
		// The queue is copied and cleared first, so Invoke calls queued during this frame run next
		// frame; calls whose object is inactive are dropped.
		KeyValuePair<MonoBehaviour, string>[] invokes = MonoBehaviour.invokes.ToArray();
		MonoBehaviour.invokes.Clear();
		foreach ( KeyValuePair<MonoBehaviour, string> i in invokes ) if ( i.Key.gameObject.activeInHierarchy ) Call(i.Key, i.Value);
		// Starts behaviours activated by the invokes before their first FixedUpdate.
		StartAll();
		// Taken once, so objects activated later in the frame wait for the next one; objects
		// deactivated meanwhile are skipped by Call.
		List<MonoBehaviour> live = LiveBehaviours();
		foreach ( MonoBehaviour b in live ) Call(b, "FixedUpdate");
		foreach ( GameObject go in GameObject.all.ToArray() ) {
			Rigidbody rb = go.rigidbody;
			if ( rb == null || !go.activeInHierarchy ) continue;
			// Explicit Euler step: velocity gains force × dt / mass, then position moves by
			// velocity × dt; force is cleared so it acts for one step only.
			rb.velocity = rb.velocity + rb.force * (Time.fixedDeltaTime / rb.mass);
			rb.force = Vector3.zero;
			rb.transform.position = rb.transform.position + rb.velocity * Time.fixedDeltaTime;
		}
		foreach ( MonoBehaviour b in live ) Call(b, "Update");
		foreach ( MonoBehaviour b in live ) Call(b, "LateUpdate");
	}

	static List<MonoBehaviour> LiveBehaviours()
	{
		// Only objects active in the hierarchy, in GameObject.all order.
		return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();
	}

	/// <summary>
	/// Keyed by type name and method name; a missing method is cached as null, so it is looked up
	/// once.
	/// </summary>
	static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

	static void Call( MonoBehaviour b, string name )
	{
		string key = b.GetType().FullName + "." + name;
		// Only parameterless methods match, and GetMethod does not find private methods declared
		// on a base class.
		if ( !methods.TryGetValue(key, out MethodInfo m) ) methods[key] = m = b.GetType().GetMethod(name, Any, null, Type.EmptyTypes, null);
		// enabled and active are checked at call time, so a behaviour disabled earlier in the
		// frame is skipped.
		if ( m != null && b.enabled && b.gameObject.activeInHierarchy ) m.Invoke(b, null);
	}

	// One command: a button's handler name, "zone N", "row LIST N", "state TOGGLE N" or "fire ...".
	public void Run( string command )
	{
		// Extra spaces are ignored, and a blank line does nothing.
		string[] w = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if ( w.Length == 0 ) return;
		switch ( w[0] ) {
		case "zone": dc.zoneButton[int.Parse(w[1])].Click(); break;
		case "row":
			// LIST names a UIScrollList field on DynamicCampaign or UIFunctions; the row's visible
			// toggle is clicked, toggle2 when it is active.
			ShipRosterObject row = ((UIScrollList)Field(w[1])).items[int.Parse(w[2])].GetComponent<ShipRosterObject>();
			if ( row.shipToggle2.gameObject.activeSelf ) row.shipToggle2.Click();
			else row.shipToggle.Click();
			break;
		// Sets a toggle button straight to state N.
		case "state": ((UIStateToggleBtn)Field(w[1])).SetToggleState(int.Parse(w[2])); break;
		case "fire": Fire(w.Skip(1).ToArray()); break;
		default:
			// Any other word is a parameterless handler: DynamicCampaign is tried first, then
			// UIFunctions, and otherwise the command throws and Program prints the message.
			if ( typeof(DynamicCampaign).GetMethod(w[0], Any, null, Type.EmptyTypes, null) != null ) dc.SendMessage(w[0]);
			else if ( typeof(UIFunctions).GetMethod(w[0], Any, null, Type.EmptyTypes, null) != null ) ui.SendMessage(w[0]);
			else throw new ArgumentException("unknown command: " + w[0]);
			break;
		}
	}

	/// <summary>
	/// DynamicCampaign's fields are searched first; a name found on neither throws, because
	/// GetField returns null.
	/// </summary>
	object Field( string name )
	{
		FieldInfo f = typeof(DynamicCampaign).GetField(name);
		return f != null ? f.GetValue(dc) : typeof(UIFunctions).GetField(name).GetValue(ui);
	}

	// What the screen shows: the visible panels with their texts, lists and buttons, and the map's markers.
	public string Screen()
	{
		StringBuilder sb = new StringBuilder();
		if ( ui.music.clip != null ) sb.AppendLine("music: " + ui.music.clip.name);
		// Walks only root objects; Print recurses into the rest.
		foreach ( GameObject go in GameObject.all.Where(g => g.transform.parent == null).ToArray() ) Print(go, 0, sb);
		return sb.ToString();
	}

	/// <summary>
	/// An inactive object hides its whole subtree; the map, roster rows, report rows and the warbar
	/// each print as one summary without their children.
	/// </summary>
	void Print( GameObject go, int depth, StringBuilder sb )
	{
		if ( !go.activeSelf ) return;
		string pad = new string(' ', depth * 2);
		if ( go == ui.pacificmap ) {
			PrintMap(sb);
			return;
		}
		ShipRosterObject row = go.GetComponent<ShipRosterObject>();
		ActionReportRosterObject report = go.GetComponent<ActionReportRosterObject>();
		if ( row != null ) {
			UIButton b = row.shipToggle2.gameObject.activeSelf ? row.shipToggle2 : row.shipToggle;
			// Row line: name | class | damage | location, then the colour of whichever toggle is
			// visible.
			sb.AppendLine(pad + "- " + string.Join(" | ", new[]{ row.shipName, row.shipClass, row.shipDamage, row.shipLocation }.Select(t => t.Text.Trim())) + " [" + ColorName(b.Color) + "]");
			return;
		}
		if ( report != null ) {
			sb.AppendLine(pad + "- allies: " + Flat(report.statusPointsAllies.Text) + " | axis: " + Flat(report.statusPointsAxis.Text));
			return;
		}
		if ( go.GetComponent<WarBar>() != null ) {
			sb.AppendLine(pad + "warbar: " + dc.warbar.bars.Count(b => b.Color == dc.warbar.colors[1]) + "/20");
			return;
		}
		SpriteText text = go.GetComponent<SpriteText>();
		PackedSprite sprite = go.GetComponent<PackedSprite>();
		UIStateToggleBtn state = go.GetComponent<UIStateToggleBtn>();
		UIButton button = go.GetComponent<UIButton>();
		// Empty texts are left out; a plain object with a single component prints as [name] when
		// it has children and as (name) otherwise.
		if ( text != null ) { if ( text.Text != string.Empty ) sb.AppendLine(pad + go.name + ": " + Flat(text.Text)); }
		else if ( sprite != null ) sb.AppendLine(pad + go.name + ": " + sprite.CurAnimIndex);
		else if ( state != null ) sb.AppendLine(pad + go.name + ": state " + state.StateNum);
		else if ( button != null ) sb.AppendLine(pad + go.name + ": " + ColorName(button.Color));
		else if ( go.components.Count == 1 ) sb.AppendLine(pad + (go.transform.children.Count > 0 ? "[" + go.name + "]" : "(" + go.name + ")"));
		if ( go == dc.rndEventPage ) sb.AppendLine(pad + "  background: " + TextureName(dc.randomEventMaterial));
		if ( go == dc.portInfoPanel ) {
			sb.AppendLine(pad + "  backdrop: water " + TextureName(backdrop.waterLayerMaterial) + ", clouds " + (backdrop.cloudLayer.gameObject.activeSelf ? TextureName(backdrop.cloudLayerMaterial) : "hidden") + ", sky " + ColorName(backdrop.skyGradient.Color));
		}
		// Indentation deepens only under plain single-component containers, so a widget's children
		// line up with it.
		foreach ( Transform child in go.transform.children.ToArray() ) Print(child.gameObject, go.components.Count == 1 ? depth + 1 : depth, sb);
	}

	/// <summary>
	/// One line per zone with its markers; a zone without markers is listed only when names are
	/// shown.
	/// </summary>
	void PrintMap( StringBuilder sb )
	{
		// Prints nothing while the zone layer is hidden, as it is after Build.
		if ( !dc.campaignZones.activeSelf ) return;
		sb.AppendLine("[map]");
		for ( int i = 0; i < 45; i++ ) {
			List<string> m = new List<string>();
			if ( dc.shipsGroup.activeSelf ) {
				if ( dc.playerShipIcon[i].gameObject.activeSelf ) m.Add("ships " + dc.playerShips[i].Text);
				if ( dc.playerSubIcon[i].gameObject.activeSelf ) m.Add("subs " + dc.playerSubs[i].Text);
				if ( dc.enemyShipIcon[i].gameObject.activeSelf ) m.Add("enemy ships");
				if ( dc.enemySubIcon[i].gameObject.activeSelf ) m.Add("enemy subs");
			}
			if ( dc.weatherGroup.activeSelf ) m.Add("weather " + dc.weatherIcon[i].CurAnimIndex);
			if ( dc.convoyGroup.activeSelf && dc.convoyIcon[i].gameObject.activeSelf ) m.Add("convoy " + ColorName(dc.convoyIcon[i].Color));
			if ( dc.zoneHighlight[i].gameObject.activeSelf ) m.Add("highlight " + ColorName(dc.zoneHighlight[i].Color));
			if ( m.Count > 0 || dc.nameGroup.activeSelf ) sb.AppendLine("  zone " + i + " " + dc.zoneInfoNames[i] + (m.Count > 0 ? ": " + string.Join(", ", m) : string.Empty));
		}
		if ( dc.nameGroup.activeSelf ) {
			// Resupply visibility is read from the first vessel only.
			sb.AppendLine("  ports in use: Norway " + dc.norwayPorts.activeSelf + ", France " + dc.francePorts.activeSelf + "; resupply ships shown: " + dc.resupplyVessels[0].activeSelf);
		}
	}

	/// <summary>
	/// Trims, then joins lines, so two lines A and B become "A / B".
	/// </summary>
	static string Flat( string s ) { return s.Trim().Replace("\n", " / "); }

	/// <summary>
	/// Gives "none" when the material has no _MainTex texture.
	/// </summary>
	static string TextureName( Material m ) { Texture t = m.GetTexture("_MainTex"); return t == null ? "none" : t.name; }

	// The name of the campaign's colour that c is (colorBlue gives "blue"), else its values.
	string ColorName( Color c )
	{
		// Scans DynamicCampaign's Color32 fields in declaration order, and the first one equal
		// after conversion wins; its name loses "color", "zoneHighlight" shortens to "highlight",
		// and the result is lowercased.
		foreach ( FieldInfo f in typeof(DynamicCampaign).GetFields().Where(f => f.FieldType == typeof(Color32)) ) {
			if ( (Color)(Color32)f.GetValue(dc) == c ) return f.Name.Replace("color", string.Empty).Replace("zoneHighlight", "highlight").ToLower();
		}
		// Otherwise the RGB values to two decimals, alpha left out.
		return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", c.r, c.g, c.b);
	}
}
