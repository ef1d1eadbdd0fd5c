/*
 * Builds each scene's objects in code when the scene manager asks for them. Register maps three
 * scene names to builder methods, and each builder first calls Common, which creates the
 * TransitionManager, ScreenManager, Canvas and button art and keeps them in static fields that the
 * smaller helpers then read. Control makes the buttons: Btn sends their clicks to the
 * TransitionManager, while Action calls a given method directly. MainMenu lays out the menu panels
 * and shops. Hunt lays out the HUD, the messages, the world, a player with two guns, and either
 * twelve duck waves or an endless-mode duck group, using inactive objects as hidden panels and
 * templates.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds the game's scenes in code, as the engine's scene assets would hold them: only what the
/// scripts look up, wire and need. Art is blank placeholders.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The current scene's TransitionManager, set by Common. Btn's lambdas read this static field
	/// when a click happens rather than when they are made, so they always reach the manager of the
	/// latest Common call.
	/// </summary>
	static TransitionManager tm;
	/// <summary>
	/// Parent of every Panel; it is null until Common has run, so panels made before it would sit
	/// at the root.
	/// </summary>
	static Transform canvas;
	/// <summary>
	/// Shared by every button that Control makes after Common: unpressed is its starting Image
	/// sprite, and all four are handed to its ButtonTransition.
	/// </summary>
	static Sprite pressed, unpressed, lockedPressed, lockedUnpressed;
	static AudioClip click;

	/// <summary>
	/// Must run before the first LoadScene, as Host.Start does. Both hunt scenes share one builder,
	/// which the flag switches between twelve fixed waves and the endless duck group.
	/// </summary>
	public static void Register ()
	{
		SceneManager.Register("MainMenu", MainMenu);
		SceneManager.Register("WaveMode", () => Hunt(true));
		SceneManager.Register("InfinityMode", () => Hunt(false));
	}

	/// <summary>
	/// Parents the object first and then zeroes its local position, so a new child starts at its
	/// parent's origin and a root object starts at the world origin. Activity is set last.
	/// </summary>
	static GameObject Obj (string name, Transform parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = Vector3.zero;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// The label is a child object named name, not a component on parent itself.
	/// </summary>
	static Text Label (GameObject parent, string name, string text)
	{
		Text label = Obj(name, parent.transform).AddComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>A panel or popup under the Canvas, with an Escape where the code gives it a back target.</summary>
	static GameObject Panel (string name, bool escape, bool active = false)
	{
		// Panels start hidden unless active is passed, so the ScreenManager and TransitionManager
		// decide which one shows.
		GameObject panel = Obj(name, canvas, active);
		if (escape)
		{
			panel.AddComponent<Escape>();
		}
		return panel;
	}

	/// <summary>A popup that its InactiveButton closes.</summary>
	static GameObject Popup (string name, bool escape = false)
	{
		// The InactiveButton gets the popup as its only dependency, which is the object the
		// TransitionManager's action for that id receives.
		GameObject popup = Panel(name, escape);
		Btn(popup, "InactiveButton", popup);
		return popup;
	}

	/// <summary>
	/// Hidden until shown. Its Deactivator hides it again after delay seconds of frames spent
	/// active.
	/// </summary>
	static GameObject Message (string name, Transform parent, float delay)
	{
		GameObject message = Obj(name, parent, false);
		message.AddComponent<Deactivator>().delay = delay;
		return message;
	}

	/// <summary>A button with its press feedback; its onClick is wired by the caller.</summary>
	static GameObject Control (GameObject parent, string id, GameObject[] dependencies)
	{
		// The object's name and the ButtonTransition id are the same string, so
		// GameObject.Find(name) in Host.Click and the id lookup in the TransitionManager both use
		// it. Both click sounds are the same clip.
		GameObject go = Obj(id, parent.transform);
		go.AddComponent<Image>().sprite = unpressed;
		go.AddComponent<Button>();
		ButtonTransition transit = go.AddComponent<ButtonTransition>();
		transit.id = id;
		transit.pressed = pressed;
		transit.unpressed = unpressed;
		transit.lockedPressed = lockedPressed;
		transit.lockedUnpressed = lockedUnpressed;
		transit.clickAudio = click;
		transit.lockedClickedAudio = click;
		transit.dependencies = dependencies;
		return go;
	}

	static GameObject Btn (GameObject parent, string id, params GameObject[] dependencies)
	{
		GameObject go = Control(parent, id, dependencies);
		// go is captured per call, so each listener passes its own button to
		// TransitionManager.Click.
		go.GetComponent<Button>().onClick.AddListener(() => tm.Click(go));
		return go;
	}

	static GameObject Action (GameObject parent, string id, UnityEngine.Events.UnityAction action)
	{
		// Has no dependencies and its click never goes through TransitionManager.Click; only the
		// given delegate runs.
		GameObject go = Control(parent, id, new GameObject[0]);
		go.GetComponent<Button>().onClick.AddListener(action);
		return go;
	}

	/// <summary>
	/// A hidden MovePanel that carries a Move with a method name. Hunt-starting buttons list it as
	/// a dependency: MainMenu uses "Loading" and Hunt uses "QuickLoading".
	/// </summary>
	static GameObject MakeMove (string method)
	{
		GameObject moving = Obj("MovePanel", canvas, false);
		Move move = moving.AddComponent<Move>();
		move.transitionManager = tm;
		move.method = method;
		return moving;
	}

	/// <summary>
	/// Every builder calls this first, because Panel needs canvas and Btn and Control need tm and
	/// the sprites. CurrentScreen starts as "MainMenuPanel" even in the hunt scenes.
	/// </summary>
	static void Common ()
	{
		pressed = new Sprite { name = "Pressed" };
		unpressed = new Sprite { name = "Unpressed" };
		lockedPressed = new Sprite { name = "LockedPressed" };
		lockedUnpressed = new Sprite { name = "LockedUnpressed" };
		click = new AudioClip { name = "Click" };

		GameObject manager = new GameObject("TransitionManager");
		manager.AddComponent<AudioSource>();
		tm = manager.AddComponent<TransitionManager>();
		tm.AC_ButtonClick = click;
		new GameObject("ScreenManager").AddComponent<ScreenManager>().CurrentScreen = "MainMenuPanel";
		canvas = new GameObject("Canvas").transform;
		Panel("LoadingPanel", false).AddComponent<Loading>();
	}

	/// <summary>
	/// Wave buttons "Wave 1" to "Wave 12" turn transitions off and call FncLevelBtnPress instead of
	/// Click. Each gets Number, Stars and Lock children and is stored in order in
	/// WaveUnlocking.buttons.
	/// </summary>
	static GameObject WavePanel (GameObject hunt, string huntId)
	{
		GameObject panel = Panel("SelectWavePanel", true);
		WaveUnlocking unlocking = panel.AddComponent<WaveUnlocking>();
		unlocking.buttons = new GameObject[12];
		for (int i = 0; i < 12; i++)
		{
			GameObject wave = Control(panel, "Wave " + (i + 1), new[] { panel });
			wave.GetComponent<ButtonTransition>().useTransition = false;
			wave.AddComponent<Animator>();
			wave.AddComponent<RectTransform>();
			Label(wave, "Number", (i + 1).ToString());
			Obj("Stars", wave.transform);
			Obj("Lock", wave.transform);
			// button is declared inside the loop body, so each listener captures its own wave's
			// Button and not the last one.
			Button button = wave.GetComponent<Button>();
			button.onClick.AddListener(() => tm.FncLevelBtnPress(button));
			unlocking.buttons[i] = wave;
		}
		Message("LockedWaveMessage", panel.transform, 2f);
		// The hunt button's dependency is the Move object passed in, which starts the hunt scene.
		Btn(panel, huntId, hunt);
		Btn(panel, "BackButton");
		return panel;
	}

	/// <summary>
	/// Only the in-hunt version, prefix "GState ", gets an Escape. Buttons are named with a 1-based
	/// suffix, "State 1" to "State 26" in the menu.
	/// </summary>
	static GameObject StatePanel (string prefix)
	{
		GameObject panel = Panel("SelectInfinityPanel", prefix == "GState ");
		InfinityUnlocking unlocking = panel.AddComponent<InfinityUnlocking>();
		unlocking.buttons = new GameObject[26];
		for (int i = 0; i < 26; i++)
		{
			unlocking.buttons[i] = Btn(panel, prefix + (i + 1), panel);
			Obj("Name", unlocking.buttons[i].transform).AddComponent<Animator>();
		}
		return panel;
	}

	/// <summary>
	/// Only Bag1 starts active, and ShopBag's next and previous buttons page through the others.
	/// Each buy button also depends on hunt, so buying can lead into the hunt.
	/// </summary>
	static GameObject BagPanel (GameObject hunt)
	{
		GameObject panel = Panel("BagPurchasePanel", true);
		ShopBag shop = panel.AddComponent<ShopBag>();
		shop.bags = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			shop.bags[i] = Obj("Bag" + (i + 1), panel.transform, i == 0);
			Btn(shop.bags[i], "Bag" + (i + 1) + "BuyButton", panel, hunt);
		}
		shop.nextBagButton = Btn(panel, "NextBagButton", panel);
		shop.prevBagButton = Btn(panel, "PreviousBagButton", panel);
		Btn(panel, "BackButton");
		return panel;
	}

	static void MainMenu ()
	{
		Common();
		new GameObject("AdsIntegration").AddComponent<AdsIntegration>();
		new GameObject("VideoAdsIntegration").AddComponent<VideoAdsIntegration>();
		new GameObject("VungleAdsIntegration").AddComponent<VungleAdsIntegration>().appID = "stand-in";
		new GameObject("LeaderboardIntegration").AddComponent<LeaderboardIntegration>();
		new GameObject("FacebookIntegration").AddComponent<FacebookIntegration>();
		new GameObject("GoogleAnalyticsV3").AddComponent<GoogleAnalyticsV3>();

		// The Move that loads a hunt from the menu; the bag buy buttons, the wave panel's
		// HuntButton and BagNextButton depend on it.
		GameObject hunt = MakeMove("Loading");
		GameObject menu = Panel("MainMenuPanel", true, true);
		// Escape on the main menu leads to ExitPanel, and ExitPanel's Escape leads back here.
		menu.GetComponent<Escape>().goBackPanel = "ExitPanel";
		foreach (string id in new[] { "ClaimsButton", "StartButton", "ExitButton", "SoundButton", "StoreButton", "CoinsPlusButton", "EnergyPlusButton", "BulletPlusButton", "RateButton", "MoreButton", "FacebookButton", "LeaderboardButton" })
		{
			Btn(menu, id);
		}
		foreach (string id in new[] { "Btn_MoreGames", "Btn_RateUs" })
		{
			GameObject link = Control(menu, id, new GameObject[0]);
			// link is declared per iteration, so each listener passes its own transform to
			// FncBtnPress.
			link.GetComponent<Button>().onClick.AddListener(() => tm.FncBtnPress(link.transform));
		}

		GameObject exit = Panel("ExitPanel", true);
		exit.GetComponent<Escape>().goBackPanel = "MainMenuPanel";
		Btn(exit, "YesButton");
		Btn(exit, "NoButton");

		GameObject mode = Panel("SelectModePanel", true);
		ModeUnlocking unlocking = mode.AddComponent<ModeUnlocking>();
		unlocking.lakeLock = Obj("Lock", Btn(mode, "LakeButton").transform);
		unlocking.jungleLock = Obj("Lock", Btn(mode, "JungleButton").transform);
		// The stages of the endless mode are listed with the maps.
		GameObject stages = StatePanel("State ");
		// Panel put the stage list under Canvas and hid it. Moving it under SelectModePanel and
		// activating it makes it show whenever that panel shows.
		stages.transform.parent = mode.transform;
		stages.SetActive(true);
		Btn(mode, "BackButton");

		// In the endless mode the weapons' Next buttons bring up the bags, which start the hunt.
		GameObject bags = BagPanel(hunt);
		bags.AddComponent<Move>();
		GameObject weapon1Confirm = Panel("SelectWeapon1ConfirmPanel", true);
		Btn(weapon1Confirm, "Weapon1ConfirmButton");
		Btn(weapon1Confirm, "Weapon1NextWeaponButton");
		Btn(weapon1Confirm, "BackButton");
		GameObject weapon1 = Panel("SelectWeapon1Panel", true);
		Btn(weapon1, "Weapon1NextButton", bags);
		Btn(weapon1, "Weapon1NextWeaponButton");
		// The last argument is the number of upgrade levels, and each level gets its own hidden
		// child.
		UpgradeButton(weapon1, "Weapon1GripUpgradeButton", "Weapon1Grip", 3);
		UpgradeButton(weapon1, "Weapon1RangeUpgradeButton", "Weapon1Range", 3);
		Btn(weapon1, "BackButton");
		GameObject weapon2Confirm = Panel("SelectWeapon2ConfirmPanel", true);
		Btn(weapon2Confirm, "Weapon2ConfirmButton");
		Btn(weapon2Confirm, "Weapon2PreviousWeaponButton");
		Btn(weapon2Confirm, "BackButton");
		GameObject weapon2 = Panel("SelectWeapon2Panel", true);
		Btn(weapon2, "Weapon2NextButton", bags);
		Btn(weapon2, "Weapon2PreviousWeaponButton");
		UpgradeButton(weapon2, "Weapon2MagazineUpgradeButton", "Weapon2Magazine", 5);
		UpgradeButton(weapon2, "Weapon2GripUpgradeButton", "Weapon2Grip", 5);
		UpgradeButton(weapon2, "Weapon2RangeUpgradeButton", "Weapon2Range", 5);
		UpgradeButton(weapon2, "Weapon2RecoilUpgradeButton", "Weapon2Recoil", 4);
		Btn(weapon2, "BackButton");
		GameObject weapon2Locked = Panel("SelectWeapon2LockedPanel", true);
		Btn(weapon2Locked, "Weapon2PreviousWeaponButton");
		Btn(weapon2Locked, "BackButton");

		WavePanel(hunt, "HuntButton");
		GameObject bagConfirm = Panel("BagConfirmPanel", true);
		bagConfirm.AddComponent<BagManager>();
		Btn(bagConfirm, "Bag1UpButton", bagConfirm);
		Btn(bagConfirm, "BagUpgradeButton", bagConfirm);
		Btn(bagConfirm, "BagNextButton", bagConfirm, hunt);
		Btn(bagConfirm, "BackButton");

		GameObject bullets = Panel("BulletPurchasePanel", true);
		Cartridge cartridge = bullets.AddComponent<Cartridge>();
		cartridge.countText = Label(bullets, "Count", "0");
		cartridge.priceText = Label(bullets, "Price", "0");
		Btn(bullets, "BulletPurchasedUpButton", bullets);
		Btn(bullets, "BulletPurchasedDownButton", bullets);
		Btn(bullets, "BulletPurchasedConfirmButton", bullets);
		Btn(bullets, "BackButton");

		GameObject energyShop = Panel("EnergyPanel", true);
		Btn(energyShop, "EnergyBuyButton");
		Btn(energyShop, "BackButton");
		GameObject energyConfirm = Panel("EnergyConfirmPanel", true);
		Energy energy = energyConfirm.AddComponent<Energy>();
		energy.countText = Label(energyConfirm, "Count", "1");
		energy.priceText = Label(energyConfirm, "Price", energy.price.ToString());
		Btn(energyConfirm, "EnergyUpButton", energyConfirm);
		Btn(energyConfirm, "EnergyDownButton", energyConfirm);
		Btn(energyConfirm, "BackButton");

		GameObject store = Panel("InAppPurchasePanel", true);
		Btn(store, "remove_ads");
		Btn(store, "BackButton");
		GameObject coins = Panel("CoinsPanel", true);
		foreach (string id in new[] { "3000_coins", "7500_coins", "15000_coins", "28000_coins", "35000_coins", "75000_coins", "EarnFreeCoinsButton", "BackButton" })
		{
			Btn(coins, id);
		}
		GameObject free = Panel("EarnFreeCoinsPanel", true);
		GameObject video = Btn(free, "VideoButton");
		Label(video, "Label", "Watch a video");
		Label(video, "Amount", "100");
		// Calls the video ad directly, with argument 1, rather than going through the
		// TransitionManager. DoubleCoinsButton in Hunt passes 0.
		Action(free, "FreeCoinsVideoButton", () => VungleAdsIntegration.Instance.ShowVideoAd(1));
		Btn(free, "BackButton");
		Message("CoinsEarnedNotice", free.transform, 2f);

		Btn(energyConfirm, "EnergyConfirmButton", energyConfirm);
		Popup("NotEnoughCoinsPopup", true);
		Popup("NoMoreEnergyPopup");
		Popup("GunUpgradePopup", true);
		foreach (string id in new[] { "LakeUnlockedPopup", "JungleUnlockedPopup", "JungleLockedPopup" })
		{
			Popup(id);
		}
		GameObject purchased = Panel("CartrigdesPurchasedPopup", false);
		// This popup's closing button is named InactiveButton1, so it is built by hand instead of
		// with Popup.
		Btn(purchased, "InactiveButton1", purchased);
	}

	/// <summary>
	/// data is the key Upgrade stores under. The children "Level 1" to "Level n" start hidden, so
	/// Upgrade can show one per level bought; Weapon2Magazine, for example, gets five.
	/// </summary>
	static void UpgradeButton (GameObject parent, string id, string data, int maximumLevel)
	{
		GameObject go = Btn(parent, id);
		Obj("Image", go.transform);
		Upgrade upgrade = go.AddComponent<Upgrade>();
		upgrade.data = data;
		upgrade.maximumLevel = maximumLevel;
		upgrade.levels = new GameObject[maximumLevel];
		for (int i = 0; i < maximumLevel; i++)
		{
			upgrade.levels[i] = Obj("Level " + (i + 1), go.transform, false);
		}
	}

	/// <summary>
	/// Registers the clip on the Animation under the same name it is given, so lookups by name and
	/// the returned field refer to the same clip.
	/// </summary>
	static AnimationClip Clip (Animation animation, string name, float length)
	{
		AnimationClip clip = new AnimationClip { name = name, length = length };
		animation.AddClip(clip, name);
		return clip;
	}

	/// <summary>
	/// Every physical object is a sphere. A rigidbody, when present, has gravity turned off.
	/// </summary>
	static GameObject Body (string name, Transform parent, string tag, float radius, bool rigidbody, bool active = true)
	{
		GameObject body = Obj(name, parent, active);
		body.tag = tag;
		body.AddComponent<SphereCollider>().radius = radius;
		if (rigidbody)
		{
			body.AddComponent<Rigidbody>().useGravity = false;
		}
		return body;
	}

	/// <summary>
	/// Sets the world position after Obj has zeroed the local one, so the result does not depend on
	/// the parent's place.
	/// </summary>
	static GameObject Point (string name, Transform parent, Vector3 position)
	{
		GameObject point = Obj(name, parent);
		point.transform.position = position;
		return point;
	}

	static GameObject Duck (Transform parent, Vector3 position, GameObject[] routes, GameObject ground, GameObject water)
	{
		// Tagged "Duck", which Host.Status uses to find ducks and report each living one's
		// bearing.
		GameObject go = Body("Duck", parent, "Duck", 1f, true);
		go.transform.position = position;
		Animation animation = go.AddComponent<Animation>();
		go.AddComponent<AudioSource>();
		Duck duck = go.AddComponent<Duck>();
		duck.flyAnim = Clip(animation, "Fly", 1f);
		duck.deathAnim = Clip(animation, "Death", 0.5f);
		duck.glideAnim = Clip(animation, "Glide", 1f);
		duck.fallingAnim = Clip(animation, "Falling", 0.5f);
		duck.fallenAnim = Clip(animation, "Fallen", 1f);
		duck.deathAudio = new AudioClip { name = "Quack" };
		// In endless mode routes is null here, and DuckManager gives each duck its routes after
		// copying the group.
		duck.routes = routes;
		duck.editorPosition = true;
		duck.speed = 2f;
		duck.coin = 10;
		duck.score = 5;
		duck.updateCoin = true;
		duck.updateScore = true;
		duck.FallenGroundEffect = ground;
		duck.FallenWaterEffect = water;
		return go;
	}

	static GameObject Bullet (string name, GameObject ground, GameObject water)
	{
		// A hidden root template with a small collider and the tag "Bullet" that ActivityCrow
		// counts. Guns take it as primaryBullet or specialBullet.
		GameObject go = Body(name, null, "Bullet", 0.3f, true, false);
		Bullet bullet = go.AddComponent<Bullet>();
		bullet.speed = 60f;
		bullet.GroundHitEffect = ground;
		bullet.WaterHitEffect = water;
		return go;
	}

	static Gun Gun (GameObject guns, string name, int chamber, GameObject[] prefabs)
	{
		// Guns start hidden under Guns. prefabs must be ordered primary bullet, special bullet,
		// fire effect.
		GameObject go = Obj(name, guns.transform, false);
		Animation animation = go.AddComponent<Animation>();
		go.AddComponent<AudioSource>();
		Gun gun = go.AddComponent<Gun>();
		gun.idleAnim = Clip(animation, "Idle", 1f);
		gun.fireAnim = Clip(animation, "Fire", 0.3f);
		gun.reloadAnim = Clip(animation, "Reload", 1f);
		gun.pickAnim = Clip(animation, "Pick", 0.5f);
		gun.holdAnim = Clip(animation, "Hold", 1f);
		gun.fireAudio = new AudioClip { name = "Shot" };
		gun.reloadAudio = new AudioClip { name = "Reload" };
		gun.firingPosition = Obj("FiringPosition", go.transform).transform;
		gun.primaryBullet = prefabs[0];
		gun.specialBullet = prefabs[1];
		gun.fireEffect = prefabs[2];
		gun.chamber = chamber;
		gun.showCrosshair = true;
		gun.useJerk = true;
		gun.crosshair = new Texture2D(32, 32);
		// Four zoom levels; Hunt sets the scope slider's maximum to fovs.Length - 1, which is 3.
		gun.fovs = new int[] { 60, 40, 25, 15 };
		return gun;
	}

	static void Hunt (bool waveMode)
	{
		Common();
		// The in-hunt counterpart of the menu's Loading Move; the wave, stage and bag panels of
		// this scene depend on it.
		GameObject quick = MakeMove("QuickLoading");

		GameObject hud = Panel("HudPanel", false, true);
		Text[] texts = { Label(hud, "BulletText", ""), Label(hud, "TimeText", ""), Label(hud, "CoinText", ""), Label(hud, "ScoreText", "") };
		Obj("Gun1Cover", hud.transform, false);
		Obj("Gun2Cover", hud.transform, false);
		foreach (string id in new[] { "PauseButton", "FireButton", "ZoomButton", "ZoomInButton", "ZoomOutButton" })
		{
			Btn(hud, id);
		}
		GameObject scope = Obj("Scope", hud.transform, false);
		Slider slider = Obj("ZoomSlider", scope.transform).AddComponent<Slider>();
		ZoomSlider zoom = slider.gameObject.AddComponent<ZoomSlider>();
		zoom.slider = slider;
		// The new value is ignored: AdjustZoom reads zoom.slider itself.
		slider.onValueChanged.AddListener(value => zoom.AdjustZoom());
		if (!waveMode)
		{
			// Only endless mode has the whistle that frees a waiting duck group; DuckManager makes
			// it interactable when it places a group.
			Btn(hud, "WhistleButton").AddComponent<AudioSource>();
		}

		GameObject paused = Panel("PausedPanel", false);
		foreach (string id in new[] { "ResumeButton", "RestartButton", "MenuButton", "GetCartridgesButton" })
		{
			Btn(paused, id);
		}
		// The coins of a completed season are shown at child 1, 2, 1; the last child is the notice
		// of the double-coins video.
		GameObject completed = Message("SeasonCompletedMessage", canvas, 3f);
		Label(completed, "Title", "Season completed");
		GameObject body = Obj("Body", completed.transform);
		// Ducks and Score come before Coins, and Label before Value, which keeps the coin value at
		// the child indices given above. Adding a child in front of either one would change those
		// indices.
		Obj("Ducks", body.transform);
		Obj("Score", body.transform);
		GameObject coins = Obj("Coins", body.transform);
		Label(coins, "Label", "Coins");
		Label(coins, "Value", "0");
		Btn(completed, "ProceedButton", completed);
		Action(completed, "DoubleCoinsButton", () => VungleAdsIntegration.Instance.ShowVideoAd(0));
		Message("DoubleCoinsNotice", completed.transform, 2f);
		GameObject failed = Message("SeasonFailedMessage", canvas, 3f);
		Btn(failed, "RestartButton");
		Btn(failed, "MenuButton");
		GameObject allCompleted = Message("AllSeasonsCompletedMessage", canvas, 3f);
		GameObject stateCompleted = Message("StateCompletedMessage", canvas, 3f);
		foreach (string id in new[] { "UpgradesAvailablePopup", "Gun2AvailablePopup", "PutCartridgesPopup", "NoMoreEnergyPopup" })
		{
			Popup(id);
		}
		Popup("NotEnoughCoinsPopup", true);
		GameObject noCartridge = Panel("NoCartridgePopup", false);
		Btn(noCartridge, "InactiveButtonGamePlay", noCartridge);
		if (waveMode)
		{
			WavePanel(quick, "GamePlayHuntButton");
		}
		else
		{
			GameObject stages = StatePanel("GState ");
			Btn(stages, "GamePlayHuntButton", quick);
			Btn(stages, "BackButton");
		}
		BagPanel(quick);

		// The world: ground and lake, prefabs kept as inactive templates, the crow.
		Body("Terrain", null, "Terrain", 100000f, false).transform.position = new Vector3(0, -100000f, 0);
		// The terrain sphere's top lies at y 0 (radius 100000, centre 100000 down), and this
		// sphere's top lies at 0.5 (radius 200, centre 199.5 down), so a patch of water rises just
		// above the ground around the origin.
		Body("Water", null, "Water", 200f, false).transform.position = new Vector3(0, -199.5f, 0);
		// Index order matters: 0 and 1 are passed as bullet hit effects, 2 and 3 as the duck
		// fallen effects.
		GameObject[] effects = { Obj("GroundHitEffect", null, false), Obj("WaterHitEffect", null, false), Obj("FallenGroundEffect", null, false), Obj("FallenWaterEffect", null, false) };
		GameObject[] prefabs = { Bullet("Bullet", effects[0], effects[1]), Bullet("SpecialBullet", effects[0], effects[1]), Obj("MuzzleFlash", null, false) };
		Body("Crow", null, "Crow", 1f, true).AddComponent<ActivityCrow>().transform.position = new Vector3(0, 15f, 0);
		new GameObject("ScManager").AddComponent<ScManager>();
		new GameObject("Developer").AddComponent<Developer>();
		new GameObject("Screenshot").AddComponent<Screenshot>();

		GameObject playerObject = new GameObject("Player");
		playerObject.tag = "Player";
		playerObject.AddComponent<FPSController>();
		Player player = playerObject.AddComponent<Player>();
		player.isWaveMode = waveMode;
		// The camera and Guns share a height of 1.6 above the player's feet, so shots leave from
		// eye level.
		GameObject eye = Obj("MainCamera", playerObject.transform);
		eye.tag = "MainCamera";
		eye.AddComponent<Camera>();
		eye.transform.localPosition = new Vector3(0, 1.6f, 0);
		GameObject guns = Obj("Guns", playerObject.transform);
		guns.transform.localPosition = new Vector3(0, 1.6f, 0);
		GunManager manager = guns.AddComponent<GunManager>();
		Gun gun1 = Gun(guns, "Gun 1", 2, prefabs);
		// Gun 2 holds three rounds to Gun 1's two and reloads one at a time through the extra
		// clips.
		Gun gun2 = Gun(guns, "Gun 2", 3, prefabs);
		gun2.multipleReload = true;
		Animation animation2 = gun2.GetComponent<Animation>();
		Clip(animation2, "ReloadStart", 0.5f);
		Clip(animation2, "ReloadCycle", 0.4f);
		Clip(animation2, "ReloadEnd", 0.5f);
		Obj("CameraHome", guns.transform);
		// Both guns share this hidden camera for special fire.
		GameObject special = Obj("SpecialCamera", guns.transform, false);
		special.AddComponent<Camera>();
		gun1.specialCam = special;
		gun2.specialCam = special;
		manager.guns = new[] { gun1.gameObject, gun2.gameObject };
		// The scope's slider spans the zoom levels that ZoomInButton and ZoomOutButton step through.
		slider.maxValue = gun1.fovs.Length - 1;
		Action(hud, "SpecialFireButton", () => manager.CurrentGun.SpecialFire());
		// These bypass the TransitionManager and call the gun manager or player directly.
		Action(hud, "SwitchGunButton", manager.SwitchGun);
		Action(stateCompleted, "NextStageButton", player.ProcessStates);

		player.gunManager = manager;
		player.bulletText = texts[0];
		player.timeText = texts[1];
		player.coinText = texts[2];
		player.scoreText = texts[3];
		player.seasonCompletedMessage = completed;
		player.seasonFailedMessage = failed;
		player.allSeasonsCompletedMessage = allCompleted;
		player.stateCompletedMessage = stateCompleted;

		// The stands ring the lake and face it; the ducks fly around it.
		int stands = waveMode ? 12 : 4;
		player.playerPositions = new GameObject[stands];
		player.lights = new GameObject[stands];
		Transform routes = new GameObject("Routes").transform;
		for (int i = 0; i < stands; i++)
		{
			Quaternion facing = Quaternion.Euler(0, 360f / stands * i, 0);
			player.playerPositions[i] = Point("PlayerPosition " + (i + 1), null, facing * new Vector3(0, 0, -30f));
			player.playerPositions[i].transform.rotation = facing;
			player.lights[i] = Obj("Light " + (i + 1), null, false);
		}
		if (waveMode)
		{
			// Wave n has 2n + 1 ducks on a loop of eight points; each duck starts toward the point
			// ahead of it, so they stay spread along the loop.
			player.waves = new GameObject[12];
			for (int i = 0; i < 12; i++)
			{
				player.waves[i] = Obj("Wave " + (i + 1), null, false);
				player.waves[i].AddComponent<Wave>();
				// Waves alternate between radius 8 and 18, and heights cycle through 8, 10 and 12.
				float radius = i % 2 == 0 ? 8f : 18f;
				Vector3 height = new Vector3(0, 8f + i % 3 * 2f, 0);
				GameObject[] loop = new GameObject[8];
				for (int j = 0; j < 8; j++)
				{
					loop[j] = Point("Route " + (i + 1) + "." + (j + 1), routes, Quaternion.Euler(0, 45f * j, 0) * new Vector3(0, 0, radius) + height);
				}
				int count = 2 * i + 3;
				for (int k = 0; k < count; k++)
				{
					float angle = 360f * k / count;
					GameObject[] route = new GameObject[8];
					for (int j = 0; j < 8; j++)
					{
						// The floor of angle/45 is the last loop point at or behind the duck, and
						// the +1 makes the duck head for the next one. In wave 1, for example,
						// three ducks sit at 0, 120 and 240 degrees and start toward points 1, 3
						// and 6 (45, 135 and 270 degrees).
						route[j] = loop[((int)(angle / 45f) + 1 + j) % 8];
					}
					Duck(player.waves[i].transform, Quaternion.Euler(0, angle, 0) * new Vector3(0, 0, radius) + height, route, effects[2], effects[3]);
				}
			}
		}
		else
		{
			DuckManager ducks = new GameObject("DuckManager").AddComponent<DuckManager>();
			ducks.routes = new GameObject[2];
			GameObject lake = Point("Lake", routes, new Vector3(0, 4f, 0));
			for (int i = 0; i < 4; i++)
			{
				Quaternion facing = Quaternion.Euler(0, 90f * i, 0);
				Route route = new GameObject("Routes (" + (i + 1) + ")").AddComponent<Route>();
				// Each route has two starts 35 degrees either side of its facing, 20 out and 10
				// up, and all four routes end at the shared Lake point 4 above the centre.
				route.positions = new[] {
					Point("Start A", routes, facing * Quaternion.Euler(0, 35f, 0) * new Vector3(0, 10f, -20f)),
					Point("Start B", routes, facing * Quaternion.Euler(0, -35f, 0) * new Vector3(0, 10f, -20f)),
					lake };
			}
			// A hidden template tagged "Group", the tag DuckManager checks to see whether a group
			// is present; groupPrefab copies of it are placed along the routes.
			GameObject group = Obj("DuckGroup", null, false);
			group.tag = "Group";
			group.AddComponent<DuckGroup>();
			for (int k = 0; k < 3; k++)
			{
				// Three ducks side by side at x -1.5, 0 and 1.5, with the middle one 1 ahead.
				// detachToWorld lets a shot duck leave the group, which is how DuckManager sees
				// that a group is empty.
				Duck(group.transform, new Vector3(1.5f * k - 1.5f, 0, k == 1 ? 1f : 0), null, effects[2], effects[3]).GetComponent<Duck>().detachToWorld = true;
			}
			ducks.groupPrefab = group;
		}
	}
}
