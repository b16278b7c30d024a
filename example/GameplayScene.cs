/*
 * Builds the "gameplay" scene in code. Register hands Build to SceneManager, and loading the scene
 * runs Build, which creates every object and stores the references in one GameManager, wiring
 * button clicks to its methods. The helpers at the end all make objects that carry a
 * RectTransform, optionally parented and inactive: Box adds a matching tag and a BoxCollider,
 * Label adds a Text, and Btn adds a Button with one listener. Build depends on its order, because
 * the road loop reads the parkSpeed of the bike made earlier.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The "gameplay" scene as the Unity scene file would hold it, with blank placeholders for the art.
/// Prefabs are built inactive, so they stay out of the game until Instantiate copies them active.
/// </summary>
public static class GameplayScene
{
	/// <summary>
	/// Build reassigns this on every run. The template stays inactive and unparented, so only
	/// copies made with Instantiate are ever shown.
	/// </summary>
	public static GameObject dialog;

	public static void Register()
	{
		SceneManager.Register("gameplay", Build);
	}

	static void Build()
	{
		// While Build runs, the engine holds back Awake, OnEnable and Start, so every GameManager
		// field assigned below is in place before GameManager first wakes.
		var gm = Obj("GameManager").AddComponent<GameManager>();
		gm.gameObject.AddComponent<AudioSource>();
		Obj("AdsManager").AddComponent<AdsManager>();

		gm.Cam = Obj("MainCamera");
		gm.Cam.tag = "MainCamera";
		gm.Cam.AddComponent<Camera>();
		gm.Cam.AddComponent<Animation>();
		gm.Cam.transform.position = new Vector3(0f, 3f, -6f);
		gm.light = Obj("DayLight").AddComponent<Light>();
		gm.dayNightRate = 30f;
		gm.changeLightRate = 1f;
		gm.StartAudioClips = new[] { new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip() };
		gm.StuntAudioClips = new[] { new AudioClip(), new AudioClip(), new AudioClip() };

		gm.playerController = Bike().GetComponent<Player>();
		// The bike root has no Light, so this finds the HeadLight child. It works only because
		// this bike is still active, since GetComponentInChildren returns null on an inactive
		// object.
		gm.playerHeadLight = gm.playerController.GetComponentInChildren<Light>().gameObject;
		gm.player = Bike();
		gm.player.SetActive(false);
		gm.crashParticles = Obj("CrashParticles", null, false);
		gm.policeCar = Obj("Police", null, false);
		var siren = gm.policeCar.AddComponent<PoliceLight>();
		siren.redLight = Obj("RedLight", gm.policeCar);
		siren.blueLight = Obj("BlueLight", gm.policeCar);

		var roads = Obj("PathGenerator").AddComponent<PathGenerator>();
		roads.paths = new GameObject[3];
		// The three road pieces sit 57.6 apart along z (0, 57.6, 115.2), and each has a trigger
		// box 4 wide at local z 57, near its far end.
		for (int s = 0; s < roads.paths.Length; s++)
		{
			var road = roads.paths[s] = Obj("Road" + s, roads.gameObject);
			road.transform.localPosition = new Vector3(0f, 0f, 57.6f * s);
			Box("PathTrigger", road, new Vector3(0f, 0f, 57f), new Vector3(4f, 1f, 1f));
			// Each road gets 24 slots in 12 pairs. i / 2 is integer division, so i = 0 and 1 share
			// z = 2.4, and i = 22 and 23 share z = 2.4 + 4.8 * 11 = 55.2.
			for (int i = 0; i < 24; i++)
			{
				// Even slots go left and odd slots right. The x offset is side times the first
				// bike's parkSpeed of 4, so slots sit at x = -4 or x = 4.
				float side = i % 2 == 0 ? -1f : 1f;
				var slot = Obj("Slot", road).AddComponent<ParkingPickupEnabler>();
				slot.transform.localPosition = new Vector3(side * gm.playerController.parkSpeed, 0f, 2.4f + 4.8f * (i / 2));
				slot.isParking = side < 0f;
				slot.parkSprite = Obj("ParkSprite", slot.gameObject);
				slot.parkObj = Box(side < 0f ? "Parking" : "Stunt", slot.gameObject, Vector3.zero, new Vector3(1f, 1f, 1.8f));
				var trigger = slot.parkObj.AddComponent<ParkingTrigger>();
				trigger.spriteObj = trigger.stuntObj = slot.parkSprite;
				slot.obstacleObj = Box("Vehicles", slot.gameObject, Vector3.zero, new Vector3(1f, 1f, 1.8f));
			}
		}
		var scenery = Obj("PathManager").AddComponent<PathManager>();
		scenery.playerTransform = gm.playerController.transform;
		scenery.prefab = new[] { Obj("Trees", null, false), Obj("Houses", null, false) };

		var canvas = Obj("Canvas");
		Obj("Overlay", canvas).AddComponent<Image>().gameObject.AddComponent<FadeOutController>();
		gm.tapToPlay = Label("TapToPlay", canvas, "Tap to play");
		gm.tapToPlay.gameObject.AddComponent<Button>().onClick.AddListener(gm.GameAnimStart);
		gm.stratingTimer = Label("Timer", canvas, "");
		var store = Obj("StorePanel", canvas, false);
		gm.storeButton = Btn("Store", canvas, () => store.SetActive(true));
		gm.totalDollarsText = Label("Dollars", canvas, "");

		gm.gamePlayUIPanel = Obj("GamePlayPanel", canvas);
		// The in-game buttons are created inactive (the last argument is false), so Engine.Tap
		// cannot find them until they are shown. Drift(true) is the left button and Drift(false)
		// the right.
		gm.PauseBtn = Btn("Pause", gm.gamePlayUIPanel, () => gm.PauseGame(true), false);
		gm.DriftLBtn = Btn("DriftL", gm.gamePlayUIPanel, () => gm.Drift(true), false);
		gm.DriftRBtn = Btn("DriftR", gm.gamePlayUIPanel, () => gm.Drift(false), false);
		gm.stuntBtn = Btn("Stunt", gm.gamePlayUIPanel, gm.StartStunt, false);
		gm.stuntFiller = Obj("StuntFiller", gm.stuntBtn).AddComponent<Image>();
		gm.stuntFillerRate = 0.01f;
		gm.TicketText = Label("Ticket", gm.gamePlayUIPanel, "", false);
		gm.tutorialObj = Obj("Tutorial", gm.gamePlayUIPanel, false);
		gm.spendCurrenyParticles = Obj("DollarParticles", gm.gamePlayUIPanel, false);
		gm.parkedParticles = new[] { Obj("ParkParticles0", gm.gamePlayUIPanel, false), Obj("ParkParticles1", gm.gamePlayUIPanel, false) };

		gm.pausePanel = Obj("PausePanel", canvas, false);
		Btn("Resume", gm.pausePanel, () => gm.PauseGame(false));
		// The pause and fail panels each have a button named Restart. Engine.Tap takes the first
		// live button with a given name, so which one answers depends on which panel is active.
		Btn("Restart", gm.pausePanel, gm.Restart);

		gm.gameFailPanel = Obj("FailPanel", canvas, false);
		var fade = Obj("FailImage", gm.gameFailPanel).AddComponent<Image>();
		fade.color = new Color(0f, 0f, 0f, 0f);
		fade.gameObject.AddComponent<FadeInController>().bustedText = Label("Busted", fade.gameObject, "Busted", false).gameObject;
		gm.currScoreText = Label("Score", gm.gameFailPanel, "");
		gm.highScoreText = Label("HighScore", gm.gameFailPanel, "");
		Btn("Restart", gm.gameFailPanel, gm.Restart);

		gm.bikeSelection = store.AddComponent<BikeSelection>();
		gm.riderSelection = store.AddComponent<RiderSelection>();
		gm.bikeSelection.gameManager = gm.riderSelection.gameManager = gm;
		gm.bikeSelection.bikes = new BikeBtnSelection[3];
		gm.riderSelection.riders = new RiderBtnSelection[3];
		gm.bikesTextures = new Texture[3];
		gm.riderTextures = new Texture[3];
		for (int i = 0; i < 3; i++)
		{
			// k is copied on each pass because the lambdas below capture it. Capturing the
			// for-loop variable i instead would give every button the final value 3.
			int k = i;
			var bike = gm.bikeSelection.bikes[k] = Btn("Bike" + k, store, () => gm.bikeSelection.PurchaseBike(k)).AddComponent<BikeBtnSelection>();
			bike.bikeIndex = k;
			// Prices come out as 0, 5 and 10, and Item's four children are deconstructed in order.
			bike.price = 5 * k;
			(bike.priceText, bike.lockImg, bike.CoinsImg, bike.selectedImg) = Item(bike.gameObject);
			var rider = gm.riderSelection.riders[k] = Btn("Rider" + k, store, () => gm.riderSelection.PurchaseRider(k)).AddComponent<RiderBtnSelection>();
			rider.riderIndex = k;
			rider.price = 5 * k;
			(rider.priceText, rider.lockImg, rider.CoinsImg, rider.selectedImg) = Item(rider.gameObject);
			gm.bikesTextures[k] = new Texture { name = "Bike" + k };
			gm.riderTextures[k] = new Texture { name = "Rider" + k };
		}
		gm.bike = new Material();
		gm.rider = new Material();
		Btn("CloseStore", store, () => store.SetActive(false));

		dialog = Obj("Dialog", null, false);
		var box = dialog.AddComponent<DialogBox>();
		box.headingText = Label("Heading", dialog, "");
		// The heading sits at (80, 120) and the instruction at (80, 40). The positive button goes
		// right at (100, -80) and the negative button left at (-100, -80).
		box.headingText.rectTransform.anchoredPosition = new Vector2(80f, 120f);
		box.instructionText = Label("Instruction", dialog, "");
		box.instructionText.rectTransform.anchoredPosition = new Vector2(80f, 40f);
		box.displayImage = Obj("Image", dialog).AddComponent<Image>();
		box.positiveButton = Btn("Positive", dialog, null).GetComponent<Button>();
		box.positiveButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(100f, -80f);
		Label("Label", box.positiveButton.gameObject, "");
		box.negativeButton = Btn("Negative", dialog, null).GetComponent<Button>();
		box.negativeButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-100f, -80f);
		Label("Label", box.negativeButton.gameObject, "");
		box.bottomLineText = Label("BottomLine", dialog, "");
		box.hasBottomLine = true;
	}

	/// <summary>
	/// Builds one bike at the world origin. The root holds Player, Rigidbody and three
	/// AudioSources. Its children are Rider (an Animator), HeadLight (a disabled Light), a Body
	/// collider linked to the rider's Animator and to the root, and inactive crash particles.
	/// </summary>
	static GameObject Bike()
	{
		var bike = Obj("Bike");
		var player = bike.AddComponent<Player>();
		player.playerSpeed = 6f;
		player.parkSpeed = 4f;
		bike.AddComponent<Rigidbody>();
		for (int i = 0; i < 3; i++)
			bike.AddComponent<AudioSource>();
		var rider = Obj("Rider", bike).AddComponent<Animator>();
		Obj("HeadLight", bike).AddComponent<Light>().enabled = false;
		// Box names the object after its tag, so it is renamed Body while its tag stays Player.
		var body = Box("Player", bike, Vector3.zero, new Vector3(1f, 1f, 2f));
		body.name = "Body";
		var handler = body.AddComponent<PlayerCollisionHandler>();
		handler.anim = rider;
		handler.player = bike;
		body.AddComponent<AudioSource>();
		player.crashParticles = Obj("CrashParticles", bike, false);
		return bike;
	}

	/// <summary>
	/// SetParent keeps the world position, and a new object starts at the origin. A child's
	/// localPosition therefore comes out as minus its parent's world position, so callers that need
	/// a place set localPosition afterwards, as Box does.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		var g = new GameObject(name, typeof(RectTransform));
		if (parent != null)
			g.transform.SetParent(parent.transform);
		g.SetActive(active);
		return g;
	}

	static GameObject Box(string tag, GameObject parent, Vector3 at, Vector3 size)
	{
		var g = Obj(tag, parent);
		g.tag = tag;
		g.transform.localPosition = at;
		g.AddComponent<BoxCollider>().size = size;
		return g;
	}

	static Text Label(string name, GameObject parent, string text, bool active = true)
	{
		var label = Obj(name, parent, active).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static GameObject Btn(string name, GameObject parent, UnityAction click, bool active = true)
	{
		var g = Obj(name, parent, active);
		g.AddComponent<Button>().onClick.AddListener(click);
		return g;
	}

	/// <summary>
	/// All four children are active, and the tuple order must match the deconstruction at the call
	/// sites.
	/// </summary>
	static (Text, GameObject, GameObject, GameObject) Item(GameObject button) =>
		(Label("Price", button, ""), Obj("Lock", button), Obj("Coins", button), Obj("Selected", button));
}
