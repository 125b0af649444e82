/*
 * Builds every scene's objects in code and registers each builder with Host under a scene name and
 * build index, so Application.LoadLevel can build a scene by name. Small helpers make named,
 * tagged objects, visible cubes, cubes with trigger boxes, UI labels, sprites, buttons, silent
 * clips and blank textures. The builders wire components to each other and hand templates to
 * Host.Prefab, keeping the results on MenuManager, GameController or Player for the game to spawn.
 * Creation order matters where one component reads another as it starts.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's part of the engine: builds each scene's objects in code, as the engine would load
/// them from the scene files, with the plain values a scene would hold. Art and sound are blank
/// placeholders.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Eight track names. The menu playlist is built in this order, so a track number indexes this
	/// array.
	/// </summary>
	public static readonly string[] TrackNames = { "menu", "world1", "world2", "world3", "world4", "world5", "end", "credits" };

	/// <summary>
	/// Each scene gets a name, a build index from 0 to 4, and the builder that creates its objects.
	/// </summary>
	public static void Register()
	{
		Host.RegisterScene("Menu", 0, BuildMenu);
		Host.RegisterScene("Main", 1, BuildMain);
		Host.RegisterScene("Settings", 2, BuildSettings);
		Host.RegisterScene("Credits", 3, BuildCredits);
		Host.RegisterScene("End", 4, BuildEnd);
	}

	static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
	{
		// Objects take the tag "Untagged" unless one is given, which matters because Program finds
		// the player, enemies, doors and pickups by tag.
		GameObject go = new GameObject(name) { tag = tag };
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	// A visible object: a cube mesh and a renderer with a plain material of that colour.
	static GameObject Solid(string name, Color color, GameObject parent = null, string tag = "Untagged")
	{
		GameObject go = Make(name, parent, tag);
		// The mesh only carries the name "Cube" and 24 vertices left at their default values.
		Add<MeshFilter>(go).mesh = new Mesh { name = "Cube", vertices = new Vector3[24] };
		// Program.ColorName reads this material colour back to describe objects.
		Add<Renderer>(go).material.color = color;
		return go;
	}

	// A solid with a trigger box of the given size.
	static GameObject Touchable(string name, float size, Color color, string tag = "Untagged")
	{
		GameObject go = Solid(name, color, null, tag);
		// Box sizes differ by kind: 1 for tiles and pickups, 0.5 for the player and 0.8 for
		// enemies.
		Add<BoxCollider>(go).size = Vector3.one * size;
		return go;
	}

	static Texture Tex(string name) { return new Texture { name = name }; }
	static Material Mat(string name, Color color) { return new Material { name = name, color = color }; }

	// A blank clip: silence of that length.
	static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(seconds * 22050), 1, 22050, false, false); }

	static GameObject MainCamera(string name = "Main Camera")
	{
		// The MainCamera tag lets Camera.main find this camera, which is how Program reaches
		// MenuManager and SettingsScreen.
		GameObject go = Make(name, null, "MainCamera");
		Add<Camera>(go);
		return go;
	}

	static UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel label = Add<UILabel>(Make(name, parent));
		label.text = text;
		return label;
	}

	static UISprite Sprite(string name, GameObject parent) { return Add<UISprite>(Make(name, parent)); }

	// A button: a sprite that tints, a collider, and the named action it passes on.
	static UIButton Button(string name, GameObject parent, GameController gc)
	{
		GameObject go = Make(name, parent);
		Add<UISprite>(go);
		Add<BoxCollider>(go);
		UIButton button = Add<UIButton>(go);
		// The button tints its own object, and its TouchInput reports to the given GameController.
		button.tweenTarget = go;
		Add<TouchInput>(go).gc = gc;
		return button;
	}

	static void BuildMenu()
	{
		// The logo block becomes the menu's wall prefab, and MenuManager builds the logo out of
		// copies of it.
		GameObject block = Host.Prefab(Solid("LogoBlock", Color.white));
		LogoElement logoElement = Add<LogoElement>(block);
		logoElement.cycleSpeed = 3;

		GameObject music = Host.Prefab(Make("MusicManager"));
		MusicManager mm = Add<MusicManager>(music);
		mm.audioSource = Add<AudioSource>(music);
		mm.playlist = new AudioClip[TrackNames.Length];
		// Every track is 120 s of silence at 22050 samples a second, that is 2,646,000 samples.
		for (int i = 0; i < TrackNames.Length; i++) mm.playlist[i] = Clip(TrackNames[i], 120);
		mm.loopPlaylist = true;
		mm.autoAdvance = true;

		// The world indicator sits between the arrows at x = -3 and x = 3. It borrows Player for
		// its evolve particles and sound.
		GameObject indicator = Solid("WorldIndicator", Color.grey);
		indicator.transform.position = new Vector3(0, 2, 5);
		Player indicatorPlayer = Add<Player>(indicator);
		Add<AudioSource>(indicator);
		Add<WorldIndicator>(indicator);
		indicatorPlayer.evoEffect = Add<ParticleSystem>(Make("EvoEffect", indicator));
		indicatorPlayer.evoEffect2 = Add<ParticleSystem>(Make("EvoEffect2", indicator));
		indicatorPlayer.evoSFX = Clip("evolve", 0.5f);

		WorldSelector previous = Add<WorldSelector>(Touchable("WorldSelector_Prev", 1, Color.white));
		previous.direction = -1;
		previous.transform.position = new Vector3(-3, 2, 5);
		WorldSelector next = Add<WorldSelector>(Touchable("WorldSelector_Next", 1, Color.white));
		next.direction = 1;
		next.transform.position = new Vector3(3, 2, 5);

		// All ten cubes share these three materials. Since all are white, the level states differ
		// only by material.
		Material locked = Mat("locked", Color.white), unplayed = Mat("unplayed", Color.white), played = Mat("played", Color.white);
		for (int i = 1; i <= 10; i++)
		{
			GameObject cube = Touchable("LevelSelector_" + i, 1, Color.white);
			// Cubes 1 to 5 sit on the row at y = -2 and cubes 6 to 10 on the row at y = -4.5, 2.75
			// apart. Cube 1 is at x = -5.5 and cube 5 at x = 5.5, matching the two rows MenuView
			// prints.
			cube.transform.position = new Vector3(-5.5f + (i - 1) % 5 * 2.75f, (i - 1) / 5 * -2.5f - 2, 5);
			Shaker shaker = Add<Shaker>(cube);
			shaker.target = ShakeTarget.GAMEOBJECT;
			shaker.decay = 0.005f;
			shaker.xShakeAmplitude = shaker.yShakeAmplitude = 0.1f;
			shaker.occilations = 0.5f;
			LevelSelectCube selectCube = Add<LevelSelectCube>(cube);
			selectCube.level = i;
			selectCube.lockedMat = locked;
			selectCube.unplayedMat = unplayed;
			selectCube.playedMat = played;
			selectCube.thumb = Solid("Thumb", Color.white, cube);
		}

		// One object carries both the credits and the settings behaviour, on top of a GUITexture.
		GameObject button = Make("CreditsButton");
		Add<GUITexture>(button);
		Add<CreditsButton>(button);
		Add<SettingsButton>(button).tex = Tex("settings");

		MenuBgd bgd = Add<MenuBgd>(Solid("MenuBgd", Color.white));
		bgd.duration = 20;
		bgd.xTarget = bgd.yTarget = 1;

		// Made last, so MenuManager starts after the selectors it switches on.
		GameObject camera = MainCamera();
		MenuManager menu = Add<MenuManager>(camera);
		menu.logo = Resources.Load("logo") as TextAsset;
		menu.logoPosition = new Vector3(-10, 9, 20);
		menu.wallPrefab = block;
		menu.worldIndicator = indicator;
		menu.previousWorldSelector = previous;
		menu.nextWorldSelector = next;
		menu.logoCycleDelay = 0.02f;
		menu.mmPrefab = music;
		Add<UICamera>(camera);
		Add<BloomAndLensFlares>(camera).bloomIntensity = 0.5f;
		Add<PerlinBloomIntensity>(camera);
	}

	static void BuildMain()
	{
		GameObject camera = MainCamera();
		// The flash hides the HUD objects listed below while it plays, and the shaker moves only
		// the main camera.
		CameraFlash flash = Add<CameraFlash>(camera);
		flash.numberOfFlashes = 2;
		flash.flashSpeed = 0.04f;
		Shaker shaker = Add<Shaker>(camera);
		shaker.target = ShakeTarget.MAIN_CAMERA;
		shaker.decay = 0.02f;
		shaker.xShakeAmplitude = shaker.yShakeAmplitude = 0.3f;
		shaker.occilations = 1.5f;

		// The UI camera is created second, and Program reads NegativeEffect from the second
		// camera. The effect starts off and marks antimatter when it is on.
		GameObject uiCamera = Make("UI Camera");
		Add<Camera>(uiCamera);
		Add<NegativeEffect>(uiCamera).enabled = false;
		Add<UICamera>(uiCamera);

		GameObject manager = Make("GameManager");
		GameController gc = Add<GameController>(manager);
		Add<AudioSource>(manager);
		// Only originZ is set here; the other grid values keep the component's defaults that
		// MainView reads.
		gc.originZ = -20;
		gc.moveSFX = Clip("move", 0.2f);
		gc.timeoutSFX = Clip("timeout", 1);
		gc.bgTextures = new Texture[5];
		for (int i = 0; i < 5; i++) gc.bgTextures[i] = Tex("pattern" + (i + 1));

		// The GUI: a root with the power bar, the HUD the camera flash hides, buttons, banner and dialog.
		GameObject root = Make("UI Root");
		Add<UIRoot>(root);
		GUIManager gm = Add<GUIManager>(root);
		gc.gm = gm;
		GameObject bar = Make("PowerBar", root);
		// The chained assignments give GUIManager and GameController the same widgets, so either
		// one can update them.
		gm.powerPB = gc.powerProgressBar = Add<UISlider>(bar);
		gc.pbBackground = Sprite("Background", bar);
		gc.pbForeground = Sprite("Foreground", bar);
		gm.evoIndicator = gc.evoIndicator = Sprite("EvoIndicator", root);
		gm.powerCounter = gc.globesCollected = Label("GlobesLabel", root);
		GameObject hud = Make("HUD", root);
		// Everything parented to HUD is hidden during a camera flash.
		flash.hideItems = new GameObject[] { hud };
		gm.hasteInd = gc.hasteInd = Sprite("HasteInd", hud);
		gm.ghostInd = gc.ghostInd = Sprite("GhostInd", hud);
		gm.powerUpInd = gc.storedPowerInd = Sprite("StoredPowerInd", hud);
		gm.antimatterInd = gc.antimatterInd = Sprite("AntimatterInd", hud);
		gm.hasteCounter = gc.hasteCounter = Counter("HasteCounter", hud);
		gm.ghostCounter = gc.ghostCounter = Counter("GhostCounter", hud);
		gm.powerUpCounter = gc.storedPowerCount = Counter("StoredPowerCounter", hud);
		gm.turnCounter = gc.turnsRemaining = Label("TurnsLabel", hud);
		// The PowerUp button is not stored anywhere; it reaches the game only through its
		// TouchInput.
		Button("PowerUp Button", root, gc);
		gm.resetButton = Button("Restart button", root, gc);
		// This object and the dialog's menu button share the name "Menu button", so a click by
		// that name reaches whichever one GameObject.Find returns.
		gm.menuButton = Button("Menu button", root, gc);

		GameObject banner = Make("Banner", root);
		gm.bannerPanel = Add<UIPanel>(banner);
		// The banner text is fixed here, and the banner starts inactive until GUIManager shows it.
		gm.bannerLabel = Label("BannerLabel", banner, "Out of turns!");
		gm.bannerLabel.transform.localScale = new Vector3(40, 40, 1);
		banner.SetActive(false);

		GameObject dialog = Make("Dialog", root);
		gm.dialogPanel = Add<UIPanel>(dialog);
		gm.dialogBorder = Add<UISlicedSprite>(Make("DialogBorder", dialog));
		gm.dialogText = Label("DialogText", dialog);
		gm.dialogNextBtn = Button("Next_Button", dialog, gc);
		gm.dialogNextBtnLabel = Label("Label", gm.dialogNextBtn.gameObject, "Next");
		gm.dialogPrevBtn = Button("Prev_Button", dialog, gc);
		gm.dialogPrevBtnLabel = Label("Label", gm.dialogPrevBtn.gameObject, "Prev");
		gm.dialogMenuBtn = Button("Menu button", dialog, gc);
		// The dialog starts hidden. Program prints its text and the state of its Next and Prev
		// buttons when GUIManager reports it visible.
		dialog.SetActive(false);
		gm.cameraPositionIpad = new Vector3(9, 16, -22);

		GameObject bgd = Solid("bgd_pattern", Color.white);
		bgd.transform.position = new Vector3(9, -2, -10);
		BgdVisualiser bgdVisualiser = Add<BgdVisualiser>(bgd);
		bgdVisualiser.rotateSpeed = 0.05f;
		bgdVisualiser.rotateDelay = 1;
		Add<ScaleFrequency>(Solid("FrequencyBar", Color.white, bgd));

		// The game's listener takes 1024 samples and the debug view takes 64, both with a Hanning
		// window.
		gc.visualiserListener = Listener("VisualiserListener", 1024);
		VisualiserDebug debug = Add<VisualiserDebug>(Make("VisualiserDebug"));
		debug.vl = Listener("DebugListener", 64);
		debug.origin = new Vector3(-32, -30, 0);
		debug.gain = 20;

		MainPrefabs(gc);
	}

	static VisualiserListener Listener(string name, int samples)
	{
		// A listener lives on its own object, named by the caller.
		VisualiserListener listener = Add<VisualiserListener>(Make(name));
		listener.samples = samples;
		listener.window = FFTWindow.Hanning;
		return listener;
	}

	static UILabel Counter(string name, GameObject parent)
	{
		// A counter label starts at "0" and flashes white twice, with scaling, when highlighted.
		UILabel label = Label(name, parent, "0");
		TextHilightEffect effect = Add<TextHilightEffect>(label.gameObject);
		effect.scaleEffect = true;
		effect.flashColor = Color.white;
		effect.numberOfFlashes = 2;
		effect.flashSpeed = 0.05f;
		return label;
	}

	static void MainPrefabs(GameController gc)
	{
		GameObject popup = Host.Prefab(Solid("Popup", Color.white, null, "Effect"));
		Popup popupEffect = Add<Popup>(popup);
		popupEffect.duration = 0.6f;
		popupEffect.destination = new Vector3(0, 2, 1);
		popupEffect.destScale = Vector3.one;
		popupEffect.randomVariance = new Vector3(0.5f, 0, 0.5f);
		popupEffect.popupTextures = new Texture[5];
		// Texture names follow PopupType, so index 3 becomes "powerup" and index 4 "antimatter".
		for (int i = 0; i < 5; i++) popupEffect.popupTextures[i] = Tex(((PopupType)i).ToString().ToLower());

		GameObject status = Host.Prefab(Solid("StatusEffect", Color.white, null, "Effect"));
		StatusEffect statusEffect = Add<StatusEffect>(status);
		statusEffect.duration = 0.3f;
		// The status effect spawns the popup prefab above.
		statusEffect.statusPopup = popup;

		GameObject afterImage = Host.Prefab(Solid("AfterImage", Color.red, null, "Effect"));
		Add<HasteAfterImageEffect>(afterImage).duration = 0.3f;

		GameObject playerGO = Touchable("Player", 0.5f, Color.grey, "Player");
		Player player = Add<Player>(playerGO);
		Add<AudioSource>(playerGO);
		player.moveDistance = 1;
		// A hasted move covers two tiles where a normal move covers one.
		player.hasteMoveDistance = 2;
		player.speed = 4;
		player.evoEffect = Add<ParticleSystem>(Make("EvoEffect", playerGO));
		player.evoEffect2 = Add<ParticleSystem>(Make("EvoEffect2", playerGO));
		player.pickupEffect = Host.Prefab(Solid("PickupEffect", Color.white, null, "Effect"));
		Add<PickupEffect>(player.pickupEffect);
		player.statusEffect = status;
		player.popupPrefab = popup;
		player.evoSFX = Clip("evolve", 0.5f);
		player.dieSFX = Clip("die", 0.5f);
		player.hasteStatusSFX = Clip("haste", 0.5f);
		player.ghostStatusSFX = Clip("ghost", 0.5f);
		player.storedPowerStatusSFX = Clip("stored", 0.5f);
		player.antimatterStatusSFX = Clip("antimatter", 0.5f);
		player.teleportSFX = Clip("teleport", 0.5f);
		SquashStretch squash = Add<SquashStretch>(playerGO);
		squash.duration = 0.1f;
		squash.amount = 0.2f;
		Add<DieEffect>(playerGO);
		Add<TeleportEffect>(playerGO);
		HasteEffect haste = Add<HasteEffect>(playerGO);
		haste.playerGhostPrefab = afterImage;
		haste.spawnRate = 0.05f;
		// The indicator's colour has alpha 0, so it starts fully transparent.
		Add<PowerUpIndicator>(Solid("PowerUpIndicator", new Color(1, 1, 1, 0), playerGO)).duration = 0.4f;
		gc.playerPrefab = Host.Prefab(playerGO);

		GameObject wall = Touchable("Wall", 1, Color.white, "Wall");
		Add<wallVisualiser>(wall);
		gc.wallPrefab = Host.Prefab(wall);

		// Door materials come in five locked and five open versions, door1 to door5, one per power
		// level. These match the letters A to E and a to e that MainView prints.
		GameObject door = Touchable("Door", 1, Color.white, "Door");
		Door doorScript = Add<Door>(door);
		doorScript.powerMaterials = new Material[5];
		doorScript.unlockedPowerMaterials = new Material[5];
		for (int i = 0; i < 5; i++)
		{
			doorScript.powerMaterials[i] = Mat("door" + (i + 1), Color.white);
			doorScript.unlockedPowerMaterials[i] = Mat("door" + (i + 1) + "_open", Color.white);
		}
		gc.doorPrefab = Host.Prefab(door);

		// The exit has no tag, so Program finds a placed exit by its instance name, Exit(Clone).
		GameObject exit = Touchable("Exit", 1, Color.white);
		Add<AudioSource>(exit).clip = Clip("exit", 1);
		Add<Exit>(exit);
		ColorCycleEffect cycle = Add<ColorCycleEffect>(exit);
		cycle.colorEndpoint = Color.green;
		cycle.cycleSpeed = 1;
		gc.exitPrefab = Host.Prefab(exit);

		// The globe's "Power" tag is what MainView prints as 'o'.
		GameObject globe = Touchable("Globe", 1, Color.white, "Power");
		Add<AudioSource>(globe).clip = Clip("globe", 0.3f);
		Add<PowerUp>(globe);
		Add<PowerEffect>(globe).duration = 0.2f;
		gc.powerUpPrefab = Host.Prefab(globe);

		GameObject enemy = Touchable("Enemy", 0.8f, Color.white, "Enemy");
		Enemy enemyScript = Add<Enemy>(enemy);
		enemyScript.moveDistance = 1;
		enemyScript.speed = 4;
		Add<AudioSource>(enemy);
		enemyScript.dieSFX = Clip("enemyDie", 0.5f);
		squash = Add<SquashStretch>(enemy);
		squash.duration = 0.1f;
		squash.amount = 0.2f;
		Add<DieEffect>(enemy);
		Add<ParticleSystem>(enemy);
		gc.enemyPrefab = Host.Prefab(enemy);

		gc.hastePrefab = Host.Prefab(Touchable("Haste", 1, Color.white, "Haste"));
		// Haste and ghost pickups each last 5 s. Their components are added to the prefab after it
		// is registered.
		Add<Haste>(gc.hastePrefab).duration = 5;
		gc.ghostPrefab = Host.Prefab(Touchable("Ghost", 1, Color.white, "Ghost"));
		Add<Ghost>(gc.ghostPrefab).duration = 5;
		gc.antimatterPrefab = Host.Prefab(Touchable("Antimatter", 1, Color.white, "Antimatter"));
		Add<Antimatter>(gc.antimatterPrefab);
		gc.storedPowerUpPrefab = Host.Prefab(Touchable("StoredPower", 1, Color.white, "Stored"));
		Add<StoredPower>(gc.storedPowerUpPrefab);
		StoredPowerEffect storedEffect = Add<StoredPowerEffect>(gc.storedPowerUpPrefab);
		storedEffect.duration = 0.15f;
		// The stored-power effect starts disabled.
		storedEffect.enabled = false;

		GameObject teleport = Touchable("Teleport", 1, Color.white, "Teleport");
		Teleport teleportScript = Add<Teleport>(teleport);
		// The teleport has a cooldown of 2 and a cycle of 3.
		teleportScript.coolDown = 2;
		teleportScript.teleportCycle = 3;
		teleportScript.teleportPS = Add<ParticleSystem>(teleport);
		teleportScript.cycleTeleportTexture = Tex("cycleTeleport");
		gc.teleportPrefab = Host.Prefab(teleport);

		GameObject tutorial = Solid("Tutorial", Color.white, null, "Tutorial");
		Tutorial tutorialScript = Add<Tutorial>(tutorial);
		// Seven tutorial screens. Program prints these texture names through the Tutorial object's
		// renderer.
		string[] screens = { "move_keys", "move_touch", "reflect", "reload_keys", "reload_touch", "power_keys", "power_touch" };
		tutorialScript.tutorialScreens = new Texture[screens.Length];
		for (int i = 0; i < screens.Length; i++) tutorialScript.tutorialScreens[i] = Tex(screens[i]);
		gc.tutorialPrefab = Host.Prefab(tutorial);
	}

	static void BuildSettings()
	{
		// The camera first: SettingsScreen sets the checkboxes before they start.
		GameObject camera = MainCamera();
		SettingsScreen screen = Add<SettingsScreen>(camera);
		Add<UICamera>(camera);
		screen.rezList = Add<UIPopupList>(Make("Resolution"));
		// Selections on the resolution list go to the camera, which carries SettingsScreen.
		screen.rezList.eventReceiver = camera;
		// Each checkbox calls the named function on the camera when toggled.
		screen.fullscreen = Checkbox("Fullscreen", camera, "OnFullscreenActivate");
		screen.music = Checkbox("Music", camera, "OnMusicActivate");
		Add<SettingsScreenButton>(Make("Menu Button"));
		Add<SettingsScreenButton>(Make("Credits Button"));

		Localization localization = Add<Localization>(Make("Localization"));
		// The three languages have empty texts, and English is the starting one.
		localization.languages = new TextAsset[] { new TextAsset("English", ""), new TextAsset("Deutsch", ""), new TextAsset("Francais", "") };
		localization.currentLanguage = "English";
		GameObject languages = Make("Language");
		Add<LanguageSelection>(languages);
		// The language list starts inactive, and the Language Button switches it on through
		// UIButtonActivate.
		languages.SetActive(false);
		Add<UIButtonActivate>(Make("Language Button")).target = languages;
	}

	static UICheckbox Checkbox(string name, GameObject receiver, string function)
	{
		UICheckbox box = Add<UICheckbox>(Make(name));
		box.eventReceiver = receiver;
		box.functionName = function;
		return box;
	}

	static void BuildCredits()
	{
		// Credits holds only a camera with CreditsScreen, and Program prints just its header.
		Add<CreditsScreen>(MainCamera());
	}

	static void BuildEnd()
	{
		Add<UICamera>(MainCamera());
		// The End scene's player is purple, which ColorName names. EndScreen moves it, and View
		// reports its spin and drift.
		GameObject player = Solid("Player", new Color(0.5f, 0, 0.83f), null, "Player");
		Add<Player>(player);
		Add<EndScreen>(player);
		Add<EndScreenMenuBtn>(Make("Menu Button"));
	}
}
