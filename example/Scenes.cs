/*
 * The host's part that the engine's editor plays in a real build: it builds the scenes "mainmenu"
 * and "game" and the assets the scripts load, from the project's own classes, with the fields set
 * as the Inspector would. Meshes, textures and sounds are blank placeholders.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Each scene is built fresh from code each time it loads. The static fields below are filled only
/// by buildAssets and read by the scene builders: buildShared takes carPrefabs, decalTextures and
/// tirePrefabs, and buildGame takes wallEffectPrefab. So no scene can be built before buildAssets
/// has run, or those references stay null.
/// </summary>
public static class Scenes {
	/// <summary>
	/// The order matters: buildLevelMenu pairs index i with its price table {0, 3000, 0, 8000}, so
	/// snow and desert start unlocked. buildAssets registers one "Theme/&lt;id&gt;" and one
	/// "Theme/&lt;id&gt;Low" asset per entry.
	/// </summary>
	public static readonly string[] levelIDs = { "snow", "city", "desert", "citynight" };
	static GameObject[] carPrefabs, tirePrefabs;
	static GameObject aiPrefab, wallEffectPrefab;
	static Texture[] decalTextures;
	/// <summary>
	/// Guard for Register; Program.Start calls Register on every start, and this makes any later
	/// call do nothing.
	/// </summary>
	static bool registered;

	/// <summary>Registers the scenes and builds the assets, once.</summary>
	public static void Register() {
		// A second call would add the layer names, assets and scene builders again, so it returns
		// at once.
		if (registered)
			return;
		registered = true;
		// These names are copied into the layer table from slot 8 onward: PLAYER becomes layer 8,
		// AI_FRONT 9, AI_BACK 10, and so on up to Tiles at 14. Array.CopyTo throws if the table
		// has fewer than 15 slots.
		string[] layers = { "PLAYER", "AI_FRONT", "AI_BACK", "AI_LEFT", "AI_RIGHT", "EXTRA_TIME", "Tiles" };
		layers.CopyTo(LayerMask.layerNames, 8);
		// The layer names are in place before the asset builder is handed over, because car and
		// the AI colliders look up their layers by these names.
		Engine.BuildAssets(buildAssets);
		// The names match the ones Program loads: "mainmenu" at start, and whatever a "load"
		// command gives.
		SceneManager.Register("mainmenu", buildMainMenu);
		SceneManager.Register("game", buildGame);
	}

	/// <summary>
	/// Every object, whether it belongs to the UI or the world, is created with a RectTransform.
	/// SetParent with false keeps the local values rather than the world position. A null parent
	/// leaves the object at the scene root. Objects made inactive here serve as hidden containers
	/// that scripts switch on later.
	/// </summary>
	static GameObject node(string name, Transform parent = null, bool active = true) {
		var go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// If the object already has a T, that one is returned instead of adding a second. This matters
	/// for Transform, RectTransform and Collider lookups.
	/// </summary>
	static T add<T>(string name, Transform parent = null, bool active = true) where T : Component {
		var go = node(name, parent, active);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	static Text text(string name, Transform parent, bool active = true) => add<Text>(name, parent, active);

	/// <summary>
	/// A button gets an Image and a child Text named "label". A listener is added only when onClick
	/// is not null. Callers that pass null either wire the button up later or leave it without a
	/// handler from this code.
	/// </summary>
	static Button button(string name, Transform parent, UnityAction onClick, bool active = true) {
		var b = add<Button>(name, parent, active);
		b.gameObject.AddComponent<Image>();
		text("label", b.transform);
		if (onClick != null)
			b.onClick.AddListener(onClick);
		return b;
	}

	/// <summary>
	/// The toggle is parented under the group's object and also assigned to the group.
	/// </summary>
	static Toggle toggle(string name, ToggleGroup group) {
		var t = add<Toggle>(name, group.transform);
		t.group = group;
		return t;
	}

	/// <summary>
	/// A mesh object gets a MeshFilter and a MeshRenderer with a new Standard material, then a T.
	/// For T as Transform or MeshFilter, the component that already exists is returned. This is how
	/// tileGround receives the filter that holds the plane.
	/// </summary>
	static T withRenderer<T>(string name, Transform parent, Mesh mesh) where T : Component {
		var go = node(name, parent);
		go.AddComponent<MeshFilter>().sharedMesh = mesh;
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	/// <summary>A flat rectangle on the ground, width across x and length along z.</summary>
	static Mesh plane(float width, float length, int rows = 1) {
		// The plane is a strip of quads along +z, one row at a time, starting at z = 0 and centred
		// on x = 0. All callers pass rows of 1 or more.
		var mesh = new Mesh { name = "plane" };
		// There are (rows+1)*2 vertices in left and right pairs. An even index sits at -width/2
		// and an odd one at +width/2. The integer i/2 picks the row, so z = length*row/rows.
		// Example: plane(3.18, 1, 5) gives 12 vertices at z = 0, 0.2, 0.4, 0.6, 0.8 and 1.
		mesh.vertices = Enumerable.Range(0, (rows + 1) * 2).Select(i => new Vector3(i % 2 == 0 ? -width / 2 : width / 2, 0, length * (i / 2) / rows)).ToArray();
		// u is 0 on the left edge and 1 on the right; v rises from 0 to 1 over the rows.
		mesh.uv = Enumerable.Range(0, (rows + 1) * 2).Select(i => new Vector2(i % 2, (float)(i / 2) / rows)).ToArray();
		// Each row makes two triangles from its four corners. For row 0 these are 0,2,1 and 1,2,3,
		// so there are rows*6 indices in total.
		mesh.triangles = Enumerable.Range(0, rows).SelectMany(r => new[] { 2 * r, 2 * r + 2, 2 * r + 1, 2 * r + 1, 2 * r + 2, 2 * r + 3 }).ToArray();
		// Normals and bounds are derived from the vertices and triangles just set, so these calls
		// must come after them.
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		return mesh;
	}

	/// <summary>
	/// The clips are empty placeholders named prefix0, prefix1 and so on.
	/// </summary>
	static AudioClip[] clips(int count, string prefix) => Enumerable.Range(0, count).Select(i => new AudioClip { name = prefix + i }).ToArray();

	/// <summary>
	/// This makes count child objects, source0 to source(count-1), each holding one AudioSource.
	/// </summary>
	static AudioSource[] sources(Transform parent, int count) => Enumerable.Range(0, count).Select(i => add<AudioSource>("source" + i, parent)).ToArray();

	/// <summary>
	/// This builds the objects that scripts load by path, registered under those paths, and keeps
	/// the prefabs that the scene builders need in the static fields.
	/// </summary>
	static void buildAssets() {
		var crash = add<ParticleSystem>("crashParticle");
		Resources.Register("Particles/crashParticle", crash.gameObject);
		var rate = node("Rate");
		var stars = node("star", rate.transform).transform;
		// For i from 1 to 5, each star gets a "star<i>" node and a "stargray<i>" button with no
		// handler. So Rate/star holds ten children, alternating between the two kinds.
		for (int i = 1; i < 6; i++) {
			node("star" + i, stars);
			button("stargray" + i, stars, null);
		}
		button("OK", rate.transform, null);
		Resources.Register("ui/Rate", rate);
		// There are two decal textures, one for each CarDecal (indices 0 and 1) that carData gives
		// every car.
		decalTextures = new Texture[] { new Texture2D(4, 4) { name = "decal0" }, new Texture2D(4, 4) { name = "decal1" } };
		// There are two tire prefabs, one for each CarTire entry in carData.
		tirePrefabs = Enumerable.Range(0, 2).Select(i => withRenderer<Transform>("tire" + i, null, plane(0.3f, 0.7f)).gameObject).ToArray();
		var skid = add<TrailRenderer>("skidMark");
		skid.gameObject.AddComponent<ParticleSystem>();
		var muzzle = add<ParticleSystem>("muzzle");
		var flare = withRenderer<Transform>("flare", null, plane(0.2f, 0.2f));
		// Both car prefabs share the same skid, muzzle and flare objects.
		carPrefabs = new[] { car("car0", skid.gameObject, muzzle.gameObject, flare.gameObject), car("car1", skid.gameObject, muzzle.gameObject, flare.gameObject) };
		// Each picture is registered as "Car Pictures/<model>", with the same model names as the
		// CarData entries.
		foreach (var model in new[] { "car0", "car1" })
			Resources.Register("Car Pictures/" + model, new Texture2D(64, 32) { name = model });
		// The AI car has the same 2 by 4.4 footprint as the player cars.
		var ai = withRenderer<AIController>("aiCar", null, plane(2, 4.4f));
		ai.stopsRenderer = withRenderer<Transform>("stops", ai.transform, plane(2, 0.2f)).GetComponent<Renderer>();
		// Only front and back colliders are built. They sit on the AI_FRONT (9) and AI_BACK (10)
		// layers named in Register.
		foreach (var side in new[] { "FRONT", "BACK" })
			add<Collider>(side.ToLower(), ai.transform).gameObject.layer = LayerMask.NameToLayer("AI_" + side);
		aiPrefab = ai.gameObject;
		var traffic = add<TrafficController>("TrafficController");
		// The traffic prefab holds one AI car and four lanes 3.6 apart, centred on 0. The outer
		// lanes, at ±5.4, lie inside the 16-wide level ground. buildGame gives ExtraTimeController
		// the same four values.
		traffic.aiPrefabs = new[] { ai };
		traffic.lanePositions = new[] { -5.4f, -1.8f, 1.8f, 5.4f };
		// The registered prefab is disabled. It is registered only under the "Low" path.
		traffic.enabled = false;
		Resources.Register("General/TrafficControllerLow", traffic.gameObject);
		// Each level id yields two separate LevelController objects, for example "snow" and
		// "snowLow". That makes eight registrations for the four ids.
		foreach (var id in levelIDs) {
			Resources.Register("Theme/" + id, level(id));
			Resources.Register("Theme/" + id + "Low", level(id + "Low"));
		}
		var effect = add<ParticleSystem>("wallEffect");
		// The wall effect prefab is kept for buildGame, which hands it to WFX_Demo as its only
		// particle example.
		effect.gameObject.AddComponent<WFX_Demo_DeleteAfterDelay>();
		wallEffectPrefab = effect.gameObject;
	}

	/// <summary>
	/// Builds one player car prefab on the PLAYER layer. Its half sizes of 1 and 2.2 match its
	/// plane(2, 4.4) body.
	/// </summary>
	static GameObject car(string model, GameObject skid, GameObject muzzle, GameObject flare) {
		var car = withRenderer<CarController>(model, null, plane(2, 4.4f));
		car.gameObject.layer = LayerMask.NameToLayer("PLAYER");
		car.gameObject.AddComponent<Collider>();
		car.model = model;
		car.halfWidth = 1;
		car.halfLength = 2.2f;
		car.skidMark = skid;
		car.muzzlePrefab = muzzle;
		car.bodyShader = Shader.Find("Car/Body");
		car.bodyWithDecalShader = Shader.Find("Car/BodyWithDecal");
		string[] tireNames = { "front_left", "front_right", "back_left", "back_right" };
		// Each tire name gets a "pivot_<name>" child of the car with a container inside it.
		// tireContainers holds the inner nodes, in the order front_left, front_right, back_left,
		// back_right.
		car.tireContainers = tireNames.Select((n, i) => node(n, node("pivot_" + n, car.transform).transform).transform).ToArray();
		// The pivot, which is the container's parent, is the node that gets placed. An even index
		// goes left at -0.9 and an odd one right at 0.9; indices 0 and 1 are front at z 1.4, the
		// rest back at -1.4. Example: index 3, back_right, is placed at (0.9, 0.35, -1.4).
		foreach (var (container, i) in car.tireContainers.Select((c, i) => (c, i)))
			container.parent.localPosition = new Vector3(i % 2 == 0 ? -0.9f : 0.9f, 0.35f, i < 2 ? 1.4f : -1.4f);
		car.muzzleContainers = new[] { node("muzzle", car.transform).transform };
		car.lightProbeAnchor = node("lightProbeAnchor", car.transform).transform;
		car.shadowGameTransform = node("shadow", car.transform).transform;
		car.stopsRenderer = withRenderer<Transform>("stops", car.transform, plane(2, 0.2f)).GetComponent<Renderer>();
		car.plateTransform = node("plate", car.transform).transform;
		car.plateTransform.gameObject.AddComponent<MeshCollider>();
		// GasNo starts inactive.
		car.GasNo = node("GasNo", car.transform, false);
		var flares = car.gameObject.AddComponent<GameFlareController>();
		flares.flarePrefab = flare;
		// There are two stop flares. The x values only name their containers; positions stay at
		// the car's origin.
		flares.flares = new[] { -0.7f, 0.7f }.Select(x => new GameStopFlare { container = node("flare" + x, car.transform).transform }).ToArray();
		var speedometer = car.gameObject.AddComponent<RotationFactorNow>();
		speedometer.Obj = node("needle", node("Speedometer", car.transform).transform);
		// The Display text sits beside the needle, under the Speedometer node.
		add<TextMesh>("Display", speedometer.Obj.transform.parent);
		speedometer.roFactor = 200;
		speedometer.AllFactor = -240;
		// The curve maps 0 to 0 and 1 to 1 in a straight line.
		speedometer.nowCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		var fire = car.gameObject.AddComponent<CarTrailFire>();
		fire.animMaterial = new Material(Shader.Find("Fire"));
		fire.PartFire = new[] { add<Animation>("fire", car.transform).gameObject };
		return car.gameObject;
	}

	/// <summary>
	/// A level has two tile types: 0 "straight" and 1 "bridge". Each type lists only the other one
	/// as its next type, so the track alternates. Each type repeats from 1 to 3 times, on a 16 by
	/// 50 ground plane.
	/// </summary>
	static GameObject level(string name) {
		var level = add<LevelController>(name);
		level.fogColor = new Color(0.6f, 0.7f, 0.8f);
		level.lightZoneTransform = node("lightZone", level.transform).transform;
		level.darkZoneTransform = node("darkZone", level.transform).transform;
		for (int type = 0; type < 2; type++) {
			var tile = add<LevelTile>(type == 0 ? "straight" : "bridge", level.transform);
			tile.tileType = type;
			tile.nextTileTypes = new[] { 1 - type };
			tile.minRepeat = 1;
			tile.maxRepeat = 3;
			tile.tileGround = withRenderer<MeshFilter>("ground", tile.transform, plane(16, 50));
		}
		return level.gameObject;
	}

	/// <summary>
	/// Every car has the same stats and upgrade limits. Only model, price and the extra life
	/// differ. Each car has two colours, decals and tires, with indices 0 and 1.
	/// </summary>
	static CarData carData(string model, int price, bool hasExtraLife) => new CarData {
		model = model, price = price, hasExtraLife = hasExtraLife, maxSpeed = 150, braking = 40, handling = 30, acceleration = 20,
		maxSpeedMaxUpgrades = 5, brakingMaxUpgrades = 5, handlingMaxUpgrades = 5, accelerationMaxUpgrades = 5, enginePitchModifier = 0.1f,
		availableColors = new[] { new CarColor { index = 0, color = Color.red }, new CarColor { index = 1, color = Color.white } },
		availableDecals = new[] { new CarDecal { index = 0, folder = "0" }, new CarDecal { index = 1, folder = "1" } },
		availableTires = new[] { new CarTire { index = 0, folder = "0" }, new CarTire { index = 1, folder = "1" } }
	};

	/// <summary>What both scenes hold: the cars, the online settings and the car prefabs.</summary>
	static void buildShared() {
		// car0 is free and has the extra life; car1 costs 20000 and does not. The order of this
		// array matches carPrefabs.
		add<ApplicationController>("ApplicationController").cars = new[] { carData("car0", 0, true), carData("car1", 20000, false) };
		add<OnlineSettings>("OnlineSettings");
		var carSelect = add<CarSelect>("CarSelect");
		carSelect.CarPrefabMainView = carPrefabs.ToList();
		carSelect.Decals_cartexture = decalTextures;
		carSelect.Tiers_Prefab = tirePrefabs;
	}

	/// <summary>
	/// Both scenes call this, so each scene builds its own Settings objects wired to its own
	/// SettingsController. The container starts hidden. LoginOBJ hangs off the canvas, not off the
	/// settings object.
	/// </summary>
	static void buildSettings(Transform canvas) {
		var settings = add<SettingsController>("Settings", canvas);
		var container = node("container", settings.transform, false).transform;
		settings.container = container.gameObject;
		settings.resetButton = button("reset", container, settings.buttonResetGameClicked).gameObject;
		button("close", container, settings.buttonCloseClicked);
		button("signout", container, settings.buttonSignoutClicked);
		button("cloud", container, settings.buttonCloudClicked);
		settings.LoginOBJ = node("Login", canvas, false);
		// A group of toggles named "checkbox <value>", each assigned to the group.
		ToggleGroup group(string name, params string[] toggles) {
			var g = add<ToggleGroup>(name, container);
			foreach (var t in toggles)
				toggle("checkbox " + t, g);
			return g;
		}
		settings.sfxToggle = group("sfx", "on", "off");
		settings.musicToggle = group("music", "on", "off");
		settings.controlList = group("control", "gyro", "wheel", "button");
		settings.accelerationList = group("acceleration", "manual", "auto");
		// The camera group is left with no toggles; camera choice goes through the "camera"
		// SelectBox below.
		settings.cameraList = add<ToggleGroup>("cameraList", container);
		settings.sensitivitySlider = add<Slider>("sensitivity", container);
		settings.sensitivitySlider.onValueChanged.AddListener(settings.sensitivityChanged);
		// Each option records its value and its box. The handler passed in is added to the box's
		// listener.
		void selectBox(string name, UnityAction<string> changed, params string[] values) {
			var box = add<SelectBox>(name, container);
			box.eventListener.AddListener(changed);
			foreach (var value in values) {
				var option = add<SelectBoxOption>(value, box.transform);
				option.value = value;
				option.parentSelectBox = box;
			}
		}
		selectBox("camera", settings.cameraChanged, "TOP", "HOOD", "BACK");
		selectBox("quality", settings.qualityChanged, "LOW", "MEDIUM", "HIGH");
		// The sfx checkbox uses the new style with separate on and off parts. The music checkbox
		// uses a single knob. Both sit directly under the canvas.
		var sfx = add<Checkbox>("sfxCheckbox", canvas);
		sfx.isNewStyle = true;
		sfx.onTransform = (RectTransform)node("on", sfx.transform).transform;
		sfx.offTransform = (RectTransform)node("off", sfx.transform).transform;
		sfx.eventListener.AddListener(settings.sfxChanged);
		var music = add<Checkbox>("musicCheckbox", canvas);
		music.toggleTransform = (RectTransform)node("knob", music.transform).transform;
		music.eventListener.AddListener(settings.musicChanged);
	}

	static void buildPopupAndLoading(Transform canvas) {
		var popup = add<PopupController>("Popup", canvas);
		popup.container = node("container", popup.transform, false);
		popup.titleLabel = text("title", popup.container.transform);
		popup.messageLabel = text("message", popup.container.transform);
		// Both popup buttons start inactive and have no listeners here.
		popup.buttons = new[] { button("button0", popup.container.transform, null, false), button("button1", popup.container.transform, null, false) };
		var loading = add<LoadingController>("Loading", canvas);
		loading.container = node("container", loading.transform, false);
	}

	/// <summary>
	/// buildShared runs first so the cars, online settings and CarSelect exist alongside the menu's
	/// own objects.
	/// </summary>
	static void buildMainMenu() {
		buildShared();
		add<MenuController>("MenuController");
		var prices = add<GameDataCenterNewOrder>("GameDataCenter");
		prices.Game_levelprices_order = new[] { 5000, 10000, 20000 }.Select(p => new LevelData_order { PayPrices = p }).ToList();
		var sound = add<MenuSoundController>("MenuSound");
		sound.clips = clips(Enum.GetValues(typeof(AudioType)).Length, "sound");
		sound.pool = sources(sound.transform, 4);
		var stand = node("CarStand");
		var camera = add<GarageCameraController>("GarageCamera");
		camera.gameObject.AddComponent<Camera>();
		// The tag lets the garage camera be found as the main camera. It orbits the CarStand node
		// at the origin, starting 5 away, within limits of 2 to 10.
		camera.tag = "MainCamera";
		camera.target = stand.transform;
		camera.cursorSpeed = new Vector3(1, 1, 1);
		camera.dampening = new Vector2(5, 5);
		camera.distance = camera.targetDistance = 5;
		camera.minDistance = 2;
		camera.maxDistance = 10;
		camera.canMove = true;
		camera.transform.eulerAngles = new Vector3(20, 0, 0);

		var canvas = node("Canvas").transform;
		var shared = add<SharedMenusController>("Shared", canvas);
		shared.containerGO = node("top", shared.transform);
		shared.coinsLabel = text("coins", shared.containerGO.transform);
		shared.storeOpenIcon = node("storeOpen", shared.containerGO.transform);
		// At first the store-open icon shows and the store-close icon is hidden.
		shared.storeCloseIcon = node("storeClose", shared.containerGO.transform, false);
		shared.centerBG = node("centerBG", shared.transform, false);
		shared.miniGameBG = node("miniGameBG", shared.transform, false);
		shared.coinParticles = add<ParticleSystem>("coinParticles", shared.transform);
		var signin = add<SigninContainer>("signIn", shared.containerGO.transform);
		shared.signInContainer = signin.gameObject;
		signin.signinButtonGO = button("signin", signin.transform, signin.buttonSigninClicked).gameObject;

		var garage = add<GarageController>("Garage", canvas);
		garage.containerGO = node("container", garage.transform);
		buildLevelMenu(canvas);
		var modes = add<ModeSelectController>("ModeSelect", canvas);
		modes.container = node("container", modes.transform, false);
		// There are four modes, each a (GameType, LaneType) pair. Only ENDLESS comes in both lane
		// counts.
		var modeList = new[] { (GameType.ENDLESS, LaneType.FOURLANES), (GameType.ENDLESS, LaneType.TWOLANES), (GameType.TIME_ATTACK, LaneType.FOURLANES), (GameType.FREE_RIDE, LaneType.FOURLANES) };
		modes.modes = modeList.Select((m, i) => {
			// The lambda captures the Select index, which is new on each call. So button mode2
			// calls buttonModeClicked(2).
			var go = button("mode" + i, modes.container.transform, () => modes.buttonModeClicked(i)).gameObject;
			return new GameModeData { go = go, gameType = m.Item1, laneType = m.Item2, highScoreLabel = text("highScore", go.transform) };
		}).ToArray();
		buildSettings(canvas);
		buildPopupAndLoading(canvas);

		var freeCar = add<FreeCarPopupController>("FreeCarPopup", canvas);
		freeCar.container = node("container", freeCar.transform, false);
		freeCar.messageLabel = text("message", freeCar.container.transform);
		freeCar.carTexture = add<RawImage>("picture", freeCar.container.transform);
		button("close", freeCar.container.transform, freeCar.buttonCloseClicked);
		var share = add<ShareController>("Share", canvas);
		share.containerGO = node("container", share.transform, false);
		share.text = text("hint", share.containerGO.transform);
		share.displayObjects = new[] { node("watermark", share.containerGO.transform, false) };
		share.hideObjects = new[] { button("shareButton", share.containerGO.transform, share.buttonPictureShareClicked).gameObject };
		button("close", share.containerGO.transform, share.buttonPictureCloseClicked);
		// The ticket button's click runs ShowAd on the ShowAdReward component added to the same
		// object. Its timekeeping text starts hidden.
		var ticket = add<Button>("TicketReward", canvas);
		var reward = ticket.gameObject.AddComponent<ShowAdReward>();
		reward.interactable = true;
		reward.timekeeping = text("timekeeping", ticket.transform, false).gameObject;
		ticket.onClick.AddListener(reward.ShowAd);
		var tickets = add<Ticketspop>("Ticketspop", canvas);
		tickets.container = node("container", tickets.transform);
		tickets.des = text("des", tickets.container.transform);
		button("close", tickets.container.transform, tickets.Close);

		add<CubemapNode>("CubemapNode");
		withRenderer<MUtil_MeshMaster>("MeshTool", null, plane(2, 2));
	}

	/// <summary>
	/// Builds the level list that the menu pages through. There is one LevelItem button per level
	/// id, plus three pack buttons.
	/// </summary>
	static void buildLevelMenu(Transform canvas) {
		var menu = add<LevelMenuController>("LevelMenu", canvas);
		menu.containerGO = node("container", menu.transform, false);
		var panel = node("Panel", node("center", menu.containerGO.transform).transform).transform;
		for (int i = 1; i < 4; i++) {
			// The copy gives each lambda its own value. The for variable is shared, so without the
			// copy every button would see 4 after the loop.
			var pack = i;
			// The three pack buttons pay for packs 1, 2 and 4: i = 3 is sent as 4. Each gets a
			// "price" text beside its label.
			text("price", button("lockInfo" + i, panel, () => menu.PayLevel(pack == 3 ? 4 : pack)).transform);
		}
		menu.LevelPanelList = node("list", panel).transform;
		menu.LevelPanelList.gameObject.AddComponent<GridAndLoop>();
		var weather = node("weather", menu.containerGO.transform).transform;
		// sun, rain and snow each get a hidden "choose" marker.
		foreach (var climate in new[] { "sun", "rain", "snow" })
			node("choose", node(climate, weather).transform, false);
		int[] prices = { 0, 3000, 0, 8000 };
		menu.levels = levelIDs.Select((id, i) => {
			// The button is built without a handler. The LevelItem's buttonLevelClicked is added
			// right after, once the component exists.
			var item = button("LevelItem" + i, menu.LevelPanelList, null).gameObject;
			var levelItem = item.AddComponent<LevelItem>();
			levelItem.levelName = id;
			item.GetComponent<Button>().onClick.AddListener(levelItem.buttonLevelClicked);
			node("choose", item.transform, false);
			// A level is unlocked exactly when its price is 0. Only desert is streamed, and it is
			// the only one not yet downloaded.
			return new LevelData {
				id = id, containerGO = item, price = prices[i], streamed = id == "desert", isUnlocked = prices[i] == 0, isReleased = true,
				isDownloaded = id != "desert", lockIcon = node("lockIcon", item.transform, false), lockInfo = node("lockInfo", item.transform, false),
				developmentInfo = node("developmentInfo", item.transform, false), downloadIcon = node("downloadIcon", item.transform, false),
				downloadProgress = add<Image>("downloadProgress", item.transform, false), downloadLabel = text("downloadLabel", item.transform, false),
				image = add<RawImage>("image", item.transform), priceText = text("price", item.transform), titlename = text("title", item.transform),
				BG = add<Image>("BG", item.transform), Background = new[] { new Sprite(), new Sprite() }, Name = new[] { id, id.ToUpper() }
			};
		}).ToArray();
	}

	/// <summary>
	/// Like the main menu, this starts with buildShared. The camera, sound, HUD, game-over screen
	/// and extra times are left disabled.
	/// </summary>
	static void buildGame() {
		buildShared();
		add<GameController>("GameController");
		var light = add<LightActive>("LightActive");
		light.light = node("nightLight", light.transform, false);
		var camera = add<CameraController>("Main Camera");
		camera.gameObject.AddComponent<Camera>();
		camera.tag = "MainCamera";
		// Each tuple is (offsetY, offsetZ, angleX), giving four camera settings in this order.
		camera.cameraSettings = new[] { (6f, -8f, 20f), (1.2f, 0.5f, 5f), (3f, -6f, 12f), (4f, -7f, 15f) }
			.Select(s => new CameraSettings { offsetY = s.Item1, offsetZ = s.Item2, angleX = s.Item3 }).ToArray();
		camera.enabled = false;
		var sunShafts = camera.gameObject.AddComponent<SunShafts>();
		var sound = add<SoundController>("Sound");
		sound.clips = clips(Enum.GetValues(typeof(AudioType)).Length, "sound");
		sound.pool = sources(sound.transform, 4);
		sound.engineClips = clips(2, "engine");
		sound.engineSource = add<AudioSource>("engine", sound.transform);
		sound.brakeSource = add<AudioSource>("brake", sound.transform);
		sound.enabled = false;

		var canvas = node("Canvas").transform;
		var input = add<InputController>("Input", canvas);
		// There are seven control mappings: every ControlMode with MANUEL, and every one except
		// JOYSTICK with AUTO. The id joins the enum names, for example "GYRO AUTO".
		var modes = new[] { (ControlMode.GYRO, AccelerationMode.MANUEL), (ControlMode.STEERING_WHEEL, AccelerationMode.MANUEL), (ControlMode.BUTTONS, AccelerationMode.MANUEL), (ControlMode.JOYSTICK, AccelerationMode.MANUEL), (ControlMode.GYRO, AccelerationMode.AUTO), (ControlMode.STEERING_WHEEL, AccelerationMode.AUTO), (ControlMode.BUTTONS, AccelerationMode.AUTO) };
		input.controlModeMappings = modes.Select((m, i) => {
			// Each mapping's root starts hidden. Its gas button calls ClickGas, and its
			// slow-motion area calls slowmotionClicked.
			var root = node("controls" + i, input.transform, false).transform;
			button("gas", root, null).onClick.AddListener(input.ClickGas);
			return new ControlModeMapping {
				id = m.Item1 + " " + m.Item2, controlMode = m.Item1, accelerationMode = m.Item2, rootGO = root.gameObject,
				gasSprite = add<Image>("gasPedal", root), brakeSprite = add<Image>("brakePedal", root), slowMotionBGGO = add<Image>("slowMotionBG", root).gameObject,
				slowMotionFGGO = add<Image>("slowMotionFG", root).gameObject, slowMotionClickArea = button("slowMotion", root, input.slowmotionClicked).gameObject
			};
		}).ToArray();
		// The steering wheel camera object sits at the scene root, inactive, and is not under the
		// canvas.
		input.steeringWheelCameraGO = node("SteeringWheelCamera", null, false);
		input.steeringWheelTransform = node("steeringWheel", input.transform).transform;
		input.pauseButtonGO = button("pause", input.transform, input.pauseClicked).gameObject;
		(input.slowMotionFullColor, input.slowMotionHalfColor, input.slowMotionEmptyColor) = (new Color(0, 1, 0), Color.yellow, Color.red);
		button("camera", input.transform, input.toggleCamera);

		var hud = add<InGameController>("HUD", canvas);
		hud.container = node("container", hud.transform);
		// The fields are found by name: scoreLabel, speedLabel, timeLeftLabel and multiplierLabel.
		// GetField finds only public instance fields. A renamed or non-public field returns null,
		// and then SetValue throws while the scene loads.
		foreach (var label in new[] { "score", "speed", "timeLeft", "multiplier" })
			hud.GetType().GetField(label + "Label").SetValue(hud, text(label, hud.container.transform));
		hud.multiplierBar = add<Image>("multiplierBar", hud.container.transform);
		hud.timerLabel = text("timer", hud.transform, false);
		hud.nearMissLabel = text("nearMiss", hud.transform, false);
		hud.brokenGlassLeftGO = node("brokenGlassLeft", hud.transform, false);
		hud.brokenGlassRightGO = node("brokenGlassRight", hud.transform, false);
		hud.enabled = false;

		var gameOver = add<GameOverController>("GameOver", canvas);
		var over = gameOver.container = node("container", gameOver.transform, false);
		var buttons = node("Buttons", over.transform).transform;
		button("double", buttons, input.ShowDoubleCoin);
		button("restart", buttons, input.restartClicked);
		button("home", buttons, input.homeClicked);
		foreach (var kind in new[] { "score", "distance", "nearpass", "highspeed", "wronglane" }) {
			// The same lookup by name fills ten GameOver fields, a PointsLabel and a CoinsLabel
			// for each of the five kinds.
			gameOver.GetType().GetField(kind + "PointsLabel").SetValue(gameOver, text(kind + "Points", over.transform));
			gameOver.GetType().GetField(kind + "CoinsLabel").SetValue(gameOver, text(kind + "Coins", over.transform));
		}
		gameOver.totalCoinsLabel = text("totalCoins", over.transform);
		gameOver.wrongLaneRowGO = node("wrongLaneRow", over.transform);
		gameOver.newHighScore = text("newHighScore", over.transform);
		gameOver.enabled = false;

		var pause = add<PauseController>("Pause", canvas);
		pause.container = node("container", pause.transform, false);
		button("resume", pause.container.transform, input.resumeClicked);
		button("restart", pause.container.transform, input.restartClicked);
		button("home", pause.container.transform, input.homeClicked);
		button("settings", pause.container.transform, input.settingsClicked);
		var tutorial = add<TutorialController>("Tutorial", canvas);
		// The three tutorial panels start hidden. Each one's button calls the same static
		// closeActiveTutorial.
		tutorial.controlsGO = button("controls", tutorial.transform, TutorialController.closeActiveTutorial, false).gameObject;
		tutorial.highSpeedGO = button("highSpeed", tutorial.transform, TutorialController.closeActiveTutorial, false).gameObject;
		tutorial.slowMotionGO = button("slowMotion", tutorial.transform, TutorialController.closeActiveTutorial, false).gameObject;
		var freeMode = add<FreeModeSettingsController>("FreeMode", canvas);
		freeMode.container = node("container", freeMode.transform, false);
		freeMode.densitySlider = add<Slider>("density", freeMode.container.transform);
		freeMode.densitySlider.onValueChanged.AddListener(freeMode.densityChanged);
		freeMode.speedSlider = add<Slider>("speed", freeMode.container.transform);
		freeMode.speedSlider.onValueChanged.AddListener(freeMode.speedChanged);
		button("close", freeMode.container.transform, freeMode.buttonCloseClicked);
		buildSettings(canvas);
		buildPopupAndLoading(canvas);

		var extraTimes = add<ExtraTimeController>("ExtraTimes");
		// These lane positions match the traffic prefab's four values from buildAssets.
		extraTimes.lanePositions = new[] { -5.4f, -1.8f, 1.8f, 5.4f };
		extraTimes.extraTimes = Enumerable.Range(0, 3).Select(i => {
			// Three strips, each a 3.18 by 1 plane in 5 rows (12 vertices, 10 triangles), created
			// disabled.
			var strip = withRenderer<ExtraTime>("extraTime" + i, extraTimes.transform, plane(3.18f, 1, 5));
			strip.enabled = false;
			return strip;
		}).ToList();
		extraTimes.enabled = false;
		add<PlateRenderer>("PlateRenderer").plateText = add<TextMesh>("plateText");

		// The trigger collider is on the same object as the lightProbeTrigger component.
		add<lightProbeTrigger>("LightProbeTrigger").gameObject.AddComponent<Collider>().isTrigger = true;
		add<DisableEffectUnderWater>("WaterCheck")._SunShaftsEffect = sunShafts;
		// This collider exists only to carry the "Water" tag.
		add<Collider>("WaterVolume").tag = "Water";
		// The snow height object is placed at y = 400.
		add<DynamicSnow_Height_C>("SnowHeight").transform.position = new Vector3(0, 400, 0);
		add<UniStormWeatherSystem_C>("UniStormSystemEditor");
		add<RandomWeather>("Weather");
		add<test2>("Billboard", node("BillboardRow").transform).gameObject.AddComponent<MeshRenderer>();
		var batch = add<test3>("StaticProps");
		withRenderer<Transform>("prop", batch.transform, plane(1, 1));
		var cacher = add<GPUCacher>("GPUCacher");
		// The cache camera starts disabled and renders into a 64 by 64 texture with a 16-bit depth
		// buffer.
		cacher._camera = add<Camera>("CacheCamera");
		cacher._camera.enabled = false;
		cacher._renderTexture = new RenderTexture(64, 64, 16);
		var demo = add<WFX_Demo>("EffectsDemo");
		demo.ParticleExamples = new[] { wallEffectPrefab };
		var wall = withRenderer<WFX_Demo_Wall>("Wall", null, plane(20, 40));
		wall.demo = demo;
		// The collider is given the same plane mesh the wall renders.
		wall.gameObject.AddComponent<MeshCollider>().sharedMesh = wall.GetComponent<MeshFilter>().sharedMesh;
		add<WFX_LightFlicker>("FlickerLight");
		var billboard = add<ParticleSystemRenderer>("ParticleBillboard");
		// The particle renderer shows a 1 by 1 plane as its mesh.
		billboard.mesh = plane(1, 1);
		billboard.gameObject.AddComponent<WFX_ParticleMeshBillboard>();
	}
}
